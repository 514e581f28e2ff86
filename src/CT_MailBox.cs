using UnityEngine;

[System.Serializable]
public class CT_MailBox : NetPacketClient {
	public enum e
	{
		VIEW_LIST = 1,
		READ_MAIL,
		ADD_MAIL,
		CANCEL_MAIL,
		HASNEW_MAIL,
		SEND_MAIL				= 7,
	}
	public DATA_BYTE			iType;
	public DATA_MIXED_ARRAY		aData;
	public DATA_MIXED_MAPPING	Mapping;
	
	public CT_MailBox(int id) : base(id)
	{
		iType	= new DATA_BYTE(args);
		aData	= new DATA_MIXED_ARRAY(args);
		Mapping = new DATA_MIXED_MAPPING(args);
	}
	
	public override void MsgUpdate()
	{
		int iActionType = iType.Value;
		MudDataMixedArray aTableInfo = aData.Value;
		MudDataMixedArray aMailList;
		int iTablePageType;//1、2对应服务器邮件种类(sys,player,battle)（对照eMailType）
		int iMailCount;
		int iIndex;
		cMailNode node = new cMailNode();
		
		cFormCommon formCommon = main.g_DesktopGame.GetForm( typeof( cFormCommon ) ) as cFormCommon;
		cFormMainBottom formmainbottom = 
			main.g_DesktopGame.GetForm(typeof(cFormMainBottom)) as cFormMainBottom;
		cFormCommonTab currentTab = null;
		cFormCommonTabMailBox form = null;
		MudDataMixedMapping ReplaceMapping = Mapping.Value;
		string strFilter;
#if UNITY_EDITOR
		string errTrace = "";
#endif
		
		iTablePageType = aTableInfo.GetItem_INT(0) - 1;//服务器的邮件类型是1 2 3，需要转换成0 1 2
		aMailList = aTableInfo.GetItem_MIXEDARRAY(1);
		switch( iActionType )
		{
		case (int)e.VIEW_LIST:
#region 获取到邮件列表
			#region 完全刷新邮件列表
			iMailCount = aMailList.GetCount();
			for(iIndex = 0; iIndex < iMailCount; ++iIndex)
			{
				aTableInfo = aMailList.GetItem_MIXEDARRAY(iIndex);
				//获取邮件对象
				node.m_id = aTableInfo.GetItem_STRING(0);
				//是否已经阅读
				node.m_unread = aTableInfo.GetItem_INT(1);
				//邮件收到时间
				node.m_time = aTableInfo.GetItem_INT(2);
				//邮件sender名字进行翻译
				node.m_sender = main.g_StringTable.Translate(aTableInfo.GetItem_STRING(3));
				string sz = main.g_StringTable.Translate(aTableInfo.GetItem_STRING(4));
				for(int i = 0; i < main.g_MsgFilter.Count; ++i)
				{
					strFilter = main.g_MsgFilter[i] as string;
					sz = sz.Replace(strFilter, "***");
				}
				//邮件标题翻译
				node.m_title = sz;
				//内容在打开之前应该不需要，需要的话自己得翻译
				//添加到对应model中
				if(main.g_PlayerProp.GetNodeInList(iTablePageType, node.m_id) != null)
				{
#if UNITY_EDITOR
					errTrace = "Add " + node.m_id + " failed, because it r already in list";
#endif
					continue;
				}
				else
				{
					main.g_PlayerProp.AddMail2List(iTablePageType, node);
#if UNITY_EDITOR
					errTrace = "Add " + node.m_id + " success";
#endif
				}
			}
			
			main.g_PlayerProp.SortMailList(iTablePageType);
			if(main.g_PlayerProp.m_bMailOpen)
			{
				currentTab = formCommon.GetCurrentTab();
				form = currentTab as cFormCommonTabMailBox;
				form.RebuildInterface();
			}
			#endregion
#endregion
			break;
		case (int)e.READ_MAIL:
#region 获取到邮件内容
			if(main.g_PlayerProp.m_bMailOpen)
			{
				currentTab = formCommon.GetCurrentTab();
				form = currentTab as cFormCommonTabMailBox;
				string szOrigin = aMailList.GetItem_STRING(0);
				MudDataMixedMapping ReplaceData = ReplaceMapping;
								
				//兼容任务邮件，需要替换进去的变量
				main.g_StringTable.RemoveAllChangeInfo();
				for(int i = 0; i < ReplaceMapping.GetCount(); ++i)
				{
					byte cType = ReplaceData.GetItem_Type(i);
					string szKey = ReplaceMapping.GetKey_STRING(i);
					if(cType == DefineType.MIXED_TYPE_INT)
					{
						int iReplaceData = ReplaceData.GetItem_INT(i);
						main.g_StringTable.AddChangeInfo(szKey, iReplaceData.ToString());
					}
					else if(cType == DefineType.MIXED_TYPE_STRING)
					{
						string szReplaceData = ReplaceData.GetItem_STRING(i);
						main.g_StringTable.AddChangeInfo(szKey, szReplaceData);
					}
				}
				string szContent = main.g_StringTable.Translate(szOrigin);
				main.g_StringTable.RemoveAllChangeInfo();
				
				//添加过滤
				form.readLayout.ClearAll();
				for(int i = 0; i < main.g_MsgFilter.Count; ++i)
				{
					strFilter = main.g_MsgFilter[i] as string;
					szContent = szContent.Replace(strFilter, "***");
				}
				form.readLayout.ParseMsg(szContent);
				form.ChangePage(1);				
			}
#endregion
			break;
		case (int)e.ADD_MAIL:
#region 获取到单条新邮件
			iMailCount = aMailList.GetCount();
			for(iIndex = 0; iIndex < iMailCount; ++iIndex)
			{
				aTableInfo = aMailList.GetItem_MIXEDARRAY(iIndex);
				//获取邮件对象
				node.m_id = aTableInfo.GetItem_STRING(0);
				//是否已经阅读
				node.m_unread = 1;
				//邮件收到时间
				node.m_time = aTableInfo.GetItem_INT(1);
				//邮件sender名字进行翻译
				node.m_sender = main.g_StringTable.Translate(aTableInfo.GetItem_STRING(2));
				//邮件标题翻译
				node.m_title = main.g_StringTable.Translate(aTableInfo.GetItem_STRING(3));
				//添加到对应model中
				main.g_PlayerProp.AddMail2List(iTablePageType, node);
#if UNITY_EDITOR
				errTrace = "Add " + node.m_id + " success";
#endif
			}
			main.g_PlayerProp.SortMailList(iTablePageType);
			if(main.g_PlayerProp.m_bMailOpen)
			{
				currentTab = formCommon.GetCurrentTab();
				form = currentTab as cFormCommonTabMailBox;
				if(form.m_iNowPage == 0)
					form.RebuildInterface();
			}
			main.g_PlayerProp.m_iHasNewMail += iMailCount;
			
			if( iTablePageType == 0 )
				main.g_PlayerProp.SetNewSysMail(main.g_PlayerProp.m_iNewSysMail+1);
			else if(iTablePageType == 1 )
				main.g_PlayerProp.SetNewPlayerMail(main.g_PlayerProp.m_iNewPlayerMail+1);
			else if(iTablePageType == 2 )
				main.g_PlayerProp.SetNewBattleMail(main.g_PlayerProp.m_iNewSysMail+1);
			
			if(formmainbottom != null)
				formmainbottom.SetNum(main.g_PlayerProp.m_iHasNewMail, eMainBtnSet.eBtnFunc);
			
			#endregion
			break;
		case (int)e.CANCEL_MAIL:
#region 取消注销单条邮件
			iMailCount = aMailList.GetCount();
			for(iIndex = 0; iIndex < iMailCount; ++iIndex)
			{
				main.g_PlayerProp.DelMailNode(iTablePageType, aMailList.GetItem_STRING(iIndex) );
#if UNITY_EDITOR
				errTrace = "Del " + aMailList.GetItem_STRING(iIndex) + " success";
#endif
			}
			if(main.g_PlayerProp.m_bMailOpen)
			{
				currentTab = formCommon.GetCurrentTab();
				form = currentTab as cFormCommonTabMailBox;
				if(form.m_iNowPage == 0)
				{
					form.m_iSelectNode = -1;
					form.RebuildInterface();
				}
			}
			#endregion
			break;
		case (int)e.HASNEW_MAIL:
#region 有未读邮件
			iMailCount = aTableInfo.GetItem_INT(0);
			main.g_PlayerProp.m_iHasNewMail = iMailCount;
			iMailCount = aTableInfo.GetItem_INT(1);
			main.g_PlayerProp.SetNewSysMail(iMailCount);
			iMailCount = aTableInfo.GetItem_INT(2);
			main.g_PlayerProp.SetNewPlayerMail(iMailCount);
			iMailCount = aTableInfo.GetItem_INT(3);
			main.g_PlayerProp.SetNewBattleMail(iMailCount);
			if(formmainbottom != null)
				formmainbottom.SetNum(main.g_PlayerProp.m_iHasNewMail, eMainBtnSet.eBtnFunc);
			#endregion
			break;
		case (int)e.SEND_MAIL:
#region 邮件回包
			iMailCount = aTableInfo.GetItem_INT(0);
			if(main.g_PlayerProp.m_bMailOpen)
			{
				currentTab = formCommon.GetCurrentTab();
				form = currentTab as cFormCommonTabMailBox;
				form.ReturnPage();
				
				cFormSysVIM Form_MailVIM = (cFormSysVIM)main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
				if(Form_MailVIM != null)
					Form_MailVIM.Parse(main.g_StringTable.GetMessage("mailbox",13));
			}
			//战报回包
			else
			{
				cFormSelectMailCon SelectConForm = main.g_DesktopGame.GetForm(typeof(cFormSelectMailCon)) as cFormSelectMailCon;
				SelectConForm.Clean();
			}
			#endregion
			break;
		}
#if UNITY_EDITOR
		if(cConfigDefine.DebugMailBox)
			main.g_System.AdjustConvert2SimpleChinese(errTrace, eTraceTag.TRACE_MAIL_BOX);
#endif
	}
}
