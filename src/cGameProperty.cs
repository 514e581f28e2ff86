/*
 * Defines serializable game records for equipment items, formations, heroes and timed activities.
 * Most item and hero values are not stored but looked up on demand from main.g_StringTable, keyed
 * by the item, hero or class ID, so results depend on that table being loaded. cEquipItem turns
 * those lookups into rich-text tooltips: GetToolTip picks a builder from the type derived from the
 * ID, and GetEquipTooltip appends per-hole gem lines. cHero loads its stats in UpdateAbility,
 * counts down training and expedition timers in Update, and CalcTotalTroop adds formation,
 * technology, equipment and medal data from main.g_PlayerProp.
 */
using UnityEngine;
using System;

/// <summary>
/// One equipment or inventory item. Only the per-instance rolls (level, crit, rebound, counter,
/// holes, gems) are held here; name, price, quality and attribute formulas come from the string
/// table row for m_iItemID.
/// </summary>
[System.Serializable]
public class cEquipItem : IComparable
{
	public string m_strGUID; //道具序号
	public int m_iItemID;
	public int m_iLevel;  //进阶等级
	public int m_iItemSite;  //指定内容所属位置
	public int m_iIndex;     //index
	public int m_iCrit;   	 //致命		
	public int m_iReboundHurt; //反伤 
	public int m_iAntiHurt;    //反击  

	public int m_iTimeLeft;  //时效  
	public int m_iItemNum;
	public int m_iHaveHoleNum;	//已经開的孔數
	/// <summary>
	/// The three hole arrays run in parallel, one entry per hole 0..2. The gem tooltip and
	/// IsEmptyHole index them with m_iHaveHoleNum, so that count must stay between 0 and 3.
	/// </summary>
	public int[] m_iHoletype=new int[3]; 	// 孔的屬性 
	public int[] m_iHolevalue=new int[3];	// 孔的值
	public int[] m_iHoleGem=new int[3];	// 寶石的鑲入 
	
	public cEquipItem()
	{
		m_iHoletype=new int[3];
		m_iHolevalue=new int[3];
		m_iHoleGem=new int[3];		
	}
	/// <summary>
	/// Builds a placeholder item from an ID alone, with a fixed GUID and level 1. Hole count and
	/// stack count stay 0.
	/// </summary>
	public cEquipItem(int ItemID)
	{
		m_iHoletype=new int[3];
		m_iHolevalue=new int[3];
		m_iHoleGem=new int[3];			
		m_iItemID = ItemID;
		m_strGUID = ("Fake ITEM");
		m_iLevel = 1;
		m_iItemSite = 1;
		m_iIndex = 1;
		m_iCrit = 0;
		m_iReboundHurt = 0;
		m_iAntiHurt = 0;
		m_iTimeLeft = 0;
	}
	/// <summary>
	/// Orders by quality first (higher quality gives a smaller key and sorts earlier), then item
	/// ID, then site. Example: quality 5, ID 2001, site 1 gives 5000000+20010+1 = 5020011, ahead of
	/// any quality 3 item (7000000 and up). obj must be a non-null cEquipItem; otherwise the cast
	/// gives null and the field access throws.
	/// </summary>
	public virtual int CompareTo(object obj)
	{
		cEquipItem item = obj as cEquipItem;
		int lPosition=m_iItemSite;
		int rPosition=item.m_iItemSite;
		if(lPosition>10)lPosition=9;
		if(rPosition>10)rPosition=9;
		return (m_iItemID * 10+(10-GetItemQuality())*1000000+m_iItemSite) - (item.m_iItemID*10 + (10-item.GetItemQuality())*1000000+item.m_iItemSite);
	}
	
	/// <summary>
	/// Copies only the scalar fields. m_iHaveHoleNum and the three hole arrays are not copied, so
	/// the target keeps its own hole state.
	/// </summary>
	public virtual void  CopyTo(cEquipItem obj)
	{
		obj.m_strGUID = m_strGUID;
		obj.m_iItemID = m_iItemID;
		obj.m_iLevel = m_iLevel;
		obj.m_iItemSite = m_iItemSite;
		obj.m_iIndex = m_iIndex;
		obj.m_iCrit = m_iCrit;
		obj.m_iReboundHurt = m_iReboundHurt;
		obj.m_iAntiHurt = m_iAntiHurt;
		obj.m_iTimeLeft = m_iTimeLeft;
		obj.m_iItemNum = m_iItemNum;
	}
	
