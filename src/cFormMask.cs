/*
 * While shown, the form disables city-camera controls 2 and 3 and 2D map control, and re-enables
 * them on hide. SetMask changes the panel image only for a non-empty name, then brings the form to
 * the front.
 */
using UnityEngine;

[System.Serializable]
public class cFormMask : cGUIForm
{
	public cGUIPanel m_panelBase;

	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
		case "bk":
			m_panelBase = obj as cGUIPanel;
			break;
		}
	}

	public override void OnShow()
	{
		cCityCameraSetting.ToggleControl(2, false);
		cCityCameraSetting.ToggleControl(3, false);
		main.g_2DMapManager.m_bCanCtrl = false;
	}

	public override void OnHide()
	{
		cCityCameraSetting.ToggleControl(2, true);
		cCityCameraSetting.ToggleControl(3, true);
		main.g_2DMapManager.m_bCanCtrl = true;
	}

	public virtual void SetMask(string fname)
	{
		if (!(fname == null) && fname.Length != 0)
		{
			m_panelBase.SetIcon(fname);
		}
		ShowToFront();
	}
}
