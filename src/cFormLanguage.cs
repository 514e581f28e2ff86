/*
 * Lets the player pick the interface language from buttons 0 to 2, with a tick panel moved beside
 * the current choice. Changing the choice asks for confirmation. On yes the language is saved and
 * the application quits; on no the previous choice is restored.
 */
using UnityEngine;

[System.Serializable]
public class cFormLanguage : cGUIForm
{
	public cGUIButton[] button;

	public cGUIPanel panel;

	public cGUIPanel check;

	public int Selected;

	public int old_select;

	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
			case "title":
				panel = obj as cGUIPanel;
				break;
			case "Button":
				// The plain button always takes slot 3, and the language buttons take the slot
				// given by their tag.
				button[3] = obj as cGUIButton;
				button[3].m_OnMouseClick = OnBtnClick;
				break;
			case "Language":
				button[obj.m_iTag] = obj as cGUIButton;
				button[obj.m_iTag].m_OnMouseClick = OnBtnClick;
				break;
			case "Check":
				check = obj as cGUIPanel;
				break;
		}
	}

	public override void OnReady()
	{
		OnLanguage();
	}

	public override void OnLanguage()
	{
		panel.SetCaption(main.g_StringTable.GetMessage("login", 5));
		button[0].SetCaption(main.g_StringTable.GetMessage("login", 6));
		button[1].SetCaption(main.g_StringTable.GetMessage("login", 7));
		button[2].SetCaption(main.g_StringTable.GetMessage("login", 32));
		button[3].SetCaption(main.g_StringTable.GetMessage("multiuse", 1));
	}

	public override void OnShow()
	{
		AlignToCenter();
		// The stored language is 1-based while the buttons are 0-based. Any value below 1 falls
		// back to button 0.
		Selected = main.g_StringTable.GetLanguage() - 1;
		if (Selected < 0)
		{
			Selected = 0;
		}
		CheckPos();
	}

	public virtual void OnBtnClick(cGUIBase obj)
	{
		// A click with tag 99, or on the language already selected, just closes the form.
		if (obj.m_iTag != 99 && obj.m_iTag != Selected)
		{
			old_select = Selected;
			Selected = obj.m_iTag;
			cFormMultiUse multiUse = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
			if (multiUse != null)
			{
				multiUse.m_OnSelected = OnMultiSelected;
				multiUse.SetContent(main.g_StringTable.GetMessage("login", 9), main.g_StringTable.GetMessage("login", 10));
				multiUse.Popup();
			}
			CheckPos();
		}
		else
		{
			Hide();
		}
	}

	public virtual void OnMultiSelected(int index)
	{
		if (index == 0)
		{
			// Converts back to the 1-based language value before saving, then quits.
			main.g_StringTable.SaveLanguage((eLanguage)(Selected+1));
			Application.Quit();
		}
		else
		{
			Selected = old_select;
			CheckPos();
		}
	}

	public virtual void CheckPos()
	{
		// Moves the tick two pixels below the top of the selected button.
		check.m_Rect.y = button[Selected].m_Rect.y + 2;
	}

	public cFormLanguage()
	{
		button = new cGUIButton[4];
	}
}
