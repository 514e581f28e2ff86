/*
 * Reassembles a byte stream into framed packets and dispatches them to registered NetPacketClient
 * handlers. PacketBufferToFunctionList appends incoming bytes to m_PacketBuffer and calls
 * ResolvePacket repeatedly. ResolvePacket reads a six-byte header (length, protocol type and fid),
 * copies the payload, and queues a NetProtocol in m_NetCommandList. DoNetCommandList later takes
 * the oldest queued command and finds its handler through getNetIdIndex by fid. The handler
 * decodes the payload with WriteToStructP1 and reacts in MsgUpdate. Bytes of an incomplete
 * trailing packet stay buffered for the next call.
 */
using UnityEngine;
using System;

using Obj = UnityEngine.Object;
using bpackage;

[System.Serializable]
public class MudClient
{
    /// <summary>
    /// Registered NetPacketClient handlers. A handler's position in this list is the Index stored
    /// in each NetProtocol, and getNetIdIndex returns the first one whose fid matches.
    /// </summary>
    protected UnityScript.Lang.Array m_NetStructList = new UnityScript.Lang.Array() ;
    /// <summary>
    /// Queue of parsed NetProtocol commands, appended by ResolvePacket and consumed from the front
    /// by DoNetCommandList.
    /// </summary>
    protected UnityScript.Lang.Array m_NetCommandList = new UnityScript.Lang.Array() ;
    protected int mud_CLoginFuncIdxBase = 8192 ;
    protected int mud_ClientFuncIdxBase ;
    /// <summary>
    /// Holds received bytes not yet resolved. It starts at 64 KiB and is enlarged by
    /// PacketBufferToFunctionList when a new chunk would not fit.
    /// </summary>
    byte[] m_PacketBuffer = new byte[ 65536 ];
    /// <summary>
    /// Count of valid bytes at the front of m_PacketBuffer, carried over between calls.
    /// </summary>
    int m_PacketSize = 0 ;
    public MudClient(){
    }

    public virtual void NetClient() {
    }

    /// <summary>
    /// Returns how many bytes from _pos were consumed. A result of 0 means the packet is not
    /// complete yet and the caller should wait for more data. Otherwise it returns the declared
    /// length, or all of buffer_length when the header is invalid. buffer_length is the number of
    /// unread bytes starting at _pos.
    /// </summary>
    public virtual int ResolvePacket( byte[] buffer , int buffer_length , int _pos ) {
        int ret ;
        if ( buffer_length < 2 )
            ret = 0 ;
        else {
            // Wrapped in an array so that each Encrypt read advances the shared offset.
            int[] pos = new int[] { _pos };
            short length = Encrypt.getShort(buffer,pos);
            // The declared length includes the six header bytes, so a smaller value cannot be a
            // packet. Returning buffer_length discards every remaining byte.
            if ( length < 6 ) {
                UnityEngine.Debug.LogError( "Invalid packet length = " + length );
                ret = buffer_length ;
            }
            else if ( buffer_length < length )
                ret = 0 ;
            else {
                NetProtocol np = new NetProtocol();
                np.ProtocolType = Encrypt.getShort(buffer,pos);
                np.fid = Encrypt.getShort(buffer,pos);
                np.Index = getNetIdIndex( np.fid );
                // An unknown fid or an empty payload is not queued, but the packet is still
                // consumed so that parsing moves past it.
                if ( np.Index >= 0 ) {
                    // The payload size excludes the header. For example, a declared length of 10
                    // leaves 4 payload bytes, copied from the current offset.
                    np.Length = length-6 ;
                    if ( np.Length>0 ) {
                        np.Buffer = new byte[ np.Length ];
                        Encrypt.Memcopy(np.Buffer, 0, buffer, pos[0], np.Length);
                        m_NetCommandList.Add(np);
                    }
                    else
                        UnityEngine.Debug.LogError( "np size = 0" );
                }
                else
                    UnityEngine.Debug.LogWarning( "Not found fid = " + np.fid );
                ret = length ;
            }
        }
        return ret;
    }