	public virtual void  SetIndex(int index)
	{
		m_iIndex = index;
	}
	
	public virtual int GetIndex()
	{
		return m_iIndex;
	}
	
	public virtual int GetItemLevel()
	{
		return m_iLevel;
	}
	
	/// <summary>
	/// The type is the ID's thousands part, e.g. ID 2001 gives 2, which GetNameToolTip and
	/// GetToolTip compare with eItemType values.
	/// </summary>
	public virtual int GetItemType()
	{
		return m_iItemID / 1000;
	}
	
	public virtual int GetItemIcon()
	{
		int iIconNum;
		iIconNum = main.g_StringTable.GetInt (m_iItemID.ToString (), "icon_num");
		return iIconNum;
	}

	public virtual int GetItemPrice ()
	{
		int iPrice;
		iPrice = main.g_StringTable.GetInt(m_iItemID.ToString(),"price");
		return iPrice;
	}

	public virtual int GetItemQuality()
	{ 
		int iQuality;
		iQuality = main.g_StringTable.GetInt(m_iItemID.ToString(),"quality");
		return iQuality;
	}

	public virtual int GetItemLevelCond() 
	{
		int iLevel;
		iLevel = main.g_StringTable.GetInt(m_iItemID.ToString(),"lv_limit");
		return iLevel;
	}

	public virtual string GetItemName()
	{
		string strName = null;
		strName = main.g_StringTable.GetString(m_iItemID.ToString(),"equip_name");
		return strName;
	}

	/// <summary>
	/// Scales linearly with enhancement level from the table's base and per-level add. Level 1
	/// gives the base; base 10, add 3 at level 4 gives 10+3*3 = 19.
	/// </summary>
	public virtual int GetItemMainTypeValue()
	{
		int iMainAttr=0;
		int iAdd=0;
	    int iBase=0;		
		iAdd = main.g_StringTable.GetInt (m_iItemID.ToString (), "main_attr_add");
		iBase = main.g_StringTable.GetInt (m_iItemID.ToString (), "main_attr_base");
		iMainAttr = iBase + iAdd * (m_iLevel - 1);
		return iMainAttr;
	}

	/// <summary>
	/// Same linear formula as the main attribute, using the slave_attr columns.
	/// </summary>
	public virtual int GetSlaveTypeValue()
	{
		int iMainAttr=0;
		int iAdd=0;
		int iBase=0;		
		iAdd = main.g_StringTable.GetInt (m_iItemID.ToString (), "slave_attr_add");
		iBase = main.g_StringTable.GetInt (m_iItemID.ToString (), "slave_attr_base");
		iMainAttr = iBase + iAdd * (m_iLevel - 1);
		return iMainAttr;
	}
	public virtual int GetItemMainType()
	{
		int iMainAttr;
		iMainAttr = main.g_StringTable.GetInt (m_iItemID.ToString (), "main_attr_type");
		return iMainAttr;
	}
	public virtual int GetItemSlaveType()
	{
		int iMainAttr;
		iMainAttr = main.g_StringTable.GetInt (m_iItemID.ToString (), "slave_attr_type");
		return iMainAttr;
	}
	/// <summary>
	/// Troop bonus is the sum of whichever of the main and slave attributes has type 510, each at
	/// its level-scaled value. CalcTotalTroop adds it for every equipped item.
	/// </summary>
	public virtual int GetTroops()
	{
		int iTroops=0;
		if(GetItemMainType()==510)iTroops += GetItemMainTypeValue();
		if(GetItemSlaveType()==510)iTroops += GetSlaveTypeValue();
		return iTroops;
	}
	
