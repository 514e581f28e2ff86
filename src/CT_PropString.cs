/*
 * Stores a string player property from the server. Only type 15 is handled, setting the alliance
 * ID; other types, and packets arriving before player properties exist, are ignored.
 */
using UnityEngine;

[System.Serializable]
public class CT_PropString : NetPacketClient
{
    public DATA_SHORT Type;

    public DATA_STRING Data;

    public CT_PropString(int id) : base(id)
    {
        Type = new DATA_SHORT(args);
        Data = new DATA_STRING(args);
    }

    public override void MsgUpdate()
    {
        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, main.g_PlayerProp))
        {
            return;
        }

        int type = Type.Value;
        switch (type)
        {
            case (int) e.IDX_ALLAINCE:
                main.g_PlayerProp.m_szAlliacneID = Data.Value;
                break;
        }
    }

    [System.Serializable]
    public enum e
    {
        IDX_ALLAINCE = 15,
    }
}
