/*
 * Builds the client's table of incoming packet handlers: the constructor fills m_NetStructList
 * with login-phase handlers first and in-game handlers second, each created with an ID equal to a
 * base value plus a fixed offset. Login handlers use mud_CLoginFuncIdxBase with offsets 0 to 12
 * and no gaps, in-game handlers use mud_ClientFuncIdxBase with offsets from 1 to 108 and some
 * gaps. The outgoing MT_L packet classes are not registered here. Both filling methods are
 * virtual, so a subclass can replace or extend either set.
 */
using System;
using UnityEngine;

[Serializable]
public class MudClientManager : MudClient
{
	/// <summary>
	/// Runs after the base MudClient constructor, so m_NetStructList and both ID bases must be
	/// ready by then; the login set is always added before the in-game set.
	/// </summary>
	public MudClientManager() : base()
	{
		// These are virtual calls from a constructor, so an override runs before the body of any
		// subclass constructor and must not depend on fields that body assigns.
		LoginFunc();
		InGameFunc();
	}
	
	//机器人也要用这些， 提出来
	public virtual void LoginFunc()
	{
		// Offset 0 takes the connect result that MT_CConnect turns into an error dialog, and
		// offset 1 the version packet that MT_CVersion answers with four version digits.
		m_NetStructList.Add(new MT_CConnect( mud_CLoginFuncIdxBase +  0 ) );
		m_NetStructList.Add(new MT_CVersion( mud_CLoginFuncIdxBase +  1 ) );
		m_NetStructList.Add(new MT_CLogin( mud_CLoginFuncIdxBase +  2 ) );
		m_NetStructList.Add(new MT_CMTSQ( mud_CLoginFuncIdxBase +  3 ) );//server question
		
		// Offsets 4 to 7 take the world list, the two ticket packets and the character list;
		// MT_CList answers the character list by sending device model and OS.
		m_NetStructList.Add(new MT_CWorldList( mud_CLoginFuncIdxBase +  4 ) );
		m_NetStructList.Add(new MT_CTicket( mud_CLoginFuncIdxBase +  5 ) );//S端对c说ticket的IP端口
		m_NetStructList.Add(new MT_CTicket2( mud_CLoginFuncIdxBase +  6 ) );
		m_NetStructList.Add(new MT_CList( mud_CLoginFuncIdxBase +  7 ) );
		
		// Offset 8 takes role results, whose action code chooses name check, name creation or
		// character deletion; of offsets 9 to 11 only 9 does work, clearing the ticket event.
		m_NetStructList.Add(new MT_CRoleRet( mud_CLoginFuncIdxBase +  8 ) );
		m_NetStructList.Add(new MT_CLoading( mud_CLoginFuncIdxBase + 9 ) );
		m_NetStructList.Add(new MT_CLastLogin( mud_CLoginFuncIdxBase + 10) );
		m_NetStructList.Add(new MT_CTryLog( mud_CLoginFuncIdxBase + 11) );
		
		// Offset 12 is the highest login offset, so the next free login offset is 13.
		m_NetStructList.Add(new MT_CRealAcc( mud_CLoginFuncIdxBase + 12) );
	}
	