	public virtual void  UpdateEquipItemTime()
	{
		if (m_iTimeLeft > 0)
		{
			m_iTimeLeft = m_iTimeLeft;
			if (m_iTimeLeft <= 0)
				m_iTimeLeft = 0;
		}
	}
	
	/// <summary>
	/// Name line: colour tag from GetQualityColor, then the table name. For the equipment and hero
	/// types a level suffix may follow; other types show only the name.
	/// </summary>
	public virtual string GetNameToolTip()
	{
		int iQuality = GetItemQuality();
		string strTip;
		strTip="<color:"+GetQualityColor()+">";
		switch(GetItemType())
		{
			case (int)eItemType.Weapon:
			case (int)eItemType.Headgear:
			case (int)eItemType.Capriple:
			case (int)eItemType.Armour:
			case (int)eItemType.Shoes:
			case (int)eItemType.Necklace:
			case (int)eItemType.Associated:
			case (int)eItemType.Hero:
				 // Level suffix only when level is positive. The English messages format the
				 // level as {0}; the others follow the number.
				 if(m_iLevel > 0)
				{
					if(main.g_StringTable.GetLanguage() != (int)eLanguage.English)strTip = strTip + GetItemName() + " " + m_iLevel + main.g_StringTable.GetMessage("equipAttr_0000");
					else
					{
						string lvString="equipAttr_0000";
						lvString=main.g_StringTable.GetMessage(lvString);	
						lvString=string.Format(lvString,m_iLevel);
						strTip = strTip + GetItemName() + " " + lvString;
					}
				}
				else
					strTip = strTip  + GetItemName();				
				break;
			default:
				strTip = strTip  + GetItemName();
				break;
		}
		return strTip;
	}

	/// <summary>
	/// Maps quality 0..6 to a colour code for the &lt;color:...&gt; tag. Any other quality falls
	/// back to the same code as quality 0.
	/// </summary>
	public virtual string  GetQualityColor()
	{
		int iQuality = GetItemQuality();
		string strColor=null;
		switch(iQuality)
		{
			case 0:
				strColor = "90701001";
				break;
			case 1:
				strColor = "90701011";
				break;
			case 2:
				strColor = "90701012";
				break;
			case 3:
				strColor = "90701007";
				break;
			case 4:
				strColor = "90701005";
				break;
			case 5:
				strColor = "90701013";
				break;
			case 6:
				strColor = "90701014";
				break;
			default:
				strColor = "90701001";
				break;
		
		}
		return strColor;
	}

	
	/// <summary>
	/// Picks the tooltip body by item type. Equipment gets the full attribute list, hero items a
	/// required-level line plus base attribute, the gem kind a single attribute line, and
	/// everything else the table's comment text.
	/// </summary>
	public virtual string GetToolTip()
	{
		
		string strTip = null;
		switch(GetItemType())
		{
			case (int)eItemType.Weapon:
			case (int)eItemType.Headgear:
			case (int)eItemType.Capriple:
			case (int)eItemType.Armour:
			case (int)eItemType.Shoes:
			case (int)eItemType.Necklace:
			case (int)eItemType.Associated:
				strTip = GetEquipTooltip();
				break;
			case (int)eItemType.Hero:
				strTip = GetHeroEquipTooltip();
				break;
			case (int)eItemType.GEM:
			case (int)eItemType.GodGem:
			case (int)eItemType.Ciphet:
				strTip = this.GetItemTooltip();
				break;
			case (int)eItemType.GemGEM:
				strTip = GetGemTooltip();
				break;
			default:
				strTip = GetItemTooltip();
				break;
		}
		return strTip;
	}

	public virtual string  GetItemTooltip()
	{
		string strTip = null;
		strTip = main.g_StringTable.GetString(m_iItemID.ToString(),"comment");
		return strTip;
	}

