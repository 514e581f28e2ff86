/*
 * Passes a festival-event update to the holiday tab of the common form, picking the handler by
 * byType: 1 SetData, 2 Progress, 3 SetReward, 4 SetTime. Other types are only logged.
 */
using UnityEngine;

//節慶活動
[System.Serializable]
public class CT_Holiday : NetPacketClient
{
    public DATA_BYTE byType;  //1:List類活動 2:執行進度 3:執行進度2 4:設定時間 
	public DATA_MIXED_ARRAY mData;

    public CT_Holiday(int id) : base(id)
    {
        byType = new DATA_BYTE(args);
        mData = new DATA_MIXED_ARRAY(args);
    }

    public override void MsgUpdate()
    {
        Debug.Log("(CF091)CT_Holiday Type:" + byType.Value.ToString());
        cFormCommonTabHoliday pTab = null;
        cFormCommon pCommon = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormCommon)) as cFormCommon;
        pTab = pCommon.GetTab(eFormCommonTab.eTabHoliday) as cFormCommonTabHoliday;

        // With no holiday tab, the message is logged and dropped.
        if (null != pTab)
        {
            if (byType.Value == 1)
                pTab.SetData(mData.Value);

            else if (byType.Value == 2)
                pTab.Progress(mData.Value);

            else if (byType.Value == 3)
                pTab.SetReward(mData.Value);

            else if (byType.Value == 4)
                pTab.SetTime(mData.Value);
        }
    }
}
