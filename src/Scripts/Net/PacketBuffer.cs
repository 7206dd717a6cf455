/*
 * Builds outgoing packets by appending bytes at a growing write position, and reads fields of
 * received packets at absolute offsets. Writes grow the array on demand, so mBuffer can be longer
 * than Length; only the first Length bytes are packet data, which is what TCPClient.Send sends.
 * XORMessage and DoMyEncrypt change the body in place after it has been written.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace MyNetwork
{
    /// <summary>
    /// 网络数据包缓冲
    /// 包格式: [ushort 包长][ushort 消息ID][包体], 小端, 包长包含包头。
    /// 写: Add... 追加在 Length 处。读: Get...(index) 从绝对偏移读取(收到的包的包体从偏移4开始)。
    /// 字符串: 最长N个字符的"Delphi字符串"占 N + 1 字节: [字节数][N字节, 补零]。
    /// </summary>
    public class PacketBuffer
    {
        /// <summary>
        /// 异或包的密钥 (XORMessage: 包体每个字节 ^= XORKey)
        /// </summary>
        public const byte XORKey = 0x5A;

        public byte[] mBuffer;

        /// <summary>
        /// Write position; reads ignore it and index mBuffer directly.
        /// </summary>
        private int mLength;

        public PacketBuffer(int Size)
        {
            mBuffer = new byte[Size];
            mLength = 0;
        }

        /// <summary>
        /// 包装一个收到的完整包
        /// </summary>
        public PacketBuffer(byte[] Buffer)
        {
            mBuffer = Buffer;
            // Keeps the given array itself, with Length set to its full size.
            mLength = Buffer.Length;
        }

        /// <summary>
        /// 已写入的字节数
        /// </summary>
        public int Length
        {
            get { return mLength; }
        }

        /// <summary>
        /// 包头中的包长度
        /// </summary>
        public int msgSize()
        {
            // Returns 0 when there are not even two header bytes; msgType has no such check.
            if (mBuffer == null || mBuffer.Length < 2)
                return 0;
            return BitConverter.ToUInt16(mBuffer, 0);
        }

        /// <summary>
        /// 包头中的消息ID
        /// </summary>
        public ushort msgType()
        {
            return BitConverter.ToUInt16(mBuffer, 2);
        }

        private void Ensure(int Count)
        {
            if (mLength + Count > mBuffer.Length)
            {
                // Capacity at least doubles: with capacity 16, Length 14 and Count 5, 19 bytes are
                // needed, so the array grows to 32.
                Array.Resize(ref mBuffer, Math.Max(mBuffer.Length * 2, mLength + Count));
            }
        }

        public void AddByte(byte Value)
        {
            Ensure(1);
            mBuffer[mLength++] = Value;
        }

        public void AddBytes(byte[] Value)
        {
            AddBytes(Value, Value.Length);
        }

        public void AddBytes(byte[] Value, int Count)
        {
            Ensure(Count);
            Buffer.BlockCopy(Value, 0, mBuffer, mLength, Count);
            mLength += Count;
        }

        private void AddDelphiBytes(byte[] Bytes, int MaxLen)
        {
            int len = Bytes.Length;
            if (len > MaxLen)
                len = MaxLen;
            // Always takes MaxLen + 1 bytes. "abc" with MaxLen 5 is written as 3, a, b, c, 0, 0. A
            // longer value is cut to MaxLen bytes, which may split a multi-byte character.
            Ensure(MaxLen + 1);
            mBuffer[mLength] = (byte)len;
            Buffer.BlockCopy(Bytes, 0, mBuffer, mLength + 1, len);
            for (int i = len; i < MaxLen; i++)
                mBuffer[mLength + 1 + i] = 0;
            mLength += MaxLen + 1;
        }

        /// <summary>
        /// 写入Delphi短字符串(本地编码): [长度][MaxLen字节]
        /// </summary>
        public void AddDelphiString(string Value, int MaxLen)
        {
            // A null value is written as an empty string: a zero length byte followed by MaxLen
            // zeros.
            AddDelphiBytes(Encoding.Default.GetBytes(Value ?? string.Empty), MaxLen);
        }

        /// <summary>
        /// 写入Delphi短字符串(UTF8): [长度][MaxLen字节]
        /// </summary>
        public void AddDelphiStringByUTF8(string Value, int MaxLen)
        {
            AddDelphiBytes(Encoding.UTF8.GetBytes(Value ?? string.Empty), MaxLen);
        }

        /// <summary>
        /// 写入字符串的MD5 (16字节)
        /// </summary>
        public void AddMD5String(string Value)
        {
            using (MD5 md5 = MD5.Create())
            {
                // Appends the 16-byte hash with no length prefix.
                AddBytes(md5.ComputeHash(Encoding.Default.GetBytes(Value ?? string.Empty)));
            }
        }

        public byte GetInt8(int Index)
        {
            return mBuffer[Index];
        }

        public short GetInt16(int Index)
        {
            return BitConverter.ToInt16(mBuffer, Index);
        }

        public int GetInt32(int Index)
        {
            return BitConverter.ToInt32(mBuffer, Index);
        }

        public double GetDouble(int Index)
        {
            return BitConverter.ToDouble(mBuffer, Index);
        }

        public byte[] GetBytes(int Index, int Count)
        {
            // A negative count yields an empty array.
            if (Count < 0)
                Count = 0;
            byte[] result = new byte[Count];
            Buffer.BlockCopy(mBuffer, Index, result, 0, Count);
            return result;
        }

        /// <summary>
        /// 读取UTF8字符串(聊天内容)
        /// </summary>
        public string GetString(int Index, int Count)
        {
            if (Count <= 0)
                return string.Empty;
            // Trailing zero bytes, such as the padding of a fixed-size field, are removed.
            return Encoding.UTF8.GetString(mBuffer, Index, Count).TrimEnd('\0');
        }

        public string GetDelphiString(int Index)
        {
            // Reads only as many bytes as the length byte gives, so the caller must still skip the
            // full MaxLen + 1 field to reach the next value.
            return Encoding.Default.GetString(mBuffer, Index + 1, mBuffer[Index]);
        }

        public string GetDelphiStringByUTF8(int Index)
        {
            return Encoding.UTF8.GetString(mBuffer, Index + 1, mBuffer[Index]);
        }

        /// <summary>
        /// 异或包体(包头不变): 包体的每个字节 ^= XORKey. 收发两边相同。
        /// </summary>
        public void XORMessage()
        {
            // Starts at 4 so the header stays readable; applying it twice restores the body.
            for (int i = 4; i < mLength; i++)
            {
                mBuffer[i] ^= XORKey;
            }
        }

        /// <summary>
        /// 用连接密钥加密包体(包头不变): RC4, 密钥为Key的4个字节(小端)。RC4加解密相同, 收发两边相同。
        /// </summary>
        public void DoMyEncrypt(uint Key)
        {
            if (mLength <= 4)
                return;
            // A new engine on each call means each packet is processed from the start of the key
            // stream.
            RC4Engine engine = new RC4Engine();
            engine.Init(true, new KeyParameter(BitConverter.GetBytes(Key)));
            engine.ProcessBytes(mBuffer, 4, mLength - 4, mBuffer, 4);
        }
    }
}