	/// <summary>
	/// The first line is the equipAttr_0007 message formatted with the table's lv column. The
	/// attribute line uses main_attr_base unscaled, not GetItemMainTypeValue. The message key is
	/// built by appending the attribute type to "equipAttr_0", e.g. type 501 gives
	/// "equipAttr_0501". strTip starts null; += treats null as empty.
	/// </summary>
	public virtual string  GetHeroEquipTooltip()
	{
		int iType = 0;
		string strTemp=null;
		string strTip=null;
		int iAttr=0;
		strTemp = "equipAttr_0007";
		iType = main.g_StringTable.GetInt(m_iItemID.ToString(),"lv");
		strTemp = main.g_StringTable.GetMessage(strTemp);		
		strTemp = string.Format(strTemp,iType);
		strTip += strTemp + "\n";
	
		iAttr = main.g_StringTable.GetInt(m_iItemID.ToString(),"main_attr_base");
		if(iAttr > 0)
		{			
			strTemp = "equipAttr_0";
			iType = GetItemMainType();
			strTemp += iType.ToString();
			strTemp = main.g_StringTable.GetMessage(strTemp);		
			strTemp = string.Format(strTemp,iAttr);
			strTip += strTemp + "\n";
		}

		return strTip;
	}
	
		/// <summary>
		/// Same attribute line as the hero builder but with no trailing newline. Returns null when
		/// the base value is not positive.
		/// </summary>
		public virtual string  GetGemTooltip()
	{
		int iType = 0;
		string strTemp=null;
		string strTip = null;
		int iAttr=0;
		iAttr = main.g_StringTable.GetInt(m_iItemID.ToString(),"main_attr_base");
		if(iAttr > 0)
		{			
			strTemp = "equipAttr_0";
			iType = GetItemMainType();
			strTemp += iType.ToString();
			strTemp = main.g_StringTable.GetMessage(strTemp);		
			strTemp = string.Format(strTemp,iAttr);
			strTip += strTemp;
		}

		return strTip;
	}

	/// <summary>
	/// Opens with a fixed colour tag, then adds one line each for main attribute, slave attribute,
	/// crit, rebound and counter, only when the value is positive. Gem lines go last; if there are
	/// none, the null result adds nothing.
	/// </summary>
	public virtual string GetEquipTooltip()
	{
		int iType = 0;
		string strTemp;
		string strTip = "<color:90701009>";
	
		if (GetItemMainTypeValue() > 0)
		{
			
			strTemp = "equipAttr_0";
			iType = GetItemMainType();
			strTemp += iType.ToString();
			strTemp = main.g_StringTable.GetMessage(strTemp);		
			strTemp = string.Format(strTemp,GetItemMainTypeValue());
			strTip += strTemp + "\n";
		}
		
		if (GetSlaveTypeValue() > 0)
		{			
			strTemp = "equipAttr_0";
			iType = GetItemSlaveType();
			strTemp += iType;
			strTemp = main.g_StringTable.GetMessage(strTemp);		
			strTemp = string.Format(strTemp,GetSlaveTypeValue());
			strTip += strTemp + "\n";
		}
		
		
		if (m_iCrit > 0)
		{
			strTemp = "equipAttr_0507" ;
			strTemp = main.g_StringTable.GetMessage(strTemp);
			strTemp = string.Format(strTemp,m_iCrit );
			strTip += strTemp + "\n";
		}

		if (m_iReboundHurt > 0)
		{
			strTemp ="equipAttr_0508" ;
			strTemp = main.g_StringTable.GetMessage(strTemp);
			strTemp = string.Format(strTemp,m_iReboundHurt);
			strTip += strTemp + "\n";
		}

		if (m_iAntiHurt > 0)
		{
			strTemp = "equipAttr_0509";
			strTemp = main.g_StringTable.GetMessage(strTemp);
			strTemp = string.Format(strTemp,m_iAntiHurt);
			strTip += strTemp + "\n";
		}
		
		strTip += this.GetEquipGemTooltip();
		return strTip;
	}
	/// <summary>
	/// First pass builds one icon per opened hole: a placeholder image for an empty hole, or the
	/// gem's icon with an "s" suffix. For each filled hole it also writes the gem's attribute type
	/// and base value into m_iHoletype and m_iHolevalue, so calling this updates the item's state.
	/// Second pass turns those cached values into text lines. Result is the icon row, a newline,
	/// then the lines; null when no hole is open.
	/// </summary>
	public virtual string GetEquipGemTooltip()
	{
		int iType = 0;
		string strTemp;
		string strTip = null;
		string strIcon=null;
		if (m_iHaveHoleNum>0)
		{
			for(int iHole=0;iHole<m_iHaveHoleNum;iHole++)
			{
				if(m_iHoleGem[iHole]==0)strIcon += "<image:Interface/Texture/Add088>";
				else
				{
					int iconnum=main.g_StringTable.GetInt(m_iHoleGem[iHole].ToString(),"icon_num");
					strIcon += "<image:Interface/Texture/"+iconnum+"s>";
					m_iHoletype[iHole]=main.g_StringTable.GetInt(m_iHoleGem[iHole].ToString(),"main_attr_type");
					m_iHolevalue[iHole]=main.g_StringTable.GetInt(m_iHoleGem[iHole].ToString(),"main_attr_base");
				}
			}
			
			for(int i=0;i<m_iHaveHoleNum;i++)
			{
				if(m_iHoleGem[i] > 0)
				{
					strTemp = "equipAttr_0"+m_iHoletype[i];	
					strTemp = main.g_StringTable.GetMessage(strTemp);
					strTemp = string.Format(strTemp,m_iHolevalue[i]);
					strTip += strTemp + "\n";
				}
			}
			strTip=strIcon+"\n"+strTip;
		}
		return strTip;
	}

