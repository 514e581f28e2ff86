/*
 * Encodes args into an outgoing packet and passes it to the send callback given at construction.
 * SendToServer builds the packet through MakePacket_P1. MakePacket_P1 puts a version tag in front
 * of the first packet sent by any instance. ComposeProtocolPacket then writes a six-byte header of
 * length, protocol type and fid, and WriteToPacket serializes each argument in list order.
 */
using UnityEngine;

using bpackage;

[System.Serializable]
public class NetPacketServer
{

    public ushort fid ;
    public UnityScript.Lang.Array args = new UnityScript.Lang.Array();

    /// <summary>
    /// Passed in as an object and cast; if it is not an Action&lt;byte[], int&gt;, this field stays
    /// null.
    /// </summary>
    private System.Action<byte[], int> send_to_server ;
    /// <summary>
    /// Static, so it is shared by all instances. Once any packet has been sent, later packets get
    /// no version tag until SetFirstSend(false) is called.
    /// </summary>
    [System.NonSerialized] private static bool FirstSend ;
    private short ProtocolType = 1 ;

    public NetPacketServer(int id,object send_func) {
        fid = (ushort)id ;
        send_to_server = send_func as System.Action<byte[], int> ;
    }

    public virtual void SetFirstSend( bool bFlag ) {
        FirstSend = bFlag ;
    }

    public virtual void SendToServer() {
        MakePacket_P1();
    }

    public virtual void MakePacket_P1() {
        // Fixed 64 KiB buffer per send; the tag and the packet must fit within it.
        byte[] buffer = new byte[65536];
        int _pos = 0 ;
        if( FirstSend==false ) {
            _pos = Encrypt.ComposeVersionTagPacket( buffer );
            FirstSend = true ;
        }
        int _size = ComposeProtocolPacket(buffer, _pos);
        // Sends the tag bytes, if any, plus the complete packet length.
        send_to_server( buffer , _size + _pos );
    }

    /// <summary>
    /// Returns the full packet length including the header. The length slot is first written as 0
    /// because the argument size is unknown until WriteToPacket runs. The offset is then rewound to
    /// _pos and the real value is written, so 4 argument bytes give a length of 10.
    /// </summary>
    public virtual int ComposeProtocolPacket( byte[] buffer , int _pos ) {
        int[] pos = new int[] { _pos };
        ushort length = 0 ;
        Encrypt.putShort(length , buffer , pos );
        Encrypt.putShort(ProtocolType , buffer , pos );
        Encrypt.putShort(fid , buffer , pos );
        int size = WriteToPacket( buffer , pos[0] );
        pos[0] = _pos ;
        length = ( ushort )( size + 6 );
        Encrypt.putShort(length , buffer , pos );
        return length ;
    }

    /// <summary>
    /// Mirror of NetPacketClient.WriteToStructP1, using the same type tags, count prefixes and Big5
    /// strings, so both sides must list args in the same order. Returns the number of bytes written
    /// from _pos.
    /// </summary>
    public virtual int WriteToPacket( byte[] buffer , int _pos ) {
        int ret ;
        if ( args.length==0 ) {
            ret = 0 ;
        }
        else {
            int count = 0 ;
            int[] pos = new int[] { _pos };
            for ( int i=0 ; i<args.length ; i++ ) {
                int type = (args[i]as DATA_BASE)._type ;
                if ( type == DefineType.TYPE_LONG )
                    Encrypt.putLong( (args[i]as DATA_LONG).Value  , buffer , pos);
                else if ( type == DefineType.TYPE_SHORT )
                    Encrypt.putShort( (args[i]as DATA_SHORT).Value , buffer , pos );
                else if ( type == DefineType.TYPE_BYTE )
                    Encrypt.putByte( (args[i]as DATA_BYTE).Value , buffer , pos );
                else if ( type == DefineType.TYPE_STRING ) {
                    byte[] ptr = DefineType.STRING_TO_ENCODE( (args[i]as DATA_STRING).Value , "big5" );
                    Encrypt.putStringData( ptr , ptr.Length , buffer , pos );
                }
                else if ( type == DefineType.TYPE_LONG_ARRAY ) {
                    DATA_LONG_ARRAY target = args[i]as DATA_LONG_ARRAY ;
                    count = target.Value.Length ;
                    Encrypt.putShort( count , buffer , pos );
                    for ( int j=0 ; j<count ; j++ )
                        Encrypt.putLong( target.Value[j]  , buffer , pos);
                }
                else if ( type == DefineType.TYPE_SHORT_ARRAY ) {
                    DATA_SHORT_ARRAY target = (args[i]as DATA_SHORT_ARRAY);
                    count = target.Value.Length ;
                    Encrypt.putShort( count , buffer , pos );
                    for ( int j=0 ; j<count ; j++ )
                        Encrypt.putShort( target.Value[j] , buffer , pos );
                }
                else if ( type == DefineType.TYPE_BYTE_ARRAY ) {
                    DATA_BYTE_ARRAY target = (args[i]as DATA_BYTE_ARRAY);
                    // A null byte, binary or buffer value is sent as a count of 0, which the
                    // reader turns back into null.
                    count = target.Value == null ? 0 : target.Value.Length ;
                    Encrypt.putShort( count , buffer , pos );
                    for ( int j=0 ; j<count ; j++ )
                        Encrypt.putByte( target.Value[j] , buffer , pos );
                }
                else if ( type == DefineType.TYPE_BINARY ) {
                    DATA_BINARY target = (args[i]as DATA_BINARY);
                    count = target.Value == null ? 0 : target.Value.Length ;
                    Encrypt.putShort( count , buffer , pos );
                    for ( int j=0 ; j<count ; j++ )
                        Encrypt.putByte( target.Value[j] , buffer , pos );
                }
                else if ( type == DefineType.TYPE_BUFFER ) {
                    DATA_BUFFER target = (args[i]as DATA_BUFFER);
                    count = target.Value == null ? 0 : target.Value.Length ;
                    Encrypt.putShort( count , buffer , pos );
                    for ( int j=0 ; j<count ; j++ )
                        Encrypt.putByte( target.Value[j] , buffer , pos );
                }
            }
            ret = pos[0]-_pos ;
        }
        return ret;
    }
}