	/// <summary>
	/// Registers in-game handlers by offset from mud_ClientFuncIdxBase; offset 0 is not used and
	/// the list runs to 108, so 109 is the first offset past the end.
	/// </summary>
	public virtual void InGameFunc()
	{
		m_NetStructList.Add(new CT_DefaultMsg( mud_ClientFuncIdxBase + 1) );
		m_NetStructList.Add(new CT_TranslateMsg( mud_ClientFuncIdxBase + 2) );
		m_NetStructList.Add(new CT_NewMap( mud_ClientFuncIdxBase + 3) );
		m_NetStructList.Add(new CT_CoolDown( mud_ClientFuncIdxBase + 4) );
		m_NetStructList.Add(new CT_BuildingShow( mud_ClientFuncIdxBase + 5) );
		m_NetStructList.Add(new CT_CharScore( mud_ClientFuncIdxBase + 6) );
		m_NetStructList.Add(new CT_CastleShow( mud_ClientFuncIdxBase + 7) );
		// Offset 8 is skipped: no handler is created for it.
		m_NetStructList.Add(new CT_CombatInit( mud_ClientFuncIdxBase + 9) );
		m_NetStructList.Add(new CT_CombatData( mud_ClientFuncIdxBase + 10) );
		// Offset 11 is skipped between CT_CombatData and CT_Signal.
		m_NetStructList.Add(new CT_Signal( mud_ClientFuncIdxBase + 12) );
		m_NetStructList.Add(new CT_RaidMobUI( mud_ClientFuncIdxBase + 13) );
		m_NetStructList.Add(new CT_MsgUI( mud_ClientFuncIdxBase + 14) );
		m_NetStructList.Add(new CT_PropLong( mud_ClientFuncIdxBase + 15) );
		m_NetStructList.Add(new CT_PropShort( mud_ClientFuncIdxBase + 16) );
		m_NetStructList.Add(new CT_RaidReport( mud_ClientFuncIdxBase + 17) );
		m_NetStructList.Add(new CT_ItemProp( mud_ClientFuncIdxBase + 18) );
		m_NetStructList.Add(new CT_Channel( mud_ClientFuncIdxBase + 19) );
		m_NetStructList.Add(new CT_VIMMsg( mud_ClientFuncIdxBase + 20) );
		m_NetStructList.Add(new CT_LevyUI( mud_ClientFuncIdxBase + 21) );
		m_NetStructList.Add(new CT_DealUI( mud_ClientFuncIdxBase + 22) );
		m_NetStructList.Add(new CT_TechInit( mud_ClientFuncIdxBase + 23) );
		m_NetStructList.Add(new CT_TechProp( mud_ClientFuncIdxBase + 24) );
		m_NetStructList.Add(new CT_InvAdd( mud_ClientFuncIdxBase + 25) );
		m_NetStructList.Add(new CT_InvDel( mud_ClientFuncIdxBase + 26) );
		m_NetStructList.Add(new CT_InvChange( mud_ClientFuncIdxBase + 27) );
		m_NetStructList.Add(new CT_QuestShow( mud_ClientFuncIdxBase + 28) );
		// Offsets 29 and 30 are skipped; the sequence resumes at 31.
		m_NetStructList.Add(new CT_FormInit( mud_ClientFuncIdxBase + 31) );
		m_NetStructList.Add(new CT_FormProp( mud_ClientFuncIdxBase + 32) );
		m_NetStructList.Add(new CT_HeroData( mud_ClientFuncIdxBase + 33) );
		m_NetStructList.Add(new CT_HeroDel( mud_ClientFuncIdxBase + 34) );
		m_NetStructList.Add(new CT_HeroList( mud_ClientFuncIdxBase + 35) );
		m_NetStructList.Add(new CT_HeroListChange( mud_ClientFuncIdxBase + 36) );
		m_NetStructList.Add(new CT_HeroListData( mud_ClientFuncIdxBase + 37) );
		m_NetStructList.Add(new CT_HeroSetMain( mud_ClientFuncIdxBase + 38) );
		m_NetStructList.Add(new CT_WorldCastleInfo( mud_ClientFuncIdxBase + 39) );
		// Offset 40 is CT_WorldResourceInfo, which reads five bytes and forwards itself to the
		// world-info form when that form is open.
		m_NetStructList.Add(new CT_WorldResourceInfo( mud_ClientFuncIdxBase + 40) );
		m_NetStructList.Add(new CT_AreaResourceInfo( mud_ClientFuncIdxBase + 41) );
		m_NetStructList.Add(new CT_RegionAreaInfo( mud_ClientFuncIdxBase + 42) );
		m_NetStructList.Add(new CT_AleSortList( mud_ClientFuncIdxBase + 43) );
		m_NetStructList.Add(new CT_AleAppointInfo( mud_ClientFuncIdxBase + 44) );
		m_NetStructList.Add(new CT_Shop( mud_ClientFuncIdxBase + 45) );
		m_NetStructList.Add(new CT_Officer( mud_ClientFuncIdxBase + 46) );
		m_NetStructList.Add(new CT_AlchemyTradeUI( mud_ClientFuncIdxBase + 47) );
		m_NetStructList.Add(new CT_AleBelongInfo( mud_ClientFuncIdxBase + 48) );
		m_NetStructList.Add(new CT_AleBelongProp( mud_ClientFuncIdxBase + 49) );
		m_NetStructList.Add(new CT_AleMemList( mud_ClientFuncIdxBase + 50) );
		// Offset 51 is skipped between CT_AleMemList and CT_AleMemInfo.
		m_NetStructList.Add(new CT_AleMemInfo( mud_ClientFuncIdxBase + 52) );
		m_NetStructList.Add(new CT_AleTechInfo( mud_ClientFuncIdxBase + 53) );
		m_NetStructList.Add(new CT_AleTechProp( mud_ClientFuncIdxBase + 54) );
		m_NetStructList.Add(new CT_AleJoinList( mud_ClientFuncIdxBase + 55) );
		m_NetStructList.Add(new CT_AleJoinInfo( mud_ClientFuncIdxBase + 56) );
		m_NetStructList.Add(new CT_AleJoinProp( mud_ClientFuncIdxBase + 57) );
		m_NetStructList.Add(new CT_PropString( mud_ClientFuncIdxBase + 58) );
		m_NetStructList.Add(new CT_Achieve( mud_ClientFuncIdxBase + 59) );
		m_NetStructList.Add(new CT_AlchemyInit( mud_ClientFuncIdxBase + 60) );
		m_NetStructList.Add(new CT_AlchemyProp( mud_ClientFuncIdxBase + 61) );
		m_NetStructList.Add(new CT_EquipLvupUI( mud_ClientFuncIdxBase + 62) );
		m_NetStructList.Add(new CT_MailBox( mud_ClientFuncIdxBase + 63) );
		// Offset 64 is skipped between CT_MailBox and CT_Explore.
		m_NetStructList.Add(new CT_Explore( mud_ClientFuncIdxBase + 65) );
		m_NetStructList.Add(new CT_Banquet( mud_ClientFuncIdxBase + 66) );
		m_NetStructList.Add(new CT_Ticket( mud_ClientFuncIdxBase + 67) );	//小票
		m_NetStructList.Add(new CT_CombatReport( mud_ClientFuncIdxBase + 68) );	//战斗战报
		m_NetStructList.Add(new CT_CSpecialReward( mud_ClientFuncIdxBase + 69) );	//战斗额外奖励
		m_NetStructList.Add(new CT_HeroHandbook( mud_ClientFuncIdxBase + 70) );	//武将图鉴
		m_NetStructList.Add(new CT_CMedal( mud_ClientFuncIdxBase + 71) );	//徽章
		m_NetStructList.Add(new CT_CMedalChange( mud_ClientFuncIdxBase + 72) );	//徽章变化
		m_NetStructList.Add(new CT_CombatRaid( mud_ClientFuncIdxBase + 73) );	//战斗横扫
		m_NetStructList.Add(new CT_PartyUI( mud_ClientFuncIdxBase + 74) );	//队伍
		// Offset 76 is added before 75, so the list order here does not match ID order; any code
		// that walks m_NetStructList sees them in this order.
		m_NetStructList.Add(new CT_RaidBossUI( mud_ClientFuncIdxBase + 76) ); 
		m_NetStructList.Add(new CT_CAnimateReward( mud_ClientFuncIdxBase + 75) ); //后台获得组ID播放动画
		m_NetStructList.Add(new CT_CPlayerInfo( mud_ClientFuncIdxBase + 77) ); //玩家信息
		m_NetStructList.Add(new CT_RetainerUI( mud_ClientFuncIdxBase + 78) ); //后援武将界面
		m_NetStructList.Add(new CT_CBuyGemUI( mud_ClientFuncIdxBase + 79) ); //新宝石购买界面
		m_NetStructList.Add(new CT_PlayHeroPK(mud_ClientFuncIdxBase + 80)); //武将的PK冲突
		m_NetStructList.Add(new CT_WarUI(mud_ClientFuncIdxBase + 81)); //公会战UI
		m_NetStructList.Add(new CT_ChallengeUI(mud_ClientFuncIdxBase + 82)); //神技界面
		m_NetStructList.Add(new CT_Invite(mud_ClientFuncIdxBase + 83)); //邀请好友
		m_NetStructList.Add(new CT_CHuntReward(mud_ClientFuncIdxBase + 84)); //狩猎战奖励显示
		m_NetStructList.Add(new CT_Mold(mud_ClientFuncIdxBase + 85)); //保留武将UI
		m_NetStructList.Add(new CT_Ordeal(mud_ClientFuncIdxBase + 86)); //地狱界面
		m_NetStructList.Add(new CT_WarBattleUI(mud_ClientFuncIdxBase + 87)); //公会战比赛
		m_NetStructList.Add(new CT_WorldBoss(mud_ClientFuncIdxBase + 88)); //世界BOSS信息
		m_NetStructList.Add(new CT_CHeroSP(mud_ClientFuncIdxBase + 89)); //武将专属技
		m_NetStructList.Add(new CT_Pet(mud_ClientFuncIdxBase + 90)); //宠物信息
		m_NetStructList.Add(new CT_Holiday(mud_ClientFuncIdxBase + 91)); //Event Holiday
		m_NetStructList.Add(new CT_CGiftList(mud_ClientFuncIdxBase + 92)); //礼包界面
		m_NetStructList.Add(new CT_Arena( mud_ClientFuncIdxBase + 93) ); //竞技场
		// Offset 94 is CT_TelviraAddPoint, which starts a store or payment step from the serial
		// number it receives, depending on build flags.
		m_NetStructList.Add(new CT_TelviraAddPoint( mud_ClientFuncIdxBase + 94) ); //添加统计
		m_NetStructList.Add(new CT_CVirtualList( mud_ClientFuncIdxBase + 95) ); //协议列表
		m_NetStructList.Add(new CT_Collect( mud_ClientFuncIdxBase + 96) ); //文书殿
		m_NetStructList.Add(new CT_LoginReward( mud_ClientFuncIdxBase + 97) ); //登陆奖励
		m_NetStructList.Add(new CT_CActiveData( mud_ClientFuncIdxBase + 98) ); //活跃度数据
		m_NetStructList.Add(new CT_CActiveReward( mud_ClientFuncIdxBase + 99) ); //活跃度领取奖励，并更新数据
		m_NetStructList.Add(new CT_EnforceRate( mud_ClientFuncIdxBase + 100) ); //战力
		m_NetStructList.Add(new CT_Lottery( mud_ClientFuncIdxBase + 101) ); //扭蛋
		m_NetStructList.Add(new CT_RaidBestRecord( mud_ClientFuncIdxBase + 102) ); //最高扫荡记录
		m_NetStructList.Add(new CT_PersonShop( mud_ClientFuncIdxBase + 103) ); //个人商店
		m_NetStructList.Add(new CT_UserStatus( mud_ClientFuncIdxBase + 104) ); //玩家在线状态，主要用于GC，且Socket连接时也需要发送所有默认频道
		m_NetStructList.Add(new CT_CWCastleDev( mud_ClientFuncIdxBase + 105) ); //领主城改建界面
		m_NetStructList.Add(new CT_CCombatReward( mud_ClientFuncIdxBase + 106) ); //各种战后奖励界面
		m_NetStructList.Add(new CT_DrawCard( mud_ClientFuncIdxBase + 107) ); //刮刮卡数据
		// Offset 108 is the highest in-game offset registered here.
		m_NetStructList.Add(new CT_CombatBack( mud_ClientFuncIdxBase + 108) ); //战斗回放
	}
}