	/// <summary>
	/// iColor 1 selects one colour tag and any other value another. When the table's level
	/// requirement is not positive, the whole result, tag included, is the empty string.
	/// </summary>
	public virtual string GetLevelToolTip (int iColor)
	{
		string strTemp = null;
		string strTip = null;
		int iLevel;

		if (iColor == 1)
			strTip = "<color:90701005>";
		else
			strTip = "<color:90701001>";

		iLevel = GetItemLevelCond ();

		if (iLevel > 0) {
			strTemp = "equipAttr_0006";
			strTemp = main.g_StringTable.GetMessage(strTemp);		
			strTemp = string.Format(strTemp,iLevel);
			strTip += strTemp;
		} else
			strTip = string.Empty;
		
		return strTip;
	}

	/// <summary>
	/// Builds a chat link token "[item:id,level,crit,rebound,counter,holes,...]". The three gem IDs
	/// are appended with no separator between them, e.g. gems 0,0,0 end the token with "000".
	/// </summary>
	public virtual string GetLinkWord ()
	{
		string strLink=null;
		strLink = "[item:" + m_iItemID + "," + m_iLevel + "," + m_iCrit + "," +  m_iReboundHurt + "," + m_iAntiHurt + "," + m_iHaveHoleNum + "," + m_iHoleGem[0]+m_iHoleGem[1]+m_iHoleGem[2] +"]";
		return strLink;
	}
	//检查孔是否空
	public virtual bool IsEmptyHole ()
	{
		// Looks only at the last opened hole: true when at least one hole is open and that hole
		// has no gem (value not positive). Example: two holes with gems {5,0,0} checks index 1 and
		// returns true; no holes returns false.
		bool bool_result = false;
		
		if (m_iHaveHoleNum <= 0)
		{
			bool_result = false;
		}
		else
		{
			if (m_iHoleGem[m_iHaveHoleNum - 1] > 0)
			{
				bool_result = false;
			}
			else
			{
				bool_result = true;
			}
		}
		
		return bool_result;
	}
	
}


/// <summary>
/// A formation: its ID, the technology it belongs to, a display name and info, and nine position
/// slots holding hero IDs.
/// </summary>
[System.Serializable]
public class cFormation
{
	[System.NonSerialized]
	public static int iFormationID_Start = 12601001;
	[System.NonSerialized]
	public static int iTechID_Start = 10801001;
	
