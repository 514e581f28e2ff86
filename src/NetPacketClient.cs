/*
 * Decodes a payload into the typed values held in args, in list order, then lets subclasses react
 * through MsgUpdate. fid identifies which packets an instance accepts. WriteToStructP1 reads each
 * entry according to its _type from a shared offset. It reports how many bytes it consumed, which
 * callers use to step to the next record.
 */
using UnityEngine;

using bpackage;

[System.Serializable]
public class NetPacketClient
{
    public int fid;
    public UnityScript.Lang.Array args = new UnityScript.Lang.Array();

    public NetPacketClient(int id) {
        fid = id;
    }

    public virtual void MsgUpdate() {
    }

    /// <summary>
    /// Returns the number of bytes read from _pos. It returns 0 when args is empty or when a mixed
    /// array or mapping fails to extract.
    /// </summary>
    public virtual int WriteToStructP1( byte[] buffer , int _pos ) {
        int ret ;
        if ( args.length==0 )
            ret = 0 ;
        else {
            int count = 0 ;
            int size = 0 ;
            int[] pos = new int[] { _pos };
            for ( int i=0 ; i<args.length ; i++ ) {
                // The order and types in args must match the sender's layout exactly, because
                // values are read one after another with no tags.
                int type = (args[i]as DATA_BASE)._type ;
                if ( type == DefineType.TYPE_LONG )
                    (args[i]as DATA_LONG).Value = Encrypt.getLong(buffer,pos) ;
                else if ( type == DefineType.TYPE_SHORT )
                    (args[i]as DATA_SHORT).Value = Encrypt.getShort(buffer,pos) ;
                else if ( type == DefineType.TYPE_BYTE )
                    (args[i]as DATA_BYTE).Value = Encrypt.getByte(buffer,pos) ;
                else if ( type == DefineType.TYPE_STRING ) {
                    // The buffer is one byte longer than the reported string length, and the bytes
                    // are decoded as Big5.
                    size = Encrypt.getStringLenght(buffer,pos)+1;
                    byte[] name = new byte[ size ];
                    Encrypt.getStringData( name , size , buffer , pos );
                    (args[i]as DATA_STRING).Value = DefineType.ENCODE_TO_STRING( name , "big5" );
                }
                else if ( type == DefineType.TYPE_LONG_ARRAY ) {
                    // Arrays are prefixed by a short element count. A count of 0 or less leaves
                    // Value null instead of an empty array; a count of 3 here reads three longs.
                    size = Encrypt.getShort(buffer,pos);
                    DATA_LONG_ARRAY target = args[i]as DATA_LONG_ARRAY ;
                    target.Value = null ;
                    if ( size>0 ) {
                        target.Value = new int[ size ];
                        for ( count=0 ; count<size ; count++ )
                            target.Value[count] = Encrypt.getLong(buffer,pos) ;
                    }
                }
                else if ( type == DefineType.TYPE_SHORT_ARRAY ) {
                    size = Encrypt.getShort(buffer,pos);
                    DATA_SHORT_ARRAY target = args[i]as DATA_SHORT_ARRAY ;
                    target.Value = null ;
                    if ( size>0 ) {
                        target.Value = new short[ size ];
                        for ( count=0 ; count<size ; count++ )
                            target.Value[count] = Encrypt.getShort(buffer,pos) ;
                    }
                }
                else if ( type == DefineType.TYPE_BYTE_ARRAY ) {
                    size = Encrypt.getShort(buffer,pos);
                    DATA_BYTE_ARRAY target = args[i]as DATA_BYTE_ARRAY ;
                    target.Value = null ;
                    if ( size>0 ) {
                        target.Value = new byte[ size ];
                        for ( count=0 ; count<size ; count++ )
                            target.Value[count] = Encrypt.getByte(buffer,pos) ;
                    }
                }
                else if ( type == DefineType.TYPE_BINARY ) {
                    size = Encrypt.getShort(buffer,pos);
                    DATA_BINARY target = args[i]as DATA_BINARY ;
                    target.Value = null ;
                    if ( size>0 ) {
                        target.Value = new byte[ size ];
                        for ( count=0 ; count<size ; count++ )
                            target.Value[count] = Encrypt.getByte(buffer,pos) ;
                    }
                }
                else if ( type == DefineType.TYPE_BUFFER ) {
                    size = Encrypt.getShort(buffer,pos);
                    DATA_BUFFER target = args[i]as DATA_BUFFER ;
                    target.Value = null ;
                    if ( size>0 ) {
                        target.Value = new byte[ size ];
                        for ( count=0 ; count<size ; count++ )
                            target.Value[count] = Encrypt.getByte(buffer,pos) ;
                    }
                }
                else if ( type == DefineType.TYPE_MIXED_ARRAY ) {
                    DATA_MIXED_ARRAY target = args[i]as DATA_MIXED_ARRAY ;
                    target.Value = new MudDataMixedArray();
                    // Mixed values extract themselves from the current offset and return their
                    // size, so the offset is advanced here by hand.
                    size = target.Value.ExtractData(buffer, pos[0]);
                    // A negative size aborts the whole record with 0, even though earlier values
                    // were already stored.
                    if ( size < 0 ) {
                        return 0 ;
                    }
                    pos[0] += size ;
                }
                else if ( type == DefineType.TYPE_MIXED_MAPPING ) {
                    DATA_MIXED_MAPPING target = args[i]as DATA_MIXED_MAPPING ;
                    target.Value = new MudDataMixedMapping();
                    size = target.Value.ExtractData(buffer, pos[0]);
                    if ( size < 0 ) {
                        return 0 ;
                    }
                    pos[0] += size ;
                }
                else {
                    // An unknown type reads nothing, so the next entry is decoded from the same
                    // offset.
                    UnityEngine.Debug.LogError( "unknow type" );
                }
            }
            // The difference between the advanced offset and the start is the size of this record.
            ret = pos[0]-_pos ;
        }
        return ret;
    }
}
