/*
 * Turns a hero duel packet into a cPKFlowInfo record and hands it to the battle scene manager. The
 * two fighters' names, levels and stat arrays, the result byte and the list of rounds are copied
 * into plain serializable classes. This happens after the city terrain and 2D map are cleared and
 * unused assets are unloaded.
 */
using System.Diagnostics;

[System.Serializable]
public class cPlayerHeroInfo
{
    public string Name;
    public int Level;
    public int HeroID;
    public int Military;
    public int MaxHP;
}

[System.Serializable]
public class cAttackData
{
    public int iSkill;
    public int iDmg;

    public cAttackData()
    {
    }

    public cAttackData(int skill, int dmg)
    {
        this.iSkill = skill;
        this.iDmg = dmg;
    }
}

[System.Serializable]
public class cPKFlowInfo
{
    public cPlayerHeroInfo atkInfo;
    public cPlayerHeroInfo defInfo;
    public int iResult;
    public int iRoundCount;
    /// <summary>
    /// allRound has iRoundCount entries, one per round in the packet.
    /// </summary>
    public cAttackData[] allRound;

    public cPKFlowInfo()
    {
        // Both sides are created here, so MsgUpdate can fill their fields directly without null
        // checks.
        atkInfo = new cPlayerHeroInfo();
        defInfo = new cPlayerHeroInfo();
    }
}

[System.Serializable]
public class CT_PlayHeroPK : NetPacketClient
{
    public DATA_STRING atkName;

    public DATA_SHORT atkLevel;

    public DATA_MIXED_ARRAY atkInfo;

    public DATA_STRING defName;

    public DATA_SHORT defLevel;

    public DATA_MIXED_ARRAY defInfo;

    public DATA_BYTE Result;

    public DATA_MIXED_ARRAY roundInfo;

    public DATA_BYTE backUI;

    public CT_PlayHeroPK(int id) : base(id)
    {
        atkName = new DATA_STRING(args);
        atkLevel = new DATA_SHORT(args);
        atkInfo = new DATA_MIXED_ARRAY(args);
        defName = new DATA_STRING(args);
        defLevel = new DATA_SHORT(args);
        defInfo = new DATA_MIXED_ARRAY(args);
        Result = new DATA_BYTE(args);
        roundInfo = new DATA_MIXED_ARRAY(args);
        backUI = new DATA_BYTE(args);
    }

    public override void MsgUpdate()
    {
        UnityEngine.Debug.Log("CT_PlayHeroPK");
        main.g_CityManager.ClearTerrainSet();
        main.g_2DMapManager.DisableMapDisplay();
        UnityEngine.Resources.UnloadUnusedAssets();
        MudDataMixedArray data = null;
        MudDataMixedArray subdata = null;
        cPKFlowInfo info = new cPKFlowInfo();
        info.atkInfo.Name = atkName.Value;
        info.atkInfo.Level = atkLevel.Value;
        // Each side's array is read as hero ID, military value and max HP at indexes 0, 1 and 2.
        data = atkInfo.Value;
        info.atkInfo.HeroID = data.GetItem_INT(0);
        info.atkInfo.Military = data.GetItem_INT(1);
        info.atkInfo.MaxHP = data.GetItem_INT(2);
        info.defInfo.Name = defName.Value;
        info.defInfo.Level = defLevel.Value;
        data = defInfo.Value;
        info.defInfo.HeroID = data.GetItem_INT(0);
        info.defInfo.Military = data.GetItem_INT(1);
        info.defInfo.MaxHP = data.GetItem_INT(2);
        info.iResult = Result.Value;
        data = roundInfo.Value;
        // Each round is a nested array with the skill at index 0 and the damage at index 1; an
        // empty round list gives a zero-length array.
        info.iRoundCount = data.GetCount();
        info.allRound = new cAttackData[info.iRoundCount];
        for (var i = 0; i < info.iRoundCount; i++)
        {
            subdata = data.GetItem_MIXEDARRAY(i);
            info.allRound[i] = new cAttackData();
            info.allRound[i].iSkill = subdata.GetItem_INT(0);
            info.allRound[i].iDmg = subdata.GetItem_INT(1);
        }

        // The PK flag is raised before the battle scene receives the data, and backUI is stored
        // only afterwards.
        main.g_PlayerProp.m_bPking = true;
        main.g_BattleSceneManager.OnGetServerHeroInitData(info);
        if (main.g_PlayerProp != null)
            main.g_PlayerProp.m_ibackUI = backUI.Value;
    }
}