	public int m_iID;
	public int m_iTechID;
	public int[] m_iCondition = new int[9];
	public string m_szName;
	public string m_szInfo;
	public cFormation()
	{
		m_szName = string.Empty;
		m_szInfo = string.Empty;
	}
		
	
	/// <summary>
	/// Linear scan of the nine slots; returns the first slot index holding iHeroID, or -1 when no
	/// slot holds it. CalcTotalTroop uses -1 to mean the hero is not deployed.
	/// </summary>
	public virtual int IsHeroIn(int iHeroID)
	{
		int iPos = 0;
		
		for (iPos = 0; iPos < 9; iPos++)
		{
			if (m_iCondition[iPos] == iHeroID)
			{
				return iPos;
			}
		}
		return - 1;
	}
	
} // END public class cFormation


/// <summary>
/// A hero's saved progress (level, rebirths, experience, timers) plus stats that UpdateAbility
/// fills in from the string table.
/// </summary>
[System.Serializable]
public class cHero :IComparable
{
	public bool m_bInit;
	public int m_iID;
    public int m_iLevel;
    public int m_iReBirth;           //轉生
    public int m_iExp;
    public int m_iArmy; 
    public string m_szName;
	///<summary>
	/// 統率
	///</summary>
    public int m_iLeaderShip;
	///<summary>
	/// 武力
	///</summary>
    public int m_iTactics;
	///<summary>
	/// 智力
	///</summary>
    public int m_iMagic;
	///<summary>
	///兵种
	///</summary>
    public int[] m_iArmyType = new int[2];
    public int[] m_iArmyTypeTemp= new int[2];
    public int iDefaultArmy;
    public int m_iClass;
    public int m_iSkill;
	///<summary>
	/// 统率
	///</summary>
    public int m_iDefaultLeaderShip;
	///<summary>
	/// 武力
	///</summary>
    public int m_iDefaultTactics;
	///<summary>
	/// 知力
	///</summary>
    public int m_iDefaultMagic;
    public int m_iGrowUpLeaderShip;
    public int m_iGrowUpTactics;
    public int m_iGrowUpMagic;
    public int m_iGrowUpArmy;
    public int m_iStunt;
    public int m_iStuntExp;
    public int m_iStuntLevel;
    public int m_iExpeditionType;
    public int m_iExpeditionRecordType; 
    /// <summary>
    /// Expedition and training end times are absolute Time.realtimeSinceStartup values; the
    /// matching remaining times are recomputed from them, not decremented.
    /// </summary>
    public float m_iExpeditionEndTime;
    public float m_iExpeditionRemainTime; 
    public bool m_iStuntLock;   
    public int m_iType;   
    public int m_iPrice;   
    public eHeroTrainTime m_iTrainTimeType = eHeroTrainTime.eNone; 
    public eHeroTrainType m_iTrainModeType = eHeroTrainType.eNone;
    public float m_fTrainEndTime;
    public float m_fTrainRemainTime;
    public string m_szBtnIcon;
    
    //試煉
    public int m_iOrdealStage;
	public int m_iOrdealPrice;
	public int m_iOrdealBuyState;
	
	
	public virtual int GetID()
	{
		return m_iID;
	}
	
	/// <summary>
	/// Sorts higher levels first, and within a level higher IDs first. Example: level 3 ID 5
	/// against level 2 ID 7 gives 20000007-30000005, negative, so the level 3 hero comes first.
	/// next must be a non-null cHero.
	/// </summary>
	public virtual int CompareTo(object next)
	{
		cHero v_hero=next as cHero;
		long lLv=m_iLevel*10000000+m_iID;
		long rLv=v_hero.m_iLevel*10000000+v_hero.m_iID;
		return (int)(rLv-lLv);
	}
				
