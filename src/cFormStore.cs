/*
 * Builds an in-app store window by copying a template panel once per product, and keeps a
 * six-field purchase record that is sent to the server and kept in a local file until the server
 * answers. OnNewComponent captures the template and the fixed widgets by id. OnLanguage records
 * the scroll panel width and then calls CreateData, which lays the copies out in two columns.
 * SendBuyListToServer sends the six entries and saves them through SaveAccount. BuyState then
 * reacts to the server's code: on success it deletes the file, and on code 4 it reloads the file
 * and resends it through LoadAccount. When no saved file exists, LoadAccount reports a cancelled
 * purchase instead.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class cFormStore : cGUIForm
{
    public cGUILabel m_LabelTitle;

    public cGUIButton m_BtnExit;

    public cGUILabel m_LabelMsg;

    public cGUIScrollPanel m_ScrollPanelBtn;

    public cGUIPanel m_PanelBtn;

    public cGUIButton m_BtnStore;

    public cGUIPanel m_PanelIcon;

    public cGUILabel m_Label1Btn;

    public cGUILabel m_Label2Btn;

    /// <summary>
    /// Widgets found inside each copied panel, indexed by product position; the constructor gives
    /// each array three slots, which CreateData fills by index.
    /// </summary>
    public cGUIPanel[] m_newBtnPanel;

    public cGUIButton[] m_newBtnStore;

    public cGUIPanel[] m_newPanelIcon;

    public cGUILabel[] m_newLabelBtn1;

    public cGUILabel[] m_newLabelBtn2;

    /// <summary>
    /// Nothing in this class reads or writes the fields from here through IsBuying except
    /// IsGetTransaction and IsBuying, which OnReady resets.
    /// </summary>
    public MudDataMixedArray MixedGam;

    public int itemId;

    public bool IsGetTransaction;

    public bool IsTransaction;

    public string CheckStoreTransactions;

    public bool ISProducts;

    public bool IsBuying;

    /// <summary>
    /// Set from the scroll panel's width in OnLanguage, not from a height; CreateData derives its
    /// start position and gaps from it.
    /// </summary>
    public float m_SizeHeight;

    /// <summary>
    /// Purchase record of six entries: SendBuyListToServer sends entries 0 to 5, SaveAccount writes
    /// them one per line, and LoadAccount reads them back.
    /// </summary>
    public System.Collections.ArrayList m_BuyList;

    /// <summary>
    /// Whole-second deadline, set to ten seconds after the send time in SendBuyListToServer.
    /// </summary>
    public int m_LinkToServerTime;

    public bool m_LinkToServerState;

    public int iTime;

    public int m_ProductListCount;

    public bool IsProducts;

    public cFormStore()
    {
        m_newBtnPanel = new cGUIPanel[3];
        m_newBtnStore = new cGUIButton[3];
        m_newPanelIcon = new cGUIPanel[3];
        m_newLabelBtn1 = new cGUILabel[3];
        m_newLabelBtn2 = new cGUILabel[3];
        m_BuyList = new System.Collections.ArrayList();
    }

    /// <summary>
    /// Called for each child component of the loaded form and matched by its id. Only the exit
    /// button gets a click handler here; BtnPanel and its children are kept as the template that
    /// CreateData copies.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj)
    {
        string m_ID = obj.m_ID;
        if (m_ID == "TitleLable")
        {
            m_LabelTitle = obj as cGUILabel;
        }
        else if (m_ID == "ExitBtn")
        {
            m_BtnExit = obj as cGUIButton;
            m_BtnExit.m_OnMouseClick = this.OnExitBtnClick;
        }
        else if (m_ID == "MsgLabel")
        {
            m_LabelMsg = obj as cGUILabel;
        }
        else if (m_ID == "BtnScrollPanel")
        {
            m_ScrollPanelBtn = obj as cGUIScrollPanel;
        }
        else if (m_ID == "BtnPanel")
        {
            m_PanelBtn = obj as cGUIPanel;
        }
        else if (m_ID == "StoreBtn")
        {
            m_BtnStore = obj as cGUIButton;
        }
        else if (m_ID == "IconPanel")
        {
            m_PanelIcon = obj as cGUIPanel;
        }
        else if (m_ID == "BtnLabel1")
        {
            m_Label1Btn = obj as cGUILabel;
        }
        else if (m_ID == "BtnLabel2")
        {
            m_Label2Btn = obj as cGUILabel;
        }
    }

    /// <summary>
    /// A positive count is stored and builds that many entries at once. Zero or a negative count
    /// stores 0 and builds nothing, so a later CallStore or OnLanguage also builds nothing.
    /// </summary>
    public virtual void GetProductListCount(int ListCount)
    {
        if (ListCount > 0) {
		    m_ProductListCount = ListCount;
		    CreateData(m_ProductListCount);
		} else {
            m_ProductListCount = 0;
        }
	}

    public virtual void CallStore()
    {
        CreateData(m_ProductListCount);
    }

    /// <summary>
    /// Makes one copy of m_PanelBtn per product, adds it to the scroll panel, and wires the copy's
    /// button, icon and labels to getBtnCount with the product index as their tag. Nothing is
    /// cleared first, so each call adds to the entries already present.
    /// </summary>
    public virtual void CreateData(int BtnValue)
    {
        UnityEngine.Debug.Log(RuntimeServices.op_Addition("BtnValue= ", BtnValue));
        int num = 0;
        // Start position taken from the scroll panel width; a width of 600 gives x = 100 and y =
        // 30.
        int num2 = (int) (m_SizeHeight / 6f);
        int num3 = (int) (m_SizeHeight / 20f);
        for (int i = 0; i < BtnValue; i++)
        {
            cGUIPanel cGUIPanel = new cGUIPanel();
            cGUIPanel.m_GUIStyle = new GUIStyle();
            m_PanelBtn.CopyTo(cGUIPanel);
            cGUIPanel.SetVisible(true);
            cGUIPanel.m_Rect.x    = num2;
            cGUIPanel.m_Rect.y    = num3;
            cGUIPanel.m_iTag = i;
            num++;
            // The parity of the running count picks the next slot. After an odd count the next
            // entry moves right by one panel width plus a width/20 gap; after an even count it
            // moves back left and one row down. With width 600 and a 200x80 panel, entries land at
            // (100,30), (330,30), (100,134) and (330,134).
            int num4 = num % 2;
            UnityEngine.Debug.Log(RuntimeServices.op_Addition("iTag= ", num4));
            switch (num4)
            {
                case 0:
                {
                    num2 = (int) (num2 - (m_PanelBtn.m_Rect.width + m_SizeHeight / 20f));
                    num3 = (int) (num3 + (m_PanelBtn.m_Rect.height + m_SizeHeight / 25f));
                    UnityEngine.Debug.Log(RuntimeServices.op_Addition("case0idX= ", num2));
                    UnityEngine.Debug.Log(RuntimeServices.op_Addition("case0idY= ", num3));
                    break;
                }
                case 1:
                {
                    num2 = (int) (num2 + (m_PanelBtn.m_Rect.width + m_SizeHeight / 20f));
                    num3 += 0;
                    UnityEngine.Debug.Log(RuntimeServices.op_Addition("case1idX= ", num2));
                    UnityEngine.Debug.Log(RuntimeServices.op_Addition("case1idY= ", num3));
                    break;
                }
            }
            // The copy joins the scroll panel here. Its own children, copied from the template,
            // are then searched by id so each widget can be stored in slot i and tagged with i.
            m_ScrollPanelBtn.m_ChildList.Add(cGUIPanel);
            int num5 = cGUIPanel.m_ChildList.Count;
            m_newBtnPanel[i] = cGUIPanel as cGUIPanel;
            for (int j = 0; j < num5; j++)
            {
                string a = (cGUIPanel.m_ChildList[j] as cGUIBase).m_ID;
                if (a == "StoreBtn")
                {
                    m_newBtnStore[i] = cGUIPanel.m_ChildList[j] as cGUIButton;
                    m_newBtnStore[i].m_iTag = i;
                    m_newBtnStore[i].m_OnMouseClick = this.getBtnCount;
                }
                else if (a == "IconPanel")
                {
                    m_newPanelIcon[i] = cGUIPanel.m_ChildList[j] as cGUIPanel;
                    m_newPanelIcon[i].m_iTag = i;
                    m_newPanelIcon[i].m_OnMouseClick = this.getBtnCount;
                }
                else if (a == "BtnLabel1")
                {
                    m_newLabelBtn1[i] = cGUIPanel.m_ChildList[j] as cGUILabel;
                    m_newLabelBtn1[i].m_iTag = i;
                    m_newLabelBtn1[i].m_OnMouseClick = this.getBtnCount;
                }
                else if (a == "BtnLabel2")
                {
                    m_newLabelBtn2[i] = cGUIPanel.m_ChildList[j] as cGUILabel;
                    m_newLabelBtn2[i].m_iTag = i;
                    m_newLabelBtn2[i].m_OnMouseClick = this.getBtnCount;
                }
            }
        }
        // Called on the scroll panel once, after all copies have been added.
        m_ScrollPanelBtn.OnReady();
    }

    /// <summary>
    /// Receives clicks from every copied button, icon and label; the clicked element's m_iTag holds
    /// its product index.
    /// </summary>
    public virtual void getBtnCount(cGUIBase obj)
    {
        
    }

    public virtual void GetStoreArray()
    {
        
    }

    /// <summary>
    /// Expects list to hold at least six entries. Each entry is coerced to a string and sent as one
    /// of the six fields of a single check message.
    /// </summary>
    public virtual void SendBuyListToServer(System.Collections.ArrayList list)
    {
        TcpSocket.MudServerMgr.SIAP_check.SendData(
            RuntimeServices.Coerce(list[0], typeof(string)) as string,
            RuntimeServices.Coerce(list[1], typeof(string)) as string,
            RuntimeServices.Coerce(list[2], typeof(string)) as string,
            RuntimeServices.Coerce(list[3], typeof(string)) as string,
            RuntimeServices.Coerce(list[4], typeof(string)) as string,
            RuntimeServices.Coerce(list[5], typeof(string)) as string
        );
        
        // Example: a send at 125.7 seconds of real time stores (int)135.7, which is 135.
        m_LinkToServerTime  = (int) (10f + Time.realtimeSinceStartup);
		m_LinkToServerState = true;
		// Persists the field m_BuyList rather than the list argument; LoadAccount passes that same
		// field, so the two match on the resend path.
		SaveAccount(main.g_BuyListFileName, m_BuyList);
		UnityEngine.Debug.Log("SendBuyListToServer");
    }

    /// <summary>
    /// State 1 means success: the record is dropped, its file deleted and the mask hidden. State 4
    /// reloads the saved record and resends it, or reports a cancel if no file exists. States 3 and
    /// 5 only log. Any other value counts as a failure and hides the mask.
    /// </summary>
    public virtual void BuyState(int state, string Transaction)
    {
        if (state == 1)
		{
			UnityEngine.Debug.Log("BUY_SUCCESS");
			m_BuyList = new System.Collections.ArrayList();
            DeleteAccount( main.g_BuyListFileName );
            ShowMask(false);
		}
		else if (state == 4)
		{
			LoadAccount(main.g_BuyListFileName);
		}
		else if (state == 3)
		{
			UnityEngine.Debug.Log("ServerGetTransation");
		}
		else if (state == 5)
		{
			UnityEngine.Debug.Log(RuntimeServices.op_Addition("state= ", state));
		}
		else
		{
			UnityEngine.Debug.Log("BUY_FAIL");
            ShowMask(false);
		}
    }

    /// <summary>
    /// Looks up the shared purchase mask form; true brings it to the front and false hides it.
    /// </summary>
    public virtual void ShowMask( bool show )
    {
        cFormBuyUIMask cFormBuyUIMask = main.g_DesktopGame.GetForm(typeof(cFormBuyUIMask)) as cFormBuyUIMask;
        if (show)
            cFormBuyUIMask.ShowToFront();
        else
            cFormBuyUIMask.Hide();
    }

    public virtual void OnExitBtnClick(cGUIBase obj)
    {
        Hide();
    }

    /// <summary>
    /// When IAP is turned off, nothing is reset or built.
    /// </summary>
    public override void OnReady()
    {
        if (!main.__define_IAP__) return;
		IsGetTransaction = false;
		IsBuying = false;
		OnLanguage();
    }

    public override void OnLanguage()
    {
        // This must come before CreateData, because CreateData computes all of its offsets from
        // this value.
        m_SizeHeight = m_ScrollPanelBtn.m_Rect.width;
        m_LabelTitle.SetCaption(main.g_StringTable.GetMessage("UIAccountSettingMsg_009"));
        m_LabelTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701026"]);
        m_LabelMsg.SetCaption(main.g_StringTable.GetMessage("UIStoreMessageMsg_001"));
        m_LabelMsg.SetTextColor(cGUIDesktop.g_GUIColor["90701025"]);
        CreateData(m_ProductListCount);
    }

    /// <summary>
    /// With IAP turned off, the form is kept hidden each time it is shown.
    /// </summary>
    public override void OnShow()
    {
        if (!main.__define_IAP__)
            m_bVisible = false;
    }

    public override void OnPaint()
    {
        base.OnPaint();
    }

    
    #region Check OLD account and Process it

	public virtual void DeleteAccount(string filename) {
		string path = cStringTable.ParseFilePath (filename);
		if (System.IO.File.Exists(path)) {
			System.IO.File.Delete(path);
		}
	}

	/// <summary>
	/// Appends six lines from the saved file to m_BuyList, adding null for any line that is
	/// missing, then logs them and resends them. Without a file it sends the cancel message
	/// instead.
	/// </summary>
	public virtual void LoadAccount(string filename) {
        UnityEngine.Debug.Log("LoadAccount1");
		string path = cStringTable.ParseFilePath (filename);
		if (System.IO.File.Exists(path)) {
            UnityEngine.Debug.Log("LoadAccount2");

			System.IO.StreamReader sr = new System.IO.StreamReader(path);
			if (sr != null)
			{
                UnityEngine.Debug.Log("LoadAccount3");
                string Read = null;
			    for (int i = 0; i < 6; i++)
                {
                    UnityEngine.Debug.Log("LoadAccount4");
                    Read = sr.ReadLine();
                    if (Read != null) UnityEngine.Debug.Log("LoadAccount5");
				    m_BuyList.Add((object)Read);
                }
				sr.Close();
                if (m_BuyList != null) {
					UnityEngine.Debug.Log(RuntimeServices.op_Addition("m_BuyList:\n", m_BuyList));
					int num = 0;
					while (num < 6)
					{
						UnityEngine.Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("m_BuyList", num), ":\n"), m_BuyList[num]));
						num++;
					}
					SendBuyListToServer(m_BuyList);
				}
				else
				{
					UnityEngine.Debug.Log("Store.js408 error: m_BuyList=null");
				}
            }
		} else {
			CancelledBuyGEM();
		}
	}

	/// <summary>
	/// Joins entries 0 to 5 into one string, each followed by CRLF, and WriteLine then adds one
	/// more line break. File.CreateText replaces any earlier record.
	/// </summary>
	public virtual void SaveAccount(string filename, System.Collections.ArrayList buyList) {
        string text = null;
		text = RuntimeServices.op_Addition(text, RuntimeServices.op_Addition(buyList[0], "\r\n"));
        text = RuntimeServices.op_Addition(text, RuntimeServices.op_Addition(buyList[1], "\r\n"));
        text = RuntimeServices.op_Addition(text, RuntimeServices.op_Addition(buyList[2], "\r\n"));
        text = RuntimeServices.op_Addition(text, RuntimeServices.op_Addition(buyList[3], "\r\n"));
        text = RuntimeServices.op_Addition(text, RuntimeServices.op_Addition(buyList[4], "\r\n"));
        text = RuntimeServices.op_Addition(text, RuntimeServices.op_Addition(buyList[5], "\r\n"));
		string path = cStringTable.ParseFilePath(filename);
		System.IO.StreamWriter sw = System.IO.File.CreateText(path);
		if (sw != null)
		{
			sw.WriteLine(text);
			sw.Close();
		}
		// Empties the in-memory list once it is on disk; BuyState code 4 restores it from the
		// file.
		m_BuyList = new System.Collections.ArrayList();
	}
	
    /// <summary>
    /// Sends the check message with code 3 and "nil" in the other five fields.
    /// </summary>
    public virtual void CancelledBuyGEM()
    {
        TcpSocket.MudServerMgr.SIAP_check.SendData("3", "nil", "nil", "nil", "nil", "nil");
	}

	#endregion
}