    /// <summary>
    /// Example: 23 buffered bytes hold two 10-byte packets and 3 bytes of a third. The loop
    /// consumes 10 and then 10, the third call returns 0, and the 3 leftover bytes are moved to the
    /// front.
    /// </summary>
    public virtual void PacketBufferToFunctionList( byte[] buffer , int length ) {
        if ( length <= 0 )
            return ;
        if ( m_PacketSize + length > m_PacketBuffer.Length )
            Array.Resize( ref m_PacketBuffer , m_PacketSize + length );
        Encrypt.Memcopy(m_PacketBuffer, m_PacketSize, buffer, 0, length);
        m_PacketSize += length ;
        int pos = 0 ;
        int len = 0 ;
        if( m_PacketSize > 0  ) {
            len = ResolvePacket( m_PacketBuffer , m_PacketSize , pos );
            pos += len ;
            m_PacketSize -= len ;
            // Stops when no bytes remain or when the last call returned 0 for an incomplete
            // packet.
            for ( ; m_PacketSize>0 && len>0  ; pos += len , m_PacketSize -= len ) {
                len = ResolvePacket( m_PacketBuffer , m_PacketSize , pos );
            }
        }
        if ( m_PacketSize > 0 ) {
            if ( m_PacketSize > 2000 )
                UnityEngine.Debug.LogWarning( "Packet not use size = " + m_PacketSize );
            // Moves the unresolved tail to index 0 so the next chunk is appended right after it.
            Encrypt.MemmoveToFront(m_PacketBuffer, pos, m_PacketSize);
        }
    }

    public virtual void Reset() {
        // Only queued commands are dropped; partial bytes in m_PacketBuffer and m_PacketSize are
        // kept.
        m_NetCommandList.clear();
    }

    /// <summary>
    /// Handles only the oldest queued command per call and then removes it, so the method must be
    /// called repeatedly to drain the queue.
    /// </summary>
    public virtual void DoNetCommandList() {
        int count = m_NetCommandList.length ;
        if ( count==0 ) {
            return ;
        }
        for ( int i=0 ; true ; i++ ) {
            NetPacketClient np_class = null;

            int size = 0 ;
            NetProtocol np = m_NetCommandList[i] as NetProtocol ;
            // Type 1 carries a single record for the handler at np.Index.
            if ( np.ProtocolType == 1 ) {
                if ( np.Index>=0 && np.Index<m_NetStructList.length ) {
                    np_class = m_NetStructList[ np.Index ] as NetPacketClient;
                    size = np_class.WriteToStructP1( np.Buffer , 0 );
                    np_class.MsgUpdate();
                }
                else
                    UnityEngine.Debug.LogError( "Error index = "+ np.Index );
            }
            else if ( np.ProtocolType == 4 ) {
                // Type 4 carries several records back to back. The first record uses np.Index, and
                // each later one is preceded by its own short fid, which is read and looked up
                // before decoding.
                int[] pos = new int[] {0};
                int len = 0 ;
                int func_idx = np.Index ;
                if ( func_idx>=0 && func_idx<m_NetStructList.length ) {
                    np_class = m_NetStructList[ func_idx ] as NetPacketClient;
                    size = np_class.WriteToStructP1( np.Buffer , pos[0] );
                    if ( size<0 ) {
                        UnityEngine.Debug.LogError( "fid error = "+ np.fid );
                        break;
                    }
                    np_class.MsgUpdate();
                    pos[0] += size ;
                    // Continues while payload bytes remain. Any lookup or decode error stops the
                    // batch and drops the rest of this command.
                    while ( np.Length-pos[0]>0 ) {
                        len = Encrypt.getShort(np.Buffer, pos);
                        func_idx = getNetIdIndex( (short)len ) ;
                        if ( func_idx<0 || func_idx>=m_NetStructList.length ) {
                            string s = "error funcId = "+ len + "\n"
                                + "error funcIndex = "+ func_idx +"\n"
                                + "error useSize = "+ size +"\n"
                                + "error pos[0] = "+ pos[0] +"\n"
                                + "np.Length-pos[0] = "+ (np.Length-pos[0]);
                            UnityEngine.Debug.LogError( s );

                            break;
                        }
                        np_class = m_NetStructList[ func_idx ] as NetPacketClient;
                        if ( np_class == null ) {
                            UnityEngine.Debug.LogError( "error funcId = "+ len );
                            break;
                        }
                        size = np_class.WriteToStructP1( np.Buffer , pos[0] );
                        if ( size<0 ) {
                            UnityEngine.Debug.LogError( "fid error = "+ len );
                            break;
                        }
                        np_class.MsgUpdate();
                        pos[0] += size ;
                    }
                }
                else
                    UnityEngine.Debug.LogError( "Error index = "+ np.Index );
            }
            break;
        }
        m_NetCommandList.RemoveAt(0);
    }

    /// <summary>
    /// Linear search that returns -1 when no handler has this id.
    /// </summary>
    public virtual int getNetIdIndex( short id ) {
        for ( int i=0 ; i<m_NetStructList.length ; i++ ) {
            if ( id == (m_NetStructList[i] as NetPacketClient ).fid )
                return i ;
        }
        return -1 ;
    }

    public virtual void _ShowInfoTest() {
        for ( int i=0 ; i<m_NetStructList.length ; i++ ) {
            NetPacketClient np = m_NetStructList[ i ] as NetPacketClient ;
            UnityEngine.Debug.Log( np +" > "+np.fid );
        }
    }
}
