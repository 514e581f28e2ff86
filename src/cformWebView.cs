/*
 * A form that shows an embedded web view over its Base panel. OnNewComponent captures the Title,
 * Base and Exit components as GUILoader reports them, and wires Exit to hide the form. OnReady
 * installs the view. OnShow loads the URL and sizes the view to the Base panel, and Update drains
 * messages from the page while visible. Hiding the form, or a "/close" message from the page,
 * hides the view and blanks its page.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class cformWebView : cGUIForm
{
    public cGUIPanel m_Title;

    public cGUIPanel m_Base;

    public cGUIButton m_Exit;

    public String m_Url;

    public cformWebView()
    {
        m_Url = "https://www.social.example/pages/sample-page?ref=hl";
    }

    public override void OnNewComponent(cGUIBase obj)
    {
        string ID = obj.m_ID;
        if (ID == "Title")
        {
            m_Title = (obj as cGUIPanel);
        }
        else
            if (ID == "Base")
            {
                m_Base = (obj as cGUIPanel);
            }
            else
                if (ID == "Exit")
                {
                    m_Exit = (obj as cGUIButton);
                    // Clicking Exit hides the whole form, which in turn reaches OnHide and
                    // deactivates the view.
                    m_Exit.m_OnMouseClick = new OnMouseClick(OnExit);
                }
    }

    public virtual void OnExit(cGUIBase obj)
    {
        Hide();
    }

    public override void OnShow()
    {
        if (typeof(WebMediator) != null)
        {
            WebMediator.LoadUrl(m_Url);
            // Margins are distances from each screen edge to the Base panel, shifted down by the
            // title height. Example: screen 1280×720, clip origin (0,0), Base (100,50,800,500),
            // title height 40 gives left 100, top 90, right 380, bottom 130.
            var xpos = m_Base.m_Rect.x + cGUIDesktop.ClipRect.x;
            var ypos = m_Base.m_Rect.y + cGUIDesktop.ClipRect.y + m_Title.m_Rect.height;
            var right = main.g_DesktopGame.m_ScreenWidth - (xpos + m_Base.m_Rect.width);
            var bottom = main.g_DesktopGame.m_ScreenHeight - (ypos + m_Base.m_Rect.height);
            WebMediator.SetMargin((int)xpos, (int)ypos, (int)right, (int)bottom);
            WebMediator.Show();
        }
    }

    public override void OnReady()
    {
        // Runs once from GUILoader, after every component has been created.
        WebMediator.Install();
    }

    public override void OnHide()
    {
        DeactivateWebView();
    }

    public virtual void SetUrl(String Url)
    {
        // An empty string keeps the current URL.
        if (Url != string.Empty)
        {
            m_Url = Url;
        }
    }

    public virtual void CallbackFunction(String message)
    {
        Debug.Log(RuntimeServices.op_Addition("webview message is ", message));
    }

    public virtual void Update()
    {
        if (!IsVisible())
        {
            return;
        }

        // Messages are polled only while both the form and the web view are visible.
        if (WebMediator.IsVisible())
        {
            ProcessMessages();
        }
    }

    void ProcessMessages()
    {
        // Drains every queued message in one frame, stopping at the first null.
        while (true)
        {
            var msg = WebMediator.PollMessage();
            if (msg == null)
            {
                break;
            }

            if (msg.path == "/close")
            {
                // Only the web view is hidden here; the form's own visibility is left unchanged.
                DeactivateWebView();
            }
        }
    }

    void DeactivateWebView()
    {
        WebMediator.Hide();
        // Loading a blank page replaces the previous page's content, so it does not keep showing
        // behind the hidden view.
        WebMediator.LoadUrl("about:blank");
    }
}