	/// <summary>
	/// Reloads all table-driven stats for m_iID. Current leadership, force and intellect are
	/// default plus growth times rebirth count; e.g. default 50, growth 4, two rebirths gives 58.
	/// Troop growth is read from the class row, not the hero row, so m_iClass must be set first, as
	/// it is here.
	/// </summary>
	public virtual void  UpdateAbility()
	{
		m_bInit = true;
        m_szName = main.g_StringTable.GetString(m_iID.ToString(), "hero_name");
        m_iClass = main.g_StringTable.GetInt(m_iID.ToString(), "hero_class");
		m_iType =main.g_StringTable.GetInt(m_iID.ToString(),"hero_type");
        m_iDefaultLeaderShip = main.g_StringTable.GetInt(m_iID.ToString(), "hero_attr_lead");
        m_iDefaultTactics    = main.g_StringTable.GetInt(m_iID.ToString(), "hero_attr_str");
        m_iDefaultMagic      = main.g_StringTable.GetInt(m_iID.ToString(), "hero_attr_int");
        m_iGrowUpLeaderShip  = main.g_StringTable.GetInt(m_iID.ToString(), "rebirth_add_lead");
        m_iGrowUpTactics     = main.g_StringTable.GetInt(m_iID.ToString(), "rebirth_add_str");
        m_iGrowUpMagic       = main.g_StringTable.GetInt(m_iID.ToString(), "rebirth_add_int");

        m_iSkill  = main.g_StringTable.GetInt(m_iID.ToString(), "hero_skill");

        m_iLeaderShip = m_iDefaultLeaderShip + m_iGrowUpLeaderShip * m_iReBirth;
        m_iTactics = m_iDefaultTactics + m_iGrowUpTactics * m_iReBirth;
        m_iMagic = m_iDefaultMagic + m_iGrowUpMagic * m_iReBirth;

        m_iGrowUpArmy = main.g_StringTable.GetInt(m_iClass.ToString(), "class_hp_add");
    	m_iPrice = main.g_StringTable.GetInt (m_iID.ToString(), "recriut_price");
		m_szBtnIcon=main.g_StringTable.GetString(m_iID.ToString(), "hero_btn");
		// Turns each stored end time into a remaining time. An end time already in the past is
		// replaced by -1 for both fields, which stops Update's countdown because it only runs
		// while both are positive.
		if (m_fTrainEndTime > Time.realtimeSinceStartup)
			m_fTrainRemainTime = m_fTrainEndTime - Time.realtimeSinceStartup;
		else
		{
    		m_fTrainEndTime = -1;
    		m_fTrainRemainTime = -1;
    	}
		if(m_iExpeditionEndTime >Time.realtimeSinceStartup)
			m_iExpeditionRemainTime=m_iExpeditionEndTime - Time.realtimeSinceStartup;
		else
		{
    		m_iExpeditionEndTime=-1;
    		m_iExpeditionRemainTime=-1;
		}
	}

	/// <summary>
	/// Recomputes each remaining time from its end time rather than subtracting fdeltaTime. On
	/// expiry both fields become 0, which again stops the countdown. Training also needs both train
	/// enums set to something other than eNone.
	/// </summary>
	public virtual void  Update(float fdeltaTime)
	{
		#region 訓練
        if (m_fTrainEndTime > 0 && 
            m_fTrainRemainTime > 0 && 
            m_iTrainTimeType > eHeroTrainTime.eNone && 
            m_iTrainModeType > eHeroTrainType.eNone)
        {
            m_fTrainRemainTime = m_fTrainEndTime - Time.realtimeSinceStartup;
            
            if (m_fTrainRemainTime <= 0)
            {
                m_fTrainEndTime = 0;
                m_fTrainRemainTime = 0;
            }
        }
        #endregion
        
		#region 遠征
		if(m_iExpeditionRemainTime>0&&m_iExpeditionEndTime>0)
		{
			m_iExpeditionRemainTime=m_iExpeditionEndTime-Time.realtimeSinceStartup;
            
            if (m_iExpeditionRemainTime <= 0)
            {
                m_iExpeditionRemainTime=0;
                m_iExpeditionEndTime = 0;
            }
     	}	
		#endregion

	} // END public virtual void  Update(float fdeltaTime)
	
	/// <summary>
	/// Base troop count: 200 plus the class growth, added once regardless of level.
	/// </summary>
	public virtual int CalcOriginalTroop()
	{
		return 200 + m_iGrowUpArmy;
	}
	
