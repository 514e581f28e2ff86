/*
 * Drives a tabbed exploration screen: the player picks one of eight places, starts a paid
 * exploration, watches a cooldown, and trades collected reward counts for items. OnNewComponent
 * binds widgets by ID and OnReady fills static captions and reward icons, so it needs those fields
 * in place first. OnShow sends "explore 1", and ServerSetExplore handles typed server data: type 1
 * unpacks packed reward counts and a place bit mask through SetRewardNum and SetExplorePlace, and
 * type 2 shows or auto-sells a returned item. The selected place index, the shared cdData cooldown
 * record and the auto-sell checkbox feed each outgoing "explore 2" command.
 */
using UnityEngine;

using System;
using System.Text;
using System.Xml.Serialization;


    /// <summary>
    /// A tab form whose widget arrays are indexed by each component's m_iTag, so tags must stay
    /// below the array lengths (2 for captions, 8 for the rest).
    /// </summary>
    [Serializable]
    public class cFormExplore: cFormCommonTab
    {
	    /// <summary>
	    /// Index 0 and 1 get their text in OnReady, so both captions must exist by then.
	    /// </summary>
	    public cGUILabel[] m_pLblCaption = new cGUILabel[2];
        public cGUIButton m_btnAppoint;
        public cGUIItemIcon[] m_RewardIcon = new cGUIItemIcon[8];
        public cGUILabel[] m_pLblItemNum = new cGUILabel[8];
        public cGUIPanel[] m_PlaceIcon = new cGUIPanel[8];
        public cGUIPanel[] m_SelectIcon = new cGUIPanel[8];
        public cGUILayout m_ezLayoutINFO;
        /// <summary>
        /// Per-reward collected counts, each 0–255 because SetRewardNum unpacks them from bytes.
        /// </summary>
        public int[] m_iRewardNum = new int[8];
        /// <summary>
        /// One entry per place, 0 or 1, from one bit of the server mask; 1 shows the "on" icon and
        /// allows the place to be clicked.
        /// </summary>
        public int[] m_iPlaceSwitch = new int[8];
        /// <summary>
        /// Selected place index 0–7, set by OnPlaceIconClick or SetSelect and sent in the "explore
        /// 2" command.
        /// </summary>
        public int m_iSelectNum;

        /// <summary>
        /// Low and high nibbles of the last place mask, written at the end of SetExplorePlace.
        /// </summary>
        public int m_iLastPlaceNum1;
        public int m_iLastPlaceNum2;

        public cGUILabel m_labelTime;
        public cGUILabel m_labelPrice;
        public cGUILabel m_labelPriceGem;

        /// <summary>
        /// Shared cooldown record filled by GetCD in OnUpdate and OnAppointClick; the later checks
        /// on its iFlag read whatever the most recent GetCD call wrote.
        /// </summary>
        public cPlayerProp.cCDown cdData = new cPlayerProp.cCDown();

        public cGUIPanel m_pcdTimeBase;

	    public cGUIButton m_BtncdTime;
        public cGUIButton m_BtnForce;
        public cGUIPanel m_PanelGems;
        public cGUICheckBox m_AutoSellCheckBox;
        public cGUILayout m_AutoSellLayout;

        /// <summary>
        /// 0 after OnShow, then 1 for places 0–3 or 2 for places 4–7 once an exploration is sent;
        /// SetExplorePlace uses it to choose which half to auto-select.
        /// </summary>
        public int m_SelectType;
        /// <summary>
        /// Reward index remembered by OnRewardIconClick for EnsureExchange.
        /// </summary>
        public int m_SelectExchange;

        /// <summary>
        /// Both limits are 8 and match the lengths of the reward and place arrays used in the
        /// loops.
        /// </summary>
        [Serializable]
        public enum ExploreConst : int
        {
            eRewardMax = 8,
            ePlaceMax = 8,
        };

        /// <summary>
        /// Routes each created widget by m_ID into its field and wires click handlers; the
        /// cdTimeBase panel and the btnTime button both open OnBtnCDClick. Selection markers, the
        /// force button and the gem panel start hidden until a place is selected.
        /// </summary>
        public override void  OnNewComponent(cGUIBase obj)
	    {
		    string CName = obj.m_ID;

                if (CName=="labelCaption")
                {
			            m_pLblCaption[obj.m_iTag] = obj as cGUILabel;
                }
                else  if (CName=="BtnFunc")
                {
                    m_btnAppoint = obj as cGUIButton;
                    m_btnAppoint.m_OnMouseClick = OnAppointClick;
                }
                else if (CName=="RewardIcon")
                {
                    m_RewardIcon[obj.m_iTag] = obj as cGUIItemIcon;
                    m_RewardIcon[obj.m_iTag].m_OnMouseClick = OnRewardIconClick;
                }
                else  if (CName=="PlaceIcon")
                {
                    m_PlaceIcon[obj.m_iTag] = obj as cGUIPanel;
                    m_PlaceIcon[obj.m_iTag].m_OnMouseClick = OnPlaceIconClick;
                }
                else  if (CName=="SelectIcon")
                {
                    m_SelectIcon[obj.m_iTag] = obj as cGUIPanel;
                    m_SelectIcon[obj.m_iTag].Hide();
                }
                else if (CName=="ezInfo")
                {
                    m_ezLayoutINFO = obj as cGUILayout;
                }
                else if (CName=="labelTime")
                {
                    m_labelTime = obj as cGUILabel;
                }
                else  if (CName=="cdTimeBase")
                {
                    m_pcdTimeBase = obj as cGUIPanel;
                    m_pcdTimeBase.m_OnMouseClick = OnBtnCDClick;
                }
                else  if (CName=="btnTime") 
                {
                    m_BtncdTime = obj as cGUIButton;
                    m_BtncdTime.m_OnMouseClick = OnBtnCDClick;
                }
                else  if (CName=="labelPrice")
                {
                    m_labelPrice = obj as cGUILabel;
                    m_labelPrice.SetShadowMode(cGUIText.eSHADOW_MODE.SM_None);
                }
                else if (CName=="itemNum")
                {
                    m_pLblItemNum[obj.m_iTag] = obj as cGUILabel;
                }
                else if (CName=="AutoSellCheckBox")
                {
                    m_AutoSellCheckBox = obj as cGUICheckBox;
                }
                else if (CName=="AutoSellLayout")
                {
                    m_AutoSellLayout = obj as cGUILayout;
                }
                else if (CName=="BtnForce")
                {
                    m_BtnForce = obj as cGUIButton; 
                    m_BtnForce.m_OnMouseClick = OnForceClick;
                    m_BtnForce.Hide();
                }
                else if (CName=="labelPriceGem")
                {
                    m_labelPriceGem = obj as cGUILabel;
                    m_labelPriceGem.SetShadowMode(cGUIText.eSHADOW_MODE.SM_None);
                }
                else if (CName=="PanelGems")
                {
                    m_PanelGems = obj as cGUIPanel;
                    m_PanelGems.Hide();
                }
	    }

        /// <summary>
        /// Runs after the widgets are bound, since every field used here is dereferenced without a
        /// null check. It also resets auto-sell to unchecked each time.
        /// </summary>
        public override void  OnReady()
	    {
		    m_pLblCaption[0].SetCaption(main.g_StringTable.GetMessage("UIExplore_0001"));
            m_pLblCaption[1].SetCaption(main.g_StringTable.GetMessage("UIExplore_0002"));
            m_btnAppoint.SetCaption(main.g_StringTable.GetMessage("UIExplore_0003"));
            m_BtnForce.SetCaption(main.g_StringTable.GetMessage("UIExplore_0007"));
            
            m_AutoSellCheckBox.m_bDown = false;
            m_AutoSellLayout.ClearAll();
            m_AutoSellLayout.ParseMsg( main.g_StringTable.GetMessage("UIExplore_0005"));
            
            // Reward i uses config row 13402001 + i, e.g. reward 3 reads row 13402004 for its
            // exchange item ID.
            for (int i = 0; i < (int)ExploreConst.eRewardMax; ++i)
            {
                int iConf_ID = 13402001 + i;

                int iExchange_Item_ID = main.g_StringTable.GetInt((iConf_ID).ToString(), "exchange_item_id");

                cEquipItem equipitem = new cEquipItem(iExchange_Item_ID);

                m_RewardIcon[i].SetEquipItem(equipitem);
            }
            m_labelTime.SetIgnoreMouse(true);
	    }

        public override void OnLanguage()
        {
            
        }

        /// <summary>
        /// Builds the tab bar and asks the server for the explore state. m_SelectType returns to 0,
        /// so the next place mask auto-selects within the first half.
        /// </summary>
        public override void OnShow(cFormCommon pFormCommon)
        {
            pFormCommon.AddTab(eFormCommonTab.eTabHeroEquip);
            pFormCommon.AddTab(eFormCommonTab.eTabBank);
            pFormCommon.AddTab(eFormCommonTab.eTabEnhance);

            // The explore tab is only added at player level 25 or above, yet it is still made
            // current.
            if (main.g_PlayerProp.iLevel >= 25)
                pFormCommon.AddTab(eFormCommonTab.eTabExplore);

            pFormCommon.AddTab(eFormCommonTab.eTabItemBank);
            pFormCommon.SetCurrentTab(eFormCommonTab.eTabExplore);

            string strInput = null;
            strInput = "explore 1";
            // Requests the state that ServerSetExplore case 1 reads.
            TcpSocket.MudServerMgr.SInput.SendData(strInput);
            m_SelectType = 0;
        }

        /// <summary>
        /// Polls cooldown 22 each frame; the type argument is not used and the base update always
        /// gets false.
        /// </summary>
        public override void OnUpdate(bool type)
	    {
            base.OnUpdate(false);

            int cdTime = 0;
            // When GetCD returns false, cdTime stays 0 and the timer widgets are hidden below.
            if (main.g_PlayerProp.GetCD(22, cdData))
            {
                cdTime = cdData.iTime;

                int iFlag = cdData.iFlag;

                if (iFlag == cPlayerProp.cCDown.FLAG_OK)
                    m_labelTime.SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
                else if (iFlag == cPlayerProp.cCDown.FLAG_EXPIRED)
                    m_labelTime.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
            }
            
            // Any remaining time shows the label and its clickable base with the formatted
            // remaining time.
            if (cdTime > 0)
            {
                m_labelTime.Show();

                m_pcdTimeBase.Show();
			    
                m_labelTime.SetCaption(cdData.GetCDTimeString());
            }
            else
            {
                m_labelTime.Hide();

                m_pcdTimeBase.Hide();
            }
	    }

        /// <summary>
        /// Clicks on places whose switch bit is 0 are ignored; otherwise it does the same work as
        /// SetSelect for the clicked tag.
        /// </summary>
        public virtual void OnPlaceIconClick(cGUIBase obj)
        {
            // Checked first, so an "off" place never changes the selection.
            if (m_iPlaceSwitch[obj.m_iTag] == 0)
                return;
            
            int iNum;
            for (iNum = 0; iNum < (int)ExploreConst.eRewardMax; ++iNum)
                m_SelectIcon[iNum].Hide();

            int iConf_ID = 13401001 + obj.m_iTag;

            string szMsg = main.g_StringTable.GetString((iConf_ID).ToString(), "place_msg");

			string szplaceName = "<color:90701002>" + (System.String)main.g_StringTable.GetString(iConf_ID.ToString(), "place_name");

            int explore_cost = main.g_StringTable.GetInt((iConf_ID).ToString(), "explore_cost");
            int explore_gem_cost = main.g_StringTable.GetInt((iConf_ID).ToString(), "explore_gem_cost");
            m_ezLayoutINFO.ClearAll();
            m_ezLayoutINFO.ParseMsg(szplaceName);
            m_ezLayoutINFO.ParseMsg(szMsg);

            m_SelectIcon[obj.m_iTag].Show();
            m_iSelectNum = obj.m_iTag;

            m_labelPrice.SetCaption(explore_cost.ToString());

            // Places 0 and 4 offer no gem-paid option; every other place shows the force button
            // and its gem price.
            if (m_iSelectNum == 0 || m_iSelectNum == 4)
            {
                m_BtnForce.Hide();
                m_PanelGems.Hide();
            }
            else
            {
                m_BtnForce.Show();
                m_PanelGems.Show();
                m_labelPriceGem.SetCaption(explore_gem_cost.ToString());
            }
        }

        /// <summary>
        /// Selects place obj by index without checking m_iPlaceSwitch, so SetExplorePlace can
        /// choose a place programmatically. obj must be 0–7.
        /// </summary>
        public virtual void SetSelect(int obj)
        {
            int iNum = 0;
            for (iNum = 0; iNum < (int)ExploreConst.eRewardMax; ++iNum)
                m_SelectIcon[iNum].Hide();

            int iConf_ID = 13401001 + obj;

            string szMsg = main.g_StringTable.GetString((iConf_ID).ToString(), "place_msg");

			string szplaceName = "<color:90701002>" + (System.String)main.g_StringTable.GetString(iConf_ID.ToString(), "place_name");

            int explore_cost = main.g_StringTable.GetInt((iConf_ID).ToString(), "explore_cost");
            int explore_gem_cost = main.g_StringTable.GetInt((iConf_ID).ToString(), "explore_gem_cost");
            m_ezLayoutINFO.ClearAll();
            m_ezLayoutINFO.ParseMsg(szplaceName);
            m_ezLayoutINFO.ParseMsg(szMsg);

            m_SelectIcon[obj].Show();
            m_iSelectNum = obj;

            m_labelPrice.SetCaption(explore_cost.ToString());

            if (m_iSelectNum == 0||m_iSelectNum == 4)
            {
                m_BtnForce.Hide();
                m_PanelGems.Hide();
            }
            else
            {
                m_BtnForce.Show();
                m_PanelGems.Show();
                m_labelPriceGem.SetCaption(explore_gem_cost.ToString());
            }
        }

        /// <summary>
        /// Both buttons are re-enabled first, undoing the disable done after a send in
        /// OnAppointClick or OnResultBuyAction.
        /// </summary>
        public virtual void ServerSetExplore(int type,MudDataMixedArray AryInfo)
        {
            m_btnAppoint.m_bEnabled = true;
            m_BtnForce.m_bEnabled = true;
            
            switch (type)
            {
                // Three ints: two packed reward-count words and the place bit mask.
                case 1:
                    {   
                        int iNum1 = AryInfo.GetItem_INT(0);
                        int iNum2 = AryInfo.GetItem_INT(1);
                        int iPlace = AryInfo.GetItem_INT(2);

                        SetRewardNum(iNum1, iNum2);
                        SetExplorePlace(iPlace);
                    }
                    break;
                // Carries an item GUID that is looked up in the player's backpack equipment list.
                case 2:
                    {
                        if(main.g_PlayerProp == null)
                            return;
				
				        string szGUID = AryInfo.GetItem_STRING(0);
				
				        cEquipItem Equip = null;
				        int iEquipNum = main.g_PlayerProp.m_BackEquipList.Count;
				
				        // The loop does not stop at a match, so every entry with that GUID is
				        // handled.
				        for(int i = 0; i < iEquipNum; ++i)
				        {
					        Equip = main.g_PlayerProp.m_BackEquipList[i] as cEquipItem;
					
					        if(Equip !=null)
					        {
						        if(Equip.m_strGUID == szGUID)
						        {
							        cFormEquipInfo pForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormEquipInfo)) as cFormEquipInfo;
							
							        // With auto-sell checked, items of quality 2 or lower are sold
							        // through the equip info form; others open its info view in
							        // mode 0.
							        if(m_AutoSellCheckBox.m_bDown && Equip.GetItemQuality() <= 2)
								        pForm.AutoSellEquip(Equip);
							        else					
								        pForm.ShowInfo(Equip,0);
						        }
					        }
				        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Each int carries four byte-sized counts, lowest byte first: iNum1 = 0x04030201 gives
        /// rewards 0–3 counts 1, 2, 3, 4, and iNum2 fills rewards 4–7 the same way.
        /// </summary>
        public virtual void SetRewardNum(int iNum1,int iNum2)
        {
            int iMask = 0x0000FF;
            int iTmp1 = iNum1;
            int iTmp2 = iNum2;

            // Rewards 0–3 come from iNum1 and rewards 4–7 from iNum2, shifting 8 bits after each.
            for (int i = 0; i < (int)cFormExplore.ExploreConst.eRewardMax; i++)
            {
                if (i < 4)
                {
                    m_iRewardNum[i] = iTmp1 & iMask;
                    iTmp1 = iTmp1 >> 8;
                }
                else
                {
                    m_iRewardNum[i] = iTmp2 & iMask;
                    iTmp2 = iTmp2 >> 8;
                }
            }

            for (int i = 0; i < (int)ExploreConst.eRewardMax; ++i)
            {
                int iConf_ID = 13402001 + i;
                int iRequire_Amount = main.g_StringTable.GetInt((iConf_ID).ToString(), "require_amount");

                string szItemNumCaption = null;
                // Concatenating onto the null string yields plain text such as "3/10" for count 3
                // and a required amount of 10.
                szItemNumCaption = szItemNumCaption + m_iRewardNum[i] + '/' + iRequire_Amount; 
                m_pLblItemNum[i].SetCaption(szItemNumCaption);
            }
        }

        /// <summary>
        /// Bit i of inum switches place i on, and each nibble then picks an auto-selection. Example
        /// inum = 0x25: places 0, 2 and 5 are on, d1 = 5 and d2 = 2.
        /// </summary>
        public virtual void SetExplorePlace(int inum)
        {
            int iMask = 0x000001; //1bit
            int iTmp1 = inum;
            int d1 = inum & 0x0000F;
            int d2 = (inum >> 4) & 0x0000F;
            // Bits above 7 are ignored because only eight places are read.
            for (int i = 0; i < (int)cFormExplore.ExploreConst.ePlaceMax; i++)
            {
                m_iPlaceSwitch[i] = iTmp1 & iMask;
                iTmp1 = iTmp1 >> 1;
            }

            for (int i = 0; i < (int)ExploreConst.ePlaceMax; ++i)
            {
                string szMaster = null;

                int iConf_ID = 13401001 + i;

                int iOffIcon = main.g_StringTable.GetInt((iConf_ID).ToString(), "place_off_icon");
                int iOnIcon = main.g_StringTable.GetInt((iConf_ID).ToString(), "place_on_icon");

                if (m_iPlaceSwitch[i] == 0)
                {
                    szMaster = "Assets/Resources/Interface/Texture/" + iOffIcon;
                    m_PlaceIcon[i].SetIcon(szMaster);
                }
                else
                {
                    szMaster = "Assets/Resources/Interface/Texture/" + iOnIcon;
                    m_PlaceIcon[i].SetIcon(szMaster);
                }
            }

            // Each branch selects the highest set bit of its nibble: d1 > 7 means bit 3 is set,
            // and so on. For 0x25, types 0 and 1 select place 2 (d1 = 5), and type 2 selects place
            // 5 (d2 = 2, second half offset by 4).
            switch (m_SelectType)
            {
                case 0:
                    {
                        if (d1>7)
                            SetSelect(3);
                        else
                            if (d1>3)
                                SetSelect(2);
                            else
                                if (d1 > 1)
                                    SetSelect(1);
                                else
                                    SetSelect(0);
                    }
                    break;
                case 1:
                    {
                         if (d1>7)
                            SetSelect(3);
                        else
                            if (d1>3)
                                SetSelect(2);
                            else
                                if (d1 > 1)
                                    SetSelect(1);
                                else
                                    SetSelect(0);
                    }
                    break;
                case 2:

                    {
                        if (d2 > 7)
                            SetSelect(7);
                        else
                            if (d2 > 3)
                                SetSelect(6);
                            else
                                if (d2 > 1)
                                    SetSelect(5);
                                else
                                    SetSelect(4);          
                           
                    }
                    break;
            }
            
            // Stored after the selection so they hold the mask just applied.
            m_iLastPlaceNum1 = inum & 0x0000F;
            m_iLastPlaceNum2 = (inum >> 4) & 0x0000F;

        }

        /// <summary>
        /// Starts a crystal-paid exploration of the selected place; m_SelectType is recorded first
        /// so the server's reply mask keeps the selection in the same half.
        /// </summary>
        public virtual void OnAppointClick(cGUIBase obj)
        {
            bool bOK = true;
            
            //先判定探險物種是前半段的還是後半段的
            if (m_iSelectNum < 4)
                m_SelectType = 1;
            else
                m_SelectType = 2;

            int iConf_ID = 13401001 + m_iSelectNum;
            int iExplore_Cost = main.g_StringTable.GetInt((iConf_ID).ToString(), "explore_cost");

            // Not enough crystal triggers AskLevy and nothing is sent.
            if (iExplore_Cost > main.g_PlayerProp.iResCrystal)
                main.g_PlayerProp.AskLevy();
            else
            {
                // The clean_cd command goes before the explore command only when cooldown 22 is
                // reported expired and spend flag 13 is set.
                if ((main.g_PlayerProp.GetCD(22, cdData))
                    && (cdData.iFlag == cPlayerProp.cCDown.FLAG_EXPIRED)
                    && (main.g_PlayerProp.m_bSpendFlag[13] == bOK))
                {
                    int iGroup;
                    string szCommand;

                    iGroup = (int)CT_CoolDown.e.CD_EXPLORE_CD_TYPE;
                    szCommand = "clean_cd " + iGroup;
                    TcpSocket.MudServerMgr.SInput.SendData(szCommand);
                }

                cLoadingControl.WaitServerMsg();

                string szInput = null;

                string szAutoSell = m_AutoSellCheckBox.m_bDown ? "1" : "0";

                // Format is place, auto-sell flag, then 0 for crystal payment; e.g. place 3 with
                // auto-sell checked sends "explore 2 3 1 0".
                szInput = "explore 2 " + m_iSelectNum + " " + szAutoSell + " 0";
                TcpSocket.MudServerMgr.SInput.SendData(szInput);
                
                // Buttons stay disabled until ServerSetExplore runs again.
                if(cdData.iFlag == cPlayerProp.cCDown.FLAG_OK)
                {
                    m_btnAppoint.m_bEnabled = false;
                    m_BtnForce.m_bEnabled = false;
                }
            }
        }

        /// <summary>
        /// Gem-paid variant: checks the explore_gem_cost against iResGold, then either confirms via
        /// cFormAskSpend or goes straight to OnResultBuyAction when spend flag 30 is set.
        /// </summary>
        public virtual void OnForceClick(cGUIBase obj)
        {
            bool bOK = true;

            int iConf_ID = 13401001 + m_iSelectNum;
            int iExplore_Cost = main.g_StringTable.GetInt((iConf_ID).ToString(), "explore_gem_cost");

            // A shortfall offers the purchase prompt and returns; if that form cannot be found,
            // execution falls through to the checks below.
            if(main.g_PlayerProp.iResGold < iExplore_Cost)
            {
				cFormMultiUse pForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
				if(pForm!=null)
				{
					pForm.SetContent(main.g_StringTable.GetMessage("UIExplore_0009"),main.g_StringTable.GetMessage("UIExplore_0010"));
					pForm.m_OnSelected =  OnResultBuyGem;
					pForm.Popup();
					return;
				}
            }
            
            // Flag 30 skips the confirmation dialog; SetSpendCheck(30) on the dialog below is
            // associated with that same flag.
            if (main.g_PlayerProp.m_bSpendFlag[30] == bOK)
            {
                OnResultBuyAction(0);
            }
            else
            {
                if (main.g_PlayerProp.iResGold >= iExplore_Cost)
                {
                    cFormAskSpend frmAskSpend = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
                    if (frmAskSpend != null)
                    {
                        frmAskSpend.SetSpendCheck(30);
                        
                        string szContent = main.g_StringTable.GetMessage("UIExplore_0008");
                        szContent = szContent.Replace("<GOLD>", iExplore_Cost.ToString());
                        frmAskSpend.SetContent(szContent);
                        frmAskSpend.m_OnSelected = OnResultBuyAction;
                        frmAskSpend.Popup();
                    }

                }
            }

        }
        
        /// <summary>
        /// The selected option is not read; any result calls CashFlowControl.
        /// </summary>
        public virtual void OnResultBuyGem( int iGem)
        {
            main.g_PlayerProp.CashFlowControl();
		}
        
        /// <summary>
        /// Same flow as OnAppointClick, but paid in gold and sent with a trailing 1. Only choice 0
        /// proceeds.
        /// </summary>
        public virtual void OnResultBuyAction(int iSel)
        {
            if (iSel != 0)
                return;

            bool bOK = true;

            //先判定探險物種是前半段的還是後半段的
            if (m_iSelectNum < 4)
                m_SelectType = 1;
            else
                m_SelectType = 2;

            int iConf_ID = 13401001 + m_iSelectNum;
            // The gem cost row is used here, while the comparison below is against iResGold.
            int iExplore_Cost = main.g_StringTable.GetInt((iConf_ID).ToString(), "explore_gem_cost");

            if (iExplore_Cost > main.g_PlayerProp.iResGold)
                main.g_PlayerProp.AskLevy();
            else
            {
                if ((main.g_PlayerProp.GetCD(22, cdData))
                    && (cdData.iFlag == cPlayerProp.cCDown.FLAG_EXPIRED)
                    && (main.g_PlayerProp.m_bSpendFlag[13] == bOK))
                {
                    int iGroup;
                    string szCommand;

                    iGroup = (int)CT_CoolDown.e.CD_EXPLORE_CD_TYPE;
                    szCommand = "clean_cd " + iGroup;
                    TcpSocket.MudServerMgr.SInput.SendData(szCommand);
                }

                cLoadingControl.WaitServerMsg();

                string szInput = null;

                string szAutoSell = m_AutoSellCheckBox.m_bDown ? "1" : "0";

                szInput = "explore 2 " + m_iSelectNum + " " + szAutoSell + " 1";
                TcpSocket.MudServerMgr.SInput.SendData(szInput);

                if(cdData.iFlag == cPlayerProp.cCDown.FLAG_OK)
                {
                    m_btnAppoint.m_bEnabled = false;
                    m_BtnForce.m_bEnabled = false;
                }
            }
        }

        /// <summary>
        /// Opens the exchange item's info in mode 1 when the collected count is below
        /// require_amount and mode 2 otherwise, remembering the reward index for EnsureExchange.
        /// </summary>
        public virtual void OnRewardIconClick(cGUIBase obj)
        {
            int iConf_ID = 13402001 + obj.m_iTag;
            int iRequire_Amount = main.g_StringTable.GetInt((iConf_ID).ToString(), "require_amount");
            int iExchange_Item_ID = main.g_StringTable.GetInt((iConf_ID).ToString(), "exchange_item_id");

            cFormEquipInfo frmInfo = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormEquipInfo)) as cFormEquipInfo;

            m_SelectExchange = obj.m_iTag;

            cEquipItem equipitem = new cEquipItem(iExchange_Item_ID);
            if (m_iRewardNum[obj.m_iTag] < iRequire_Amount)
                frmInfo.ShowInfo(equipitem, 1);
            else
                frmInfo.ShowInfo(equipitem, 2);
        }

        /// <summary>
        /// Sends "explore 3" with the index stored by the last OnRewardIconClick, e.g. "explore 3
        /// 5".
        /// </summary>
        public virtual void EnsureExchange()
        {
            string szInput = null;

            szInput = "explore 3 " + m_SelectExchange;
            TcpSocket.MudServerMgr.SInput.SendData(szInput);
        }


        /// <summary>
        /// Spend flag 13 set means clean directly; otherwise a confirmation dialog for cooldown 22
        /// calls OnCleanCD with the player's choice.
        /// </summary>
        public virtual void OnBtnCDClick(cGUIBase obj)
        {
            bool bOK = true;

            if (main.g_PlayerProp.m_bSpendFlag[13] == bOK)
            {
                OnCleanCD(0);
            }
            else
            {
                cFormAskSpend fromAskSpend = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
                if (fromAskSpend != null)
                {
                    fromAskSpend.SetSpendCheck(13);

                    fromAskSpend.ShowCleanCD(22, OnCleanCD);
                }

            }
        }

        /// <summary>
        /// Only choice 0 acts. It uses its own cCDown so the shared cdData is left unchanged.
        /// </summary>
        public virtual void OnCleanCD(int iSel)
        {
            if (iSel == 0)
            {
                cPlayerProp.cCDown cd = new cPlayerProp.cCDown();
                if (main.g_PlayerProp.GetCD(22, cd))
                {
                    float fCDTime = (float)cd.iTime;
                    // Price is iTime divided by 600, rounded up: iTime 1300 gives 2.17, so 3;
                    // iTime 600 gives 1.
                    int iCrystal = Mathf.CeilToInt(fCDTime / 600);
                    if (main.g_PlayerProp.iResGold < iCrystal)
                    {
                        cGUIForm pForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
                	    if(pForm!=null)
                	    {
                            (pForm as cFormMultiUse).m_OnSelected = StoreCallBack;
                            (pForm as cFormMultiUse).SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
                            (pForm as cFormMultiUse).Popup();
                	    }
                    }
                    else
                    {
                        int iGroup = (int)CT_CoolDown.e.CD_EXPLORE_CD_TYPE;
                        string szCommand = "clean_cd " + iGroup;
                        TcpSocket.MudServerMgr.SInput.SendData(szCommand);
                    }
                }
            }
        }

        /// <summary>
        /// Button 0 accepts the store prompt raised from OnCleanCD.
        /// </summary>
        public virtual void StoreCallBack(int btn)
        {
            if (btn == 0)
                main.g_PlayerProp.CashFlowControl();
        }
    }
