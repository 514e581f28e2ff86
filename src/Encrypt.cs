/*
 * Holds the byte-level helpers used by the socket layer. These are big-endian integer and string
 * packing that advance a cursor held in a one-element array, a chained byte cipher in which each
 * encrypted byte becomes the key for the next, and the version header that opens a connection's
 * first packet. The encode and decode routines keep their running key in a byte array owned by the
 * caller, so successive calls continue one chain. The first call takes its key from the packet's
 * first byte.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class Encrypt : MonoBehaviour
{
    public Encrypt()
    {
    }
    /// <summary>
    /// ComposeVersionTagPacket writes both version values, and a received header must carry the
    /// same values or ResolveVersionTagPacket fails.
    /// </summary>
    [NonSerialized]
    private static int LT_VERSION = 0x1200;
    [NonSerialized]
    private static int VERSION_PACK_RANDOM_HEAD = 32;
    [NonSerialized]
    private static int lpc_version = 0x00030000;

    /// <summary>
    /// Every reader and writer here takes the position as a one-element array, so it can move the
    /// caller's cursor in place.
    /// </summary>
    public static int GetByte(byte[] buffer, int[] pos)
    {
        byte result = buffer[pos[0]];
        pos[0] = pos[0] + 1;
        return result;
    }
    public static short GetShort(byte[] buffer, int[] pos)
    {
        // BitConverter reads in machine order and NetworkToHostOrder turns that into a big-endian
        // read, so bytes 0x12 0x34 give 0x1234 on any host.
        short result = BitConverter.ToInt16(buffer, pos[0]);
        result = System.Net.IPAddress.NetworkToHostOrder(result);
        pos[0] = pos[0] + 2;
        return result;
    }
    public static int GetLong(byte[] buffer, int[] pos)
    {
        int result = BitConverter.ToInt32(buffer, pos[0]);
        result = System.Net.IPAddress.NetworkToHostOrder(result);
        pos[0] = pos[0] + 4;
        return result;
    }
    public static void PutShort(int Value, byte[] buffer, int[] pos)
    {
        // The value is widened to four big-endian bytes and only the last two are copied, so just
        // the low 16 bits are written. For example, 0x12345 becomes 0x23 0x45.
        Value = System.Net.IPAddress.HostToNetworkOrder(Value);
        byte[] idx = BitConverter.GetBytes(Value);
        Encrypt.Memcopy(buffer, pos[0], idx, 2, 2);
        pos[0] = pos[0] + 2;
    }
    public static void PutLong(int Value, byte[] buffer, int[] pos)
    {
        Value = System.Net.IPAddress.HostToNetworkOrder(Value);
        byte[] idx = BitConverter.GetBytes(Value);
        Encrypt.Memcopy(buffer, pos[0], idx, 0, 4);
        pos[0] = pos[0] + 4;
    }
    public static byte getByte(byte[] buffer, int[] pos)
    {
        return (byte)Encrypt.GetByte(buffer, pos);
    }
    public static short getShort(byte[] buffer, int[] pos)
    {
        return Encrypt.GetShort(buffer, pos);
    }
    public static int getLong(byte[] buffer, int[] pos)
    {
        return GetLong(buffer, pos);
    }
    public static int getValue(int size, byte[] buffer, int[] pos)
    {
        // Unlike GetShort and GetLong, this reads in host byte order. Any size other than 4 or 2
        // reads a single unsigned byte.
        int value = 0;
        if(size == 4)
        {
            value = BitConverter.ToInt32(buffer, pos[0]);
            pos[0] = pos[0] + 4;
        }
        else if(size == 2)
        {
            value = BitConverter.ToInt16(buffer, pos[0]);
            pos[0] = pos[0] + 2;
        }
        else
        {
            value = (int)buffer[pos[0]];
            pos[0] = pos[0] + 1;
        }
        return value;
    }
    public static void putLong(int Value, byte[] buffer, int[] pos)
    {
        Encrypt.PutLong(Value, buffer, pos);
    }
    public static void putShort(int Value, byte[] buffer, int[] pos)
    {
        Encrypt.PutShort(Value, buffer, pos);
    }
    public static void putByte(byte Value, byte[] buffer, int[] pos)
    {
        buffer[pos[0]] = Value;
        pos[0] = pos[0] + 1;
    }
    public static int getStringLenght(byte[] buffer, int[] pos)
    {
        int l_length = 0;
        // Counts bytes up to the zero terminator without moving the cursor, so the caller then
        // reads the data with getStringData.
        while(buffer[pos[0] + l_length] != 0)
        {
            l_length = l_length + 1;
        }
        return l_length;
    }
    public static void getStringData(byte[] dst, int size, byte[] buffer, int[] pos)
    {
        Encrypt.Memcopy(dst, 0, buffer, pos[0], size);
        pos[0] = pos[0] + size;
    }
    public static void putStringData(byte[] src, int size, byte[] buffer, int[] pos)
    {
        Encrypt.Memcopy(buffer, pos[0], src, 0, size);
        pos[0] = pos[0] + size;
        buffer[pos[0]] = 0;
        pos[0] = pos[0] + 1;
    }

    public static byte ev(byte key, byte[] Data, byte[] EncryptData, int Length, int shift)
    {
        // Each byte's operation is chosen from the key. If the bit numbered key % 8 is set, the
        // byte is XORed with the key; otherwise the key is added if bit key % 4 is set, and
        // subtracted if not. The output byte becomes the next key. For key 0x0F and input 0x10,
        // bit 7 is clear and bit 3 is set, so the output is 0x1F and the next key is 0x1F.
        for(int l_xor = 0; l_xor < Length; l_xor++)
        {
            int l_key = key % 8;
            if((key & 1 << l_key) != 0)
            {
                EncryptData[shift + l_xor] = (byte)(Data[shift + l_xor] ^ key);
                key = EncryptData[shift + l_xor];
            }
            else
            {
                l_key = key % 4;
                if((key & 1 << l_key) != 0)
                {
                    EncryptData[shift + l_xor] = (byte)(Data[shift + l_xor] + key & 255);
                    key = EncryptData[shift + l_xor];
                }
                else
                {
                    EncryptData[shift + l_xor] = (byte)(Data[shift + l_xor] - key & 255);
                    key = EncryptData[shift + l_xor];
                }
            }
        }
        return key;
    }

    /// <summary>
    /// Mirrors ev: the same key picks the inverse operation, and the key moves on to the encrypted
    /// byte. That byte is saved in temp first, so the chain stays correct even if Data and
    /// EncryptData are the same array. Decoding 0x1F with key 0x0F subtracts to give 0x10 and moves
    /// the key to 0x1F.
    /// </summary>
    public static byte Decrypt(byte key, byte[] EncryptData, byte[] Data, int Length, int shift)
    {
        int temp = 0;
        for(int l_xor = 0; l_xor < Length; l_xor++)
        {
            int l_key = key % 8;
            if((key & 1 << l_key) != 0)
            {
                temp = EncryptData[shift + l_xor];
                Data[shift + l_xor] = (byte)(EncryptData[shift + l_xor] ^ key);
                key = (byte)temp;
            }
            else
            {
                l_key = key % 4;
                if((key & 1 << l_key) != 0)
                {
                    temp = EncryptData[shift + l_xor];
                    Data[shift + l_xor] = (byte)(EncryptData[shift + l_xor] - key & 255);
                    key = (byte)temp;
                }
                else
                {
                    temp = EncryptData[shift + l_xor];
                    Data[shift + l_xor] = (byte)(EncryptData[shift + l_xor] + key & 255);
                    key = (byte)temp;
                }
            }
        }
        return key;
    }

    public static void encode_do_encode(byte[] input, int ilen, byte[] output, int[] olen, byte[] info, int first)
    {
        byte temp;
        temp = (byte)0;
        // On the first call the leading byte is copied unchanged and becomes the key for the rest.
        // Later calls go on from the key saved in info[0]. The output length always equals the
        // input length.
        if(first != 0)
        {
            output[0] = temp = input[0];
            temp = Encrypt.ev(temp, input, output, ilen - 1, 1);
        }
        else
            temp = Encrypt.ev(info[0], input, output, ilen, 0);
        olen[0] = ilen;
        info[0] = temp;
    }

    public static void encode_do_decode(byte[] input, int ilen, byte[] output, int[] olen, byte[] info, int first)
    {
        byte temp;
        temp = (byte)0;
        if(first != 0)
        {
            // This is the same split as encoding: the plain first byte of the first packet is the
            // key, so both ends must agree on which call is first.
            output[0] = temp = input[0];
            temp = Encrypt.Decrypt(temp, input, output, ilen - 1, 1);
        }
        else
        {
            temp = info[0];
            temp = Encrypt.Decrypt(temp, input, output, ilen, 0);
        }
        olen[0] = ilen;
        info[0] = temp;
    }

    // <summary>
    // 返回剩余有效长度（除去包头）
    // 返回负数：
    //   -1：数据量连最小包头长度都不够
    //   -2：数据量不足包头标明的长度
    //   -3：版本号不符
    //   -4：LPC驱动版本与Client不匹配
    // </summary>
    public static int ResolveVersionTagPacket(byte[] packet_buffer, int buffer_length, int[] err_info)
    {
        // The 32 random bytes and the 2-byte size field must be present before anything can be
        // read.
        if (buffer_length < VERSION_PACK_RANDOM_HEAD + 2)
            return -1; // 数据量不足包头长度
        int[] idx = { VERSION_PACK_RANDOM_HEAD };
        short l_size = GetShort(packet_buffer, idx);
        // The size counts the bytes after the random head: the size field, both version fields and
        // the padding.
        if (l_size < 0 || buffer_length < l_size + VERSION_PACK_RANDOM_HEAD)
        {
            if (err_info != null)
                err_info[0] = l_size;
            return -2;
        }
        short ltver = GetShort(packet_buffer, idx);
        if (ltver != Encrypt.LT_VERSION)
            return -3;
        int lpctver = GetLong(packet_buffer, idx);
        if (Encrypt.lpc_version != lpctver)
            return -4;
        // 去掉版本号包头
        buffer_length -= l_size + VERSION_PACK_RANDOM_HEAD;
        // For example, a 100-byte buffer with size 20 drops 52 header bytes and moves the other 48
        // to the front, and 48 is returned.
        idx[0] = l_size + VERSION_PACK_RANDOM_HEAD;
        Encrypt.Memcopy(packet_buffer, 0, packet_buffer, idx[0], buffer_length);
        return buffer_length;
    }

    // <summary>
    // 版本号包头加上随机的head
    // 返回包头总长度
    // </summary>
    public static int ComposeVersionTagPacket(byte[] packet_buffer)
    {
        for (int i = 0; i < VERSION_PACK_RANDOM_HEAD; ++i)
            packet_buffer[i] = (byte)UnityEngine.Random.Range(0, 255);
        int[] idx = { VERSION_PACK_RANDOM_HEAD };
        // Padding is 10 to 22 random bytes, so the size field holds 18 to 30 and the returned
        // header length is 50 to 62 bytes.
        int rand_size = UnityEngine.Random.Range(0, 13) + 10;
        int full_size = 8 + rand_size;
        PutShort(full_size, packet_buffer, idx); // full size
        int tmpshort = Encrypt.LT_VERSION;
        PutShort(tmpshort, packet_buffer, idx); // LT version
        PutLong(lpc_version, packet_buffer, idx); // lpc version
        for (int i = 0; i < rand_size; ++i)
            packet_buffer[idx[0]+i] = (byte)UnityEngine.Random.Range(0, 255);
        return full_size + VERSION_PACK_RANDOM_HEAD;
    }

    public static void Memcopy(byte[] dst, int dstpos, byte[] src, int srcpos, int size)
    {
        // The destination comes first here, which is the reverse of the argument order of
        // Buffer.BlockCopy.
        System.Buffer.BlockCopy(src, srcpos, dst, dstpos, size);
    }
    public static void MemmoveToFront(byte[] dst, int pos, int size)
    {
        System.Buffer.BlockCopy(dst, pos, dst, 0, size);
    }
    public virtual void Main()
    {
    }
}