	/// <summary>
	/// With chkInFmt true, a hero absent from the current formation counts 0 troops; with false it
	/// is counted anyway. Otherwise: 200 plus level times class growth, plus 20 per level of
	/// technology 10802007 (negative levels count as 0), plus GetTroops of equipment slots 1 to 7,
	/// plus medal bonuses. Example: level 10, growth 15, technology level 3 and no equipment or
	/// medals gives 200+150+60 = 410.
	/// </summary>
	public virtual int CalcTotalTroop(bool chkInFmt)
	{
		bool bCheckFormation = true;
		int nTotalArmy = 0;
		int nEquipTroops=0;
		cEquipItem[] objEquipList = null;
		if (chkInFmt == bCheckFormation && main.g_PlayerProp.m_Formation[main.g_PlayerProp.m_iCurrentFormation].IsHeroIn(m_iID) == - 1)
			return 0;
		
		nTotalArmy = 200 + m_iLevel * m_iGrowUpArmy;
		cTechnology Tech = main.g_PlayerProp.GetTech (10802007);
		if (Tech != null) 
		{
			int lv = Tech.m_TechnologyLV;
			if (lv < 0)lv = 0;
			nTotalArmy += lv * 20;		
		}
		// Slot 0 of the hero's equipment array is skipped. The array needs at least eight entries,
		// and empty slots are null.
		if (main.g_PlayerProp.m_HeroEquipList.TryGetValue(m_iID, out objEquipList))
		{
			
			for (int i = 1;i < 8;i++)
			{
				if (objEquipList[i] != null)
					nEquipTroops += objEquipList[i].GetTroops();
			}
		}
		nTotalArmy+=nEquipTroops;
		// Checks the five worn-medal slots; a medal whose apply_type is the string "534" adds its
		// apply_value, and only positive values are added.
		for(int i=0;i<5;i++)//勳勞增加
		{
			var medalTroop=main.g_StringTable.GetString(main.g_PlayerProp.NUM_WearMedal[i].ToString(),"apply_type");
			if(medalTroop=="534")//增加兵力
			{
				int troopEx=main.g_StringTable.GetInt(main.g_PlayerProp.NUM_WearMedal[i].ToString(),"apply_value");
				if(troopEx>0)nTotalArmy+=troopEx;
			}
		}
		return nTotalArmy;
	}
} // END public class cHero


/// <summary>
/// One reward step of an activity: its step number, whether it has been reached, up to five reward
/// type and amount pairs, and a claim count.
/// </summary>
[System.Serializable]
public class cActRewrd
{
	public int m_Step;
	public bool m_IsArrive;
	public int[] m_ActRewardType;
	public int[] m_RewardAmount;
	public int m_GetNum;
	public cActRewrd()
	{
		m_ActRewardType = new int[5];
		m_RewardAmount = new int[5];
	}
}

/// <summary>
/// One timed activity: start, end and remaining times, up to ten conditions with their descriptions
/// and progress, and a list of rewards.
/// </summary>
[System.Serializable]
public class cAtcData
{
	public int m_StartTime;
	public int m_EndTime;
	public int m_RemainTime;
	public int m_ClientStartTime;
	public int[] m_ActSumValue1;
	public int[] m_ActStep;
	public int m_ActCondNum;
	public int[] m_ActCondition1;
	public int[] m_ActCondition2;
	public string[] m_ActConditionDesc;
	
	public UnityScript.Lang.Array m_ActReward;
	public bool[] m_ShowReard;
	/// <summary>
	/// Every per-condition array is sized for ten conditions. Both condition arrays and the
	/// condition count start at -1 instead of the default 0; the reward list starts empty.
	/// </summary>
	public cAtcData()
	{
		m_ActSumValue1 = new int[10];
		m_ActStep = new int[10];
		m_ActCondition1 = new int[10];
		m_ActCondition2 = new int[10];
		m_ActConditionDesc = new string[10];
		m_ActReward = new UnityScript.Lang.Array();
		m_ShowReard = new bool[10];
		m_ActCondNum = - 1;
		
		for (int i = 0; i < 10; i++)
		{
			m_ActCondition1[i] = - 1;
			m_ActCondition2[i] = - 1;
		}
	}
}
