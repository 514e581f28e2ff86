/*
 * Shows a five-button menu for choosing the speaking channel; a click passes the button's tag to
 * cFormChannel.SetChannel and then hides the menu.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using System;

[Serializable]
public class cFormChannelSelect : cGUIForm
{
    [Serializable]
    public enum eChannel
    {
        eSys = 0,
        eTell = 1,
        eArea = 2,
        eFamily,
        eKingdom,
        eWorld
    }

    public cGUIButton[] m_btnFunc;

	public cFormChannelSelect()
	{
		m_btnFunc = new cGUIButton[5];
	}

    public override void OnNewComponent(cGUIBase obj)
    {
        string key = obj.m_ID;
        if (key == "btnFunc")
        {
            // Buttons carry tags 1 to 5, tell through world, and are stored at tag − 1, so a tag
            // of 0 or above 5 throws.
            m_btnFunc[obj.m_iTag - 1] = obj as cGUIButton;
            m_btnFunc[obj.m_iTag - 1].m_OnMouseClick = OnBtnClick;
        }
        else if (key == "BtnExit")
        {
            cGUIButton comp = obj as cGUIButton;
            comp.m_OnMouseClick = OnExitClick;
        }
    }

    public override void OnLanguage()
    {
    }

    public override void OnReady()
    {
        this.Hide();
        // Captions use keys 0001 to 0005, matching each button's tag.
        this.m_btnFunc[0].SetCaption(main.g_StringTable.GetMessage("channelType_0001"));
        this.m_btnFunc[1].SetCaption(main.g_StringTable.GetMessage("channelType_0002"));
        this.m_btnFunc[2].SetCaption(main.g_StringTable.GetMessage("channelType_0003"));
        this.m_btnFunc[3].SetCaption(main.g_StringTable.GetMessage("channelType_0004"));
        this.m_btnFunc[4].SetCaption(main.g_StringTable.GetMessage("channelType_0005"));
    }

    public override void OnShow()
    {
    }

    public override void OnHide()
    {
    }

    public virtual void OnExitClick(cGUIBase obj)
    {
        this.Hide();
    }

    public virtual void OnBtnClick(cGUIBase obj)
    {
        cFormChannel form = (cFormChannel)main.g_DesktopGame.GetForm(typeof(cFormChannel));
        if (form != null)
        {
            // The tag is the channel number, so the chat form's caption and input layout update at
            // once.
            form.SetChannel(obj.m_iTag);
        }
        this.Hide();
    }
}
