/*
 * Trade-style panel for one map waypoint: ServerUpdate looks up the waypoint, stores its GUID,
 * fills a two-row by four-column grid of labels and values from the server's mixed array, then
 * enables or disables four action buttons. Each action button sends a region_area command with the
 * stored GUID, and only when its matching second-row value is nonzero, the same rule SetBtnEnable
 * uses for the button's look. Button 0 hides the form.
 */
using UnityEngine;
using static TcpSocket;
[System.Serializable]
public class cFormTrade : cGUIForm
{
	[System.Serializable]
	public enum eShowType
	{
		TYPE_0,
		TYPE_1,
		TYPE_2
	}

	public cGUIButton[] m_btn = new cGUIButton[5];

	public cGUILabel[] m_labRow = new cGUILabel[2];

	/// <summary>
	/// Row 0 holds percentages and row 1 holds the values that gate buttons 1 to 4; m_iCol keeps
	/// the same cells as numbers.
	/// </summary>
	public cGUILabel[,] m_labCol = new cGUILabel[2, 4];

	public int[,] m_iCol = new int[2, 4];

	public cGUILabel m_labText;

	public cGUIPanel m_panel;

	public cFormTrade.eShowType m_ShowType = cFormTrade.eShowType.TYPE_0;

	public string m_KingdomGUID = string.Empty;

	public int m_wpPos;

	public cFormTrade()
	{
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		// Tags encode grid position as row times ten plus column, so tag 13 places a label at row
		// 1, column 3; labRow and btn use the whole tag as the index.
		int tag = obj.m_iTag;
		int nRow = tag / 10;
		int nCol = tag % 10;
		string ls_ID = obj.m_ID;
		switch(ls_ID)
		{
		case "basePanel":
			this.m_panel = ((cGUIPanel)obj);
			break;
		case "labRow":
			this.m_labRow[tag] = ((cGUILabel)obj);
			break;
		case "labCol":
			this.m_labCol[nRow, nCol] = ((cGUILabel)obj);
			break;
		case "labText":
			this.m_labText = ((cGUILabel)obj);
			break;
		case "btn":
			this.m_btn[tag] = ((cGUIButton)obj);
			this.m_btn[tag].m_OnMouseClick = this.OnBtnClickBase;
			break;
		}
	}

	public override void OnReady()
	{
		this.OnLanguage();
	}

	public override void OnLanguage()
	{
		for (int index = 0; index < 2; index++)
		{
			this.m_labRow[index].SetCaption(main.g_StringTable.GetMessage("trade", index));
		}
		// Button 0 keeps its own caption; buttons 1 to 4 share one table message.
		for (int index = 1; index < 5; index++)
		{
			this.m_btn[index].SetCaption(main.g_StringTable.GetMessage("trade", 10));
		}
	}

	public override void OnShow()
	{
	}

	public override void OnHide()
	{
	}

	public override void OnPaint()
	{
		base.OnPaint();
	}

	public virtual void OnBtnClickBase(cGUIBase obj)
	{
		int index = obj.m_iTag;
		switch (index)
		{
		case 0:
			this.Hide();
			break;
		case 1:
			// Button n checks column n minus 1 of row 1 and sends command number 10 plus n.
			if (this.m_iCol[1, 0] != 0)
			{
				MudServerMgr.SInput.SendData("region_area 11 " + this.m_KingdomGUID);
			}
			break;
		case 2:
			if (this.m_iCol[1, 1] != 0)
			{
				MudServerMgr.SInput.SendData("region_area 12 " + this.m_KingdomGUID);
			}
			break;
		case 3:
			if (this.m_iCol[1, 2] != 0)
			{
				MudServerMgr.SInput.SendData("region_area 13 " + this.m_KingdomGUID);
			}
			break;
		case 4:
			if (this.m_iCol[1, 3] != 0)
			{
				MudServerMgr.SInput.SendData("region_area 14 " + this.m_KingdomGUID);
			}
			break;
		}
	}

	public virtual void SetKingdomGUID(string inGUID)
	{
	}

	public virtual void ServerUpdate(CT_AlchemyTradeUI inData)
	{
		// Waypoint queries take a zero-based index, hence iPos minus 1.
		c2DMapWaypointProp mProp = main.g_2DMapManager.QueryCurrentMapWaypointProp(inData.iPos.Value - 1);
		c2DMapWaypointExPropBase wayExP = null;
		wayExP = main.g_2DMapManager.QueryCurrentMapWaypointExProp(inData.iPos.Value - 1);
		string txt = wayExP.GetString(0);
		int num = wayExP.GetInt(1);
		this.m_KingdomGUID = mProp.GUID;
		this.m_labText.SetCaption(txt);
		MudDataMixedArray cData = inData.aMixArray.Value;
		int index = 0;
		int col = 0;
		int cols = cData.GetCount();
		// Items come in pairs, one pair per column: with 8 items, items 0 and 1 fill column 0 and
		// items 6 and 7 fill column 3.
		while (index < cols)
		{
			col = index / 2;
			this.m_iCol[0, col] = cData.GetItem_INT(index++);
			this.m_iCol[1, col] = cData.GetItem_INT(index);
			this.m_labCol[0, col].SetCaption(this.m_iCol[0, col].ToString("0") + "%");
			this.m_labCol[1, col].SetCaption(this.m_iCol[1, col].ToString("0"));
			index++;
		}
		this.SetBtnEnable();
	}

	public virtual void SetBtnEnable()
	{
		for (int index = 0; index < 4; index++) {
			if (m_iCol[1, index] == 0) {
				m_btn[index + 1].SetIcon("Assets/Resources/Interface/Texture/Btn084.tga");
				m_btn[index + 1].SetHoverIcon("Assets/Resources/Interface/Texture/Btn084.tga");
				m_btn[index + 1].m_bEnabled = false;
				m_btn[index + 1].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
			} else {
				m_btn[index + 1].SetIcon("Assets/Resources/Interface/Texture/Btn003.tga");
				m_btn[index + 1].SetHoverIcon("Assets/Resources/Interface/Texture/Btn004.tga");
				m_btn[index + 1].m_bEnabled = true;
				m_btn[index + 1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			}
		}
	}

}
