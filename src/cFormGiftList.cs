/*
 * Shows gift records from the server as two linked scroll lists: the records on the left and the
 * selected record's contents on the right. GetDataFromServer parses server rows into GiftData,
 * clamps the selected index and rebuilds both lists. RemoveDataFromServer deletes one record and
 * rebuilds the same way. Each row is a copy of a hidden template panel. Clicking a row moves the
 * highlight and rebuilds the contents list, and the button sends an "emporium 3" command for the
 * selected record. While the form is shown, camera controls 2 and 3 and 2D map control are turned
 * off until the exit button restores them.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// One gift record; m_GiftName and m_GiftNumber are parallel arrays, with the integer item ID at
/// index i and its amount at the same index.
/// </summary>
[Serializable]
public class GiftData
{
    public string m_iID;

    /// <summary>
    /// Position of this copy among the copies made from one server row, from 0 up to that row's
    /// count minus 1.
    /// </summary>
    public int m_iTag;

    public string m_iName;

    public string m_Time;

    public Array m_GiftName;

    public Array m_GiftNumber;

    public GiftData()
    {
        this.m_GiftName = new Array();
        this.m_GiftNumber = new Array();
    }
}

[Serializable]
public class cFormGiftList : cGUIForm
{
    /// <summary>
    /// Index 0 and 1 are captioned with GiftList_000 and GiftList_001 in OnLanguage.
    /// </summary>
    public cGUIPanel[] m_Title;

    /// <summary>
    /// Index 0 lists the records and index 1 lists the selected record's items.
    /// </summary>
    public cGUIScrollPanel[] m_ScrollBar;

    /// <summary>
    /// Template copied once per record row; its own position is replaced by the computed row
    /// position.
    /// </summary>
    public cGUIPanel t_BasePanel;

    /// <summary>
    /// Template copied once per item row; each copy must contain one child with ID t_Icon and one
    /// with ID t_Label.
    /// </summary>
    public cGUIPanel t_Base;

    public cGUIPanel t_Icon;

    public cGUILabel t_Label;

    public cGUIButton m_Exit;

    public cGUIButton m_Btn;

    public cGUILabel m_Time;

    /// <summary>
    /// Record row panels; index i matches m_GiftList index i and the panel's m_iTag.
    /// </summary>
    public Array m_BaseLabel;

    public Array m_Base;

    /// <summary>
    /// Label children collected from the item rows, in row order; ShowSecondScrollBar indexes this
    /// array and m_Icon by item index.
    /// </summary>
    public Array m_Label;

    public Array m_Icon;

    public Array m_GiftList;

    /// <summary>
    /// Left and vertical margin of the record list; the gap between rows is half the vertical
    /// margin.
    /// </summary>
    public int X_Foffset;

    public int Y_Foffset;

    public int X_Toffset;

    public int Y_Toffset;

    /// <summary>
    /// Index of the highlighted record; it is reset to 0 whenever it is not below the record count.
    /// </summary>
    public int i_CurPickTreasure;

    public cFormGiftList()
    {
        this.m_Title = new cGUIPanel[2];
        this.m_ScrollBar = new cGUIScrollPanel[2];
        this.m_BaseLabel = new Array();
        this.m_Base = new Array();
        this.m_Label = new Array();
        this.m_Icon = new Array();
        this.m_GiftList = new Array();
        this.X_Foffset = 5;
        this.Y_Foffset = 10;
        this.X_Toffset = 5;
        this.Y_Toffset = 10;
    }

    /// <summary>
    /// Uses independent checks instead of else-if, but each ID matches at most one branch; tagged
    /// controls must have m_iTag 0 or 1.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj)
    {
        string iD = obj.m_ID;
        if (iD == "Title")
        {
            this.m_Title[obj.m_iTag] = (cGUIPanel)obj;
        }
        if (iD == "ScrollBar")
        {
            this.m_ScrollBar[obj.m_iTag] = (cGUIScrollPanel)obj;
        }
        if (iD == "t_BasePanel")
        {
            this.t_BasePanel = (cGUIPanel)obj;
        }
        if (iD == "t_Base")
        {
            this.t_Base = (cGUIPanel)obj;
        }
        if (iD == "t_Icon")
        {
            this.t_Icon = (cGUIPanel)obj;
        }
        if (iD == "t_Label")
        {
            this.t_Label = (cGUILabel)obj;
        }
        if (iD == "Exit")
        {
            this.m_Exit = (cGUIButton)obj;
            this.m_Exit.m_OnMouseClick = sender => this.OnExitClick();
        }
        if (iD == "Btn")
        {
            this.m_Btn = (cGUIButton)obj;
            this.m_Btn.m_OnMouseClick = this.OnBtnClick;
        }
        if (iD == "Time")
        {
            this.m_Time = (cGUILabel)obj;
        }
    }

    /// <summary>
    /// Sends the selected record's ID only when at least one record exists.
    /// </summary>
    public virtual void OnBtnClick(cGUIBase obj)
    {
        if (this.m_GiftList.length != 0)
        {
            TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.op_Addition("emporium 3 ", ((GiftData)RuntimeServices.Coerce(this.m_GiftList[this.i_CurPickTreasure], typeof(GiftData))).m_iID));
        }
    }

    /// <summary>
    /// Undoes what OnShow turned off before hiding, so both must stay paired.
    /// </summary>
    public virtual void OnExitClick()
    {
        cCityCameraSetting.ToggleControl(2, true);
        cCityCameraSetting.ToggleControl(3, true);
        main.g_2DMapManager.m_bCanCtrl = true;
        base.Hide();
    }

    public override void OnReady()
    {
        this.OnLanguage();
    }

    public override void OnShow()
    {
        cCityCameraSetting.ToggleControl(2, false);
        cCityCameraSetting.ToggleControl(3, false);
        main.g_2DMapManager.m_bCanCtrl = false;
    }

    public override void OnLanguage()
    {
        this.m_Title[0].SetCaption(main.g_StringTable.GetMessage("GiftList_000"));
        this.m_Title[1].SetCaption(main.g_StringTable.GetMessage("GiftList_001"));
        this.m_Btn.SetCaption(main.g_StringTable.GetMessage("GiftList_003"));
    }

    public override void OnHide()
    {
    }

    /// <summary>
    /// Rebuilds the record rows from m_GiftList. The row y position is Y_Foffset + i * (height +
    /// Y_Foffset / 2) with integer halving; for example, with a 40-unit template, row 2 sits at 10
    /// + 2 * (40 + 5) = 100.
    /// </summary>
    public virtual void InitialFirstScrollBar()
    {
        this.m_ScrollBar[0].m_ChildList.Clear();
        this.m_BaseLabel.Clear();
        for (int i = 0; i < this.m_GiftList.Count; i++)
        {
            cGUIPanel cGUIPanel = new cGUIPanel();
            cGUIPanel.m_GUIStyle = new GUIStyle();
            this.t_BasePanel.CopyTo(cGUIPanel);
            cGUIPanel.SetVisible(true);
            int num = this.X_Foffset;
            int num2 = (int)((float)this.Y_Foffset + (float)i * (cGUIPanel.m_Rect.height + (float)(this.Y_Foffset / 2)));
            cGUIPanel.m_Rect.x = (float)num;
            cGUIPanel.m_Rect.y = (float)num2;
            this.m_ScrollBar[0].m_ChildList.Add(cGUIPanel);
            this.m_BaseLabel.Add(cGUIPanel);
            ((cGUIPanel)this.m_BaseLabel[i]).m_iTag = i;
            ((cGUIPanel)this.m_BaseLabel[i]).m_OnMouseClick = this.OnListClick;
        }
        this.m_ScrollBar[0].OnReady();
    }

    /// <summary>
    /// The old index is un-highlighted before i_CurPickTreasure changes, so that index must still
    /// be valid in m_BaseLabel.
    /// </summary>
    public virtual void OnListClick(cGUIBase obj)
    {
        string a_ImageName = "Assets/Resources/Interface/Texture/Btn001";
        ((cGUIPanel)this.m_BaseLabel[this.i_CurPickTreasure]).SetIcon(a_ImageName);
        this.i_CurPickTreasure = obj.m_iTag;
        a_ImageName = "Assets/Resources/Interface/Texture/Btn002";
        ((cGUIPanel)this.m_BaseLabel[this.i_CurPickTreasure]).SetIcon(a_ImageName);
        this.InitialSecondScrollBar(obj.m_iTag);
        this.ShowSecondScrollBar(obj.m_iTag);
    }

    /// <summary>
    /// Clears the previous item rows and their icon and label lists before building new ones. With
    /// no records it stops after clearing.
    /// </summary>
    public virtual void InitialSecondScrollBar(int index)
    {
        this.m_ScrollBar[1].m_ChildList.Clear();
        this.m_Base.Clear();
        this.m_Label.Clear();
        this.m_Icon.Clear();
        if (RuntimeServices.EqualityOperator(this.m_GiftList, null))
        {
            return;
        }
        if (this.m_GiftList.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < ((GiftData)RuntimeServices.Coerce(this.m_GiftList[index], typeof(GiftData))).m_GiftName.Count; i++)
        {
            cGUIPanel cGUIPanel = new cGUIPanel();
            cGUIPanel.m_GUIStyle = new GUIStyle();
            this.t_Base.CopyTo(cGUIPanel);
            cGUIPanel.SetVisible(true);
            int num = this.X_Toffset;
            int num2 = (int)((float)this.Y_Toffset + (float)i * (cGUIPanel.m_Rect.height + (float)(this.Y_Toffset / 2)));
            cGUIPanel.m_Rect.x = (float)num;
            cGUIPanel.m_Rect.y = (float)num2;
            this.m_ScrollBar[1].m_ChildList.Add(cGUIPanel);
            this.m_Base.Add(cGUIPanel);
            ((cGUIPanel)this.m_Base[i]).m_iTag = i;
            // Icons and labels are gathered from each copied row in order, so m_Icon[i] and
            // m_Label[i] belong to item i when each template holds one of each.
            int count = cGUIPanel.m_ChildList.Count;
            for (int j = 0; j < count; j++)
            {
                string text = ((cGUIBase)cGUIPanel.m_ChildList[j]).m_ID;
                if (text == "t_Icon")
                {
                    this.m_Icon.Add(cGUIPanel.m_ChildList[j]);
                }
                else
                {
                    if (text == "t_Label")
                    {
                        this.m_Label.Add(cGUIPanel.m_ChildList[j]);
                    }
                }
            }
        }
        this.m_ScrollBar[1].OnReady();
    }

    /// <summary>
    /// Captions each row with its record name and gives only the selected row the highlighted icon.
    /// </summary>
    public virtual void ShowFirstScrollBar()
    {
        string a_ImageName = null;
        for (int i = 0; i < this.m_GiftList.Count; i++)
        {
            if (this.i_CurPickTreasure == i)
            {
                a_ImageName = "Assets/Resources/Interface/Texture/Btn002";
            }
            else
            {
                a_ImageName = "Assets/Resources/Interface/Texture/Btn001";
            }
            ((cGUIPanel)this.m_BaseLabel[i]).SetCaption(((GiftData)RuntimeServices.Coerce(this.m_GiftList[i], typeof(GiftData))).m_iName);
            ((cGUIPanel)this.m_BaseLabel[i]).SetIcon(a_ImageName);
        }
    }

    /// <summary>
    /// Shows the record's time and, for each item, its icon and label. With no records, only the
    /// time text is emptied.
    /// </summary>
    public virtual void ShowSecondScrollBar(int index)
    {
        if (RuntimeServices.EqualityOperator(this.m_GiftList, null))
        {
            return;
        }
        if (this.m_GiftList.Count <= 0)
        {
            this.m_Time.SetCaption(string.Empty);
            return;
        }
        string a_ImageName = null;
        this.m_Time.SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition(main.g_StringTable.GetMessage("GiftList_002"), " "), ((GiftData)RuntimeServices.Coerce(this.m_GiftList[index], typeof(GiftData))).m_Time));
        for (int i = 0; i < ((GiftData)RuntimeServices.Coerce(this.m_GiftList[index], typeof(GiftData))).m_GiftName.Count; i++)
        {
            int itemID = RuntimeServices.UnboxInt32(((GiftData)RuntimeServices.Coerce(this.m_GiftList[index], typeof(GiftData))).m_GiftName[i]);
            a_ImageName = main.g_StringTable.GetString(itemID.ToString(), "v_item_icon");
            // A "v_item_icon" entry gives the icon and shows the amount as the label. A "Null"
            // entry falls back to the equipment name and its "icon_num" icon. A result equal to 0
            // leaves that row's icon and label unchanged.
            if (a_ImageName != "Null" && !RuntimeServices.EqualityOperator(a_ImageName, 0))
            {
                a_ImageName = RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", a_ImageName);
                ((cGUIPanel)this.m_Icon[i]).SetIcon(a_ImageName);
                ((cGUILabel)this.m_Label[i]).SetCaption(((GiftData)RuntimeServices.Coerce(this.m_GiftList[index], typeof(GiftData))).m_GiftNumber[i].ToString());
            }
            else
            {
                if (a_ImageName == "Null")
                {
                    ((cGUILabel)this.m_Label[i]).SetCaption(main.g_StringTable.GetString(((GiftData)RuntimeServices.Coerce(this.m_GiftList[index], typeof(GiftData))).m_GiftName[i].ToString(), "equip_name"));
                    a_ImageName = RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", main.g_StringTable.GetString(((GiftData)RuntimeServices.Coerce(this.m_GiftList[index], typeof(GiftData))).m_GiftName[i].ToString(), "icon_num").ToString());
                    ((cGUIPanel)this.m_Icon[i]).SetIcon(a_ImageName);
                }
            }
        }
    }

    /// <summary>
    /// Each row holds: item 0 the record ID, item 1 how many copies to create, item 2 the time, and
    /// from item 3 on (item ID, amount) pairs. A row with count 2 produces two identical records
    /// tagged 0 and 1.
    /// </summary>
    public virtual void GetDataFromServer(MudDataMixedArray arr)
    {
        this.m_GiftList.Clear();
        int count = arr.GetCount();
        MudDataMixedArray mudDataMixedArray = null;
        int num = 0;
        GiftData giftData = null;
        for (int i = 0; i < count; i++)
        {
            mudDataMixedArray = arr.GetItem_MIXEDARRAY(i);
            num = mudDataMixedArray.GetItem_INT(1);
            for (int j = 0; j < num; j++)
            {
                giftData = new GiftData();
                giftData.m_iID = mudDataMixedArray.GetItem_STRING(0);
                giftData.m_iTag = j;
                giftData.m_Time = mudDataMixedArray.GetItem_STRING(2);
                // A "Null" lookup falls back to the GiftList_004 message as the display name.
                giftData.m_iName = main.g_StringTable.GetString(giftData.m_iID, "virtual_name");
                if (giftData.m_iName == "Null")
                {
                    giftData.m_iName = main.g_StringTable.GetMessage("GiftList_004");
                }
                int num2 = 0;
                // Pairs are read while both indices exist; for example, a 7-item row reads pairs
                // (3,4) and (5,6), and a 6-item row reads only (3,4) and ignores item 5.
                while (3 + num2 * 2 < mudDataMixedArray.GetCount())
                {
                    if (4 + num2 * 2 >= mudDataMixedArray.GetCount())
                    {
                        break;
                    }
                    giftData.m_GiftName.Add(mudDataMixedArray.GetItem_INT(3 + num2 * 2));
                    giftData.m_GiftNumber.Add(mudDataMixedArray.GetItem_INT(3 + num2 * 2 + 1));
                    num2++;
                }
                this.m_GiftList.Add(giftData);
            }
        }
        if (RuntimeServices.EqualityOperator(this.m_GiftList, null))
        {
            Debug.Log("giftlist is null");
            return;
        }
        // Keeps the highlighted index valid when the new list is shorter; an empty list also
        // resets it to 0.
        if (this.i_CurPickTreasure >= this.m_GiftList.Count)
        {
            this.i_CurPickTreasure = 0;
        }
        this.InitialFirstScrollBar();
        this.ShowFirstScrollBar();
        this.InitialSecondScrollBar(this.i_CurPickTreasure);
        this.ShowSecondScrollBar(this.i_CurPickTreasure);
    }

    /// <summary>
    /// Removes only the first record whose ID matches item 0, so one copy goes per call when a row
    /// produced several copies.
    /// </summary>
    public virtual void RemoveDataFromServer(MudDataMixedArray arr)
    {
        for (int i = 0; i < this.m_GiftList.Count; i++)
        {
            if (((GiftData)RuntimeServices.Coerce(this.m_GiftList[i], typeof(GiftData))).m_iID == arr.GetItem_STRING(0))
            {
                this.m_GiftList.RemoveAt(i);
                break;
            }
        }
        if (this.i_CurPickTreasure >= this.m_GiftList.Count)
        {
            this.i_CurPickTreasure = 0;
        }
        this.InitialFirstScrollBar();
        this.ShowFirstScrollBar();
        this.InitialSecondScrollBar(this.i_CurPickTreasure);
        this.ShowSecondScrollBar(this.i_CurPickTreasure);
    }
}
