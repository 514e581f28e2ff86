/*
 * Reads an amount typed by the player. If it is a whole number from 1 to 9,999,999, the amount is
 * sent with the serial stored by SetSno to main.g_Brirovo.SpecificPay, and the dialog closes. Bad
 * input shows a message through cFormSysVIM and leaves the dialog open. Showing the dialog
 * disables city-camera controls 2 and 3 and 2D map control, and hiding re-enables them.
 */
using UnityEngine;

[System.Serializable]
public class cFormMoneyPurchase : cGUIForm
{
	public cGUIEdit m_Edit;

	public cGUILabel m_Title;

	public cGUIButton m_Exit;

	public cGUIButton m_Btn;

	public cGUILayout m_Layout;

	public string extinfo;

	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
		case "Edit":
			m_Edit = obj as cGUIEdit;
			break;
		case "Title":
			m_Title = obj as cGUILabel;
			break;
		case "Exit":
			m_Exit = obj as cGUIButton;
			m_Exit.m_OnMouseClick = OnExitClick;
			break;
		case "Btn":
			m_Btn = obj as cGUIButton;
			m_Btn.m_OnMouseClick = OnBtnClick;
			break;
		case "Layout":
			m_Layout = obj as cGUILayout;
			break;
		}
	}

	public virtual void OnExitClick(cGUIBase obj)
	{
		Hide();
	}

	public virtual void OnBtnClick(cGUIBase Ojb)
	{
		string text = m_Edit.GetText();
		int result = default(int);
		cFormSysVIM cFormSysVIM2 = main.g_DesktopGame.GetForm(typeof(cFormSysVIM)) as cFormSysVIM;
		try
		{
			// Empty text, non-digits and values beyond the int range all throw here, and all get
			// the same parse-error message.
			result = int.Parse(text);
		}
		catch (System.Exception)
		{
			if (cFormSysVIM2 != null)
			{
				cFormSysVIM2.Parse(main.g_StringTable.GetMessage("UIMoneyPurchase_0002"));
			}
			return;
		}
		if (result <= 0)
		{
			if (cFormSysVIM2 != null)
			{
				cFormSysVIM2.Parse(main.g_StringTable.GetMessage("UIMoneyPurchase_0003"));
			}
			return;
		}
		// The upper bound is exclusive: 9999999 passes, while 10000000 is rejected.
		if (result >= 10000000)
		{
			if (cFormSysVIM2 != null)
			{
				cFormSysVIM2.Parse(main.g_StringTable.GetMessage("UIMoneyPurchase_0004"));
			}
			return;
		}
		// The pay call is skipped if g_Brirovo is absent, but the dialog still hides.
		if ((bool)main.g_Brirovo)
		{
			main.g_Brirovo.SpecificPay(extinfo, result.ToString());
		}
		Hide();
	}

	public override void OnShow()
	{
		cCityCameraSetting.ToggleControl(2, false);
		cCityCameraSetting.ToggleControl(3, false);
		main.g_2DMapManager.m_bCanCtrl = false;
	}

	public override void OnReady()
	{
		m_Title.SetCaption(main.g_StringTable.GetMessage("UIMoneyPurchase_0000"));
		m_Layout.ClearAll();
		m_Layout.ParseMsg(main.g_StringTable.GetMessage("UIMoneyPurchase_0001"));
		m_Btn.SetCaption(main.g_StringTable.GetMessage("multiuse_0000"));
	}

	public override void OnHide()
	{
		cCityCameraSetting.ToggleControl(2, true);
		cCityCameraSetting.ToggleControl(3, true);
		main.g_2DMapManager.m_bCanCtrl = true;
	}

	public virtual void SetSno(string sno)
	{
		// Holds the serial until OnBtnClick passes it to the pay call.
		extinfo = sno;
		ShowToFront();
	}
}
