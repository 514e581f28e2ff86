/*
 * Steps through up to three forms in a fixed order, controlled by MainShow. On each Update, if the
 * current step's ShowForm flag is set, its form is brought to the front whenever it is hidden.
 * Otherwise MainShow moves on to the next step. A value of -1 means idle, and 3 means finished.
 */
using System;
using Boo.Lang.Runtime;

[Serializable()]
public class cShowFormControlA : object {
	[Serializable()]
	public enum eA {
		DownloadForm = 0,
		PermanentForm = 1,
		DailyboardForm = 2,
		COUNT = 3,
	}
	
	public bool[] ShowForm;
	
	public int MainShow;
	
	public cShowFormControlA() {
		ShowForm = new bool[3];
		MainShow = -1;
		for ( int index = 0; index < 3; index++ ) {
			ShowForm[index] = false;
		}
	}
	
	public virtual void Update() {
		// With flags [false, true, false] and MainShow at 0, the first Update moves to 1. Later
		// Updates keep reshowing the permanent reward form while ShowForm[1] stays true, because
		// this code never advances past a flagged step.
		if ( -1 == MainShow || MainShow >= 3 ) {
			return ;
		}
		object box = null;
		int num_0 = (int)MainShow;
		if ( 0 == num_0 ) {
			if ( ShowForm[0] ) {
				box = ( (cGUIDesktop)main.g_DesktopGame ).GetForm(typeof(cFormCheckDownload));
				if ( !( box as cFormCheckDownload ).IsVisible() ) {
					( box as cFormCheckDownload ).ShowToFront();
				}
			} else {
				MainShow++;
			}
		} else if ( 1 == num_0 ) {
			if ( ShowForm[1] ) {
				box = ( (cGUIDesktop)main.g_DesktopGame ).GetForm(typeof(cFormPermanentReward));
				if ( !( box as cFormPermanentReward ).IsVisible() ) {
					( box as cFormPermanentReward ).ShowToFront();
				}
			} else {
				MainShow++;
			}
		} else if ( 2 == num_0 ) {
			if ( ShowForm[2] ) {
				box = ( (cGUIDesktop)main.g_DesktopGame ).GetForm(typeof(cFormDailyBoard));
				if ( !( box as cFormDailyBoard ).IsVisible() ) {
					( box as cFormDailyBoard ).ShowToFront();
				}
			} else {
				MainShow++;
			}
		}
	}
}
