/*
 * Keeps a list of packet structures and looks them up by fid. The constructor creates the list and
 * sets three index base values. SEND_FUNC is a static send callback shared by every instance.
 */
using UnityEngine;
using System;

using Obj = UnityEngine.Object;
using Type = System.Type;
using bpackage;

[System.Serializable]
public class MudServer
{
    protected UnityScript.Lang.Array m_NetStructList  ;
    protected int mud_MLoginFuncIdxBase  ;
    protected int mud_SLoginFuncIdxBase  ;
    protected int mud_ServerFuncIdxBase  ;

    /// <summary>
    /// Static, so one callback is shared by every MudServer and is not serialized.
    /// </summary>
    [System.NonSerialized] public static System.Action<byte[], int> SEND_FUNC ;

    public MudServer(){
        m_NetStructList = new UnityScript.Lang.Array();
        mud_MLoginFuncIdxBase = 4096;
        mud_SLoginFuncIdxBase = 4352 ;
        mud_ServerFuncIdxBase = 32768 ;
    }

    public virtual void NetServer() {
    }

    /// <summary>
    /// Returns the first entry whose fid equals id, or null when none matches.
    /// </summary>
    public virtual NetPacketClient getProtoclStruct( short id ) {
        for ( int i=0 ; i<m_NetStructList.length ; i++ ) {
            NetPacketClient cls = m_NetStructList[ i ] as NetPacketClient;
            if ( id == cls.fid )
                return cls;
        }
        return null;
    }

    public virtual void _ShowInfoTest() {
        for ( int i=0 ; i<m_NetStructList.length ; i++ ) {
            NetPacketClient np = m_NetStructList[ i ] as NetPacketClient ;
            UnityEngine.Debug.Log( np +" > "+np.fid );
        }
    }
}
