/*
 * Reads a packed data file that bundles many named sub-files, with every name byte and content
 * byte XOR-masked by a one-byte key stored in the file's header. The layout is an Int64 index end
 * position, a UInt32 file count and the key byte. Index entries follow, each a UInt32 name length,
 * the masked name bytes, and Int64 inclusive start and end positions; the contents sit at those
 * positions. DataFileReader parses this layout from a path or a byte array into a DataFile that
 * holds SubFile entries with unmasked names and contents. SubFile also carries the writing side:
 * SetNameBytes, SetOffset and SetContent prepare masked names, positions and masked contents.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Game
{
    /// <summary>代表一个数据文件内保存的一个文件</summary>
    public class SubFile
    {
        /// <summary>
        /// After SetNameBytes this equals the length of nameBytes. When reading, it comes from the
        /// file and tells how many name bytes follow it.
        /// </summary>
        private uint nameBytesCount;  // 文件名字节数
        private string name;  // 文件名
        private byte[] nameBytes; // 文件名字节内容  节内容要经过与 DataFile.Key 异或运算的保护
        private long fileStartBytes; // 文件内容首字节位置
        /// <summary>
        /// Inclusive: the last content byte sits at this position, so a sub-file spans end - start
        /// + 1 bytes.
        /// </summary>
        private long fileEndBytes; // 文件内容尾字节位置
        private byte[] content; // 文件内容
        /// <summary>
        /// Set by SetContent so that a later call can first undo the previous mask with lasetKey
        /// before applying the new one.
        /// </summary>
        private bool keyedContent; // 文件内容是否已经被密钥保护过
        private byte lasetKey; // 最后一个加密密钥

        public SubFile()
        {
        }

        public uint NameBytesCount
        {
            get { return nameBytesCount; }
            set { nameBytesCount = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public byte[] NameBytes
        {
            get { return nameBytes; }
            set { nameBytes = value; }
        }

        public long FileStartBytes
        {
            get { return fileStartBytes; }
            set
            {
                // Negative values are ignored and the previous position is kept.
                if (value >= 0)
                {
                    fileStartBytes = value;
                }
            }
        }

        public long FileEndBytes
        {
            get { return fileEndBytes; }
            set
            {
                if (value >= 0)
                {
                    fileEndBytes = value;
                }
            }
        }

        public byte[] Content
        {
            get { return content; }
            set { content = value; }
        }

        public byte LastKey { get { return lasetKey; } }

        public bool KeyedContent { get { return keyedContent; } }

        /// <summary>方法SetNameBytes用来设置文件名字节内容的方法</summary>
        /// <param name="key"> 密钥 用来保护文件字节数据</param>
        /// <returns>成功返回真 不成功返回假</returns>
        public bool SetNameBytes(byte key)
        {
            // Encodes Name as UTF-8, XORs each byte with key and stores the byte count. Returns
            // false when the encoding throws, for example on a null Name.
            bool blError = false;
            try
            {
                nameBytes = System.Text.Encoding.UTF8.GetBytes(name);

            }
            catch
            {
                blError = true;
            }
            finally
            {
                if (nameBytes != null)
                {
                    for (int i = 0; i < nameBytes.Length; i++)
                    {
                        nameBytes[i] ^= key;
                    }
                    nameBytesCount = (uint)nameBytes.Length;
                }
            }

            if (blError == true)
            { return false; }
            else
            { return true; }
        }

        /// <summary>方法SetOffset用来设置文件内容的字节位置，方便FilePack程序使用</summary>
        /// <param name="offset"> 字节位置</param>
        /// <returns>返回一个偏移量</returns>
        public long SetOffset(long offset)
        {
            // Places the content at offset and returns the first free position after it. Example:
            // offset 100 with 20 content bytes gives start 100 and end 119, and returns 120 as the
            // offset for the next sub-file.
            fileStartBytes = offset;

            if (content == null)
            {
                // With no content the end is one below the start, so end - start + 1 is 0 and a
                // reader gets an empty sub-file. The next offset does not move.
                fileEndBytes = offset - 1;
                return offset;
            }

            long offsetBytes = offset + content.Length;
            fileEndBytes = offsetBytes - 1;
            return offsetBytes;
        }

        /// <summary>方法SetContent用来设置文件内容 并保护</summary>
        /// <param name="key"> 密钥</param>
        public void SetContent(byte key)
        {
            // Null content leaves both the bytes and the mask state untouched.
            if (content != null)
            {
                // XOR is its own inverse, so applying the previous key again restores the plain
                // bytes before the new key goes on. Example: plain 0x41 masked with 0x10 is 0x51;
                // a later call with 0x20 turns it back into 0x41 and then into 0x61.
                if (keyedContent)
                {
                    for (int i = 0; i < content.Length; i++)
                    {
                        content[i] ^= lasetKey;
                    }
                }

                for (int i = 0; i < content.Length; i++)
                {
                    content[i] ^= key;
                }

                lasetKey = key;
                keyedContent = true;
            }

        }
    }

    /// <summary>方法DataFile 表示数据文件</summary>
    public class DataFile
    {
        /// <summary>
        /// The reader uses this as the stream position where the index ends and stops reading index
        /// entries there.
        /// </summary>
        private long offsetBytes; // 除了文件内容的所有内容的总的字节数
        /// <summary>
        /// Taken from the header; the reader's entry loop is bounded by position, not by this
        /// count.
        /// </summary>
        private uint fileCount; // 文件数量
        /// <summary>
        /// Every name byte and content byte is XORed with this key, and the reader XORs again to
        /// restore them.
        /// </summary>
        private byte key; // 密钥		
        private List<SubFile> fileList; // 文件链表


        public DataFile()
        {
            fileList = new List<SubFile>();
        }




        /// <summary>属性OffsetBytes表示除了文件内容的所有内容的总的字节数 感觉没什么用</summary>
        public long OffsetBytes
        {
            get { return offsetBytes; }
            set
            {
                if (value >= 0)
                {
                    offsetBytes = value;
                }
            }
        }

        /// <summary>属性FileCount表示文件的数量</summary>
        public uint FileCount
        {
            get { return fileCount; }
            set { fileCount = value; }
        }

        /// <summary>属性Key表示密钥 用于解密用的</summary>
        public byte Key
        {
            get { return key; }
            set { key = value; }
        }

        /// <summary>属性FileList表示文件的列表</summary>
        public List<SubFile> FileList { get { return fileList; } }

    }

    /// <summary>类DataFileReader 读取数据文件的类</summary>
    public class DataFileReader
    {
        public DataFileReader()
        {
        }

        /// <summary>方法ReadDataFile用来读取指定路径的数据文件</summary>
        /// <param name="path"> 数据文件路径</param>
        /// <returns>如果成功 则返回一个 datafile 对象 不成功则返回 null </returns>
        public DataFile ReadDataFile(string path)
        {
            // Builds the result step by step. On any exception, such as a missing file or a
            // truncated stream, the partly filled object is dropped and null is returned.
            DataFile datafile = new DataFile();
            FileStream fileStream = null;
            BinaryReader fileReader = null;
            bool blError = false;

            try
            {
                fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
                fileReader = new BinaryReader(fileStream);

                // The three header reads must stay in this order (Int64, UInt32, byte), 13 bytes
                // in all, which is where the first index entry begins.
                datafile.OffsetBytes = fileReader.ReadInt64();

                datafile.FileCount = fileReader.ReadUInt32();

                datafile.Key = fileReader.ReadByte();

                // Reads entries until the stream reaches OffsetBytes, so an OffsetBytes of 13 or
                // less yields an empty FileList.
                while (fileReader.BaseStream.Position < datafile.OffsetBytes)
                {
                    SubFile subfile = new SubFile();

                    subfile.NameBytesCount = fileReader.ReadUInt32();

                    // The uint length is cast to int. A value above int.MaxValue becomes negative,
                    // ReadBytes throws, and the whole read returns null.
                    subfile.NameBytes = fileReader.ReadBytes((int)(subfile.NameBytesCount));
                    if (subfile.NameBytes != null)
                    {
                        for (int i = 0; i < subfile.NameBytes.Length; i++)
                        {
                            subfile.NameBytes[i] ^= datafile.Key;
                        }
                        // Names are unmasked in place and decoded with Encoding.Default, the
                        // platform default encoding.
                        subfile.Name = System.Text.Encoding.Default.GetString(subfile.NameBytes);
                    }


                    subfile.FileStartBytes = fileReader.ReadInt64();
                    subfile.FileEndBytes = fileReader.ReadInt64();

                    datafile.FileList.Add(subfile);
                }

                // Contents are read in a second pass because they lie after the index. Each entry
                // seeks to its own start, so contents may be stored in any order.
                foreach (SubFile item in datafile.FileList)
                {
                    fileReader.BaseStream.Position = item.FileStartBytes;
                    // Example: start 40 and end 59 read 20 bytes. An end more than one below the
                    // start gives a negative count, which throws, and null is returned.
                    item.Content = fileReader.ReadBytes((int)(item.FileEndBytes - item.FileStartBytes + 1));
                    if (item.Content != null)
                    {
                        for (int index = 0; index < item.Content.Length; index++)
                        {
                            item.Content[index] ^= datafile.Key;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                blError = true;
            }
            finally
            {
                // Closing the BinaryReader also closes the stream it wraps; calling Close and
                // Dispose again on a closed stream is allowed.
                if (fileReader != null)
                {
                    fileReader.Close();
                }

                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }

            if (blError == true)
            { return null; }
            else
            { return datafile; }

        }

        /// <summary>方法ReadDataFileFromBytes 从字节数组中读取数据文件</summary>
        /// <param name = "Src">数据文件内容</param>
        /// <returns>如果成功 则返回一个 datafile 对象 不成功则返回 null </returns>
        public DataFile ReadDataFileFromBytes(byte[] Src)
        {
            // Same parse as ReadDataFile, but over a MemoryStream wrapping Src. Unmasking works on
            // the new arrays that ReadBytes returns, so Src itself is not changed.
            if (Src == null)
            { return null; }

            DataFile datafile = new DataFile();
            MemoryStream memStream = null;
            BinaryReader fileReader = null;

            bool blError = false; //捕获异常

            try
            {
                memStream = new MemoryStream(Src);
                fileReader = new BinaryReader(memStream);

                datafile.OffsetBytes = fileReader.ReadInt64();

                datafile.FileCount = fileReader.ReadUInt32();

                datafile.Key = fileReader.ReadByte();

                while (fileReader.BaseStream.Position < datafile.OffsetBytes)
                {
                    SubFile subfile = new SubFile();

                    subfile.NameBytesCount = fileReader.ReadUInt32();

                    subfile.NameBytes = fileReader.ReadBytes((int)(subfile.NameBytesCount));
                    if (subfile.NameBytes != null)
                    {
                        for (int i = 0; i < subfile.NameBytes.Length; i++)
                        {
                            subfile.NameBytes[i] ^= datafile.Key;
                        }
                        subfile.Name = System.Text.Encoding.Default.GetString(subfile.NameBytes);
                    }
                    subfile.FileStartBytes = fileReader.ReadInt64();
                    subfile.FileEndBytes = fileReader.ReadInt64();

                    datafile.FileList.Add(subfile);
                }

                foreach (SubFile item in datafile.FileList)
                {
                    fileReader.BaseStream.Position = item.FileStartBytes;
                    item.Content = fileReader.ReadBytes((int)(item.FileEndBytes - item.FileStartBytes + 1));
                    if (item.Content != null)
                    {
                        for (int index = 0; index < item.Content.Length; index++)
                        {
                            item.Content[index] ^= datafile.Key;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                blError = true;
            }
            finally
            {
                if (fileReader != null)
                {
                    fileReader.Close();
                }

                if (memStream != null)
                {
                    memStream.Close();
                    memStream.Dispose();
                }
            }

            if (blError == true)
            { return null; }
            else
            { return datafile; }

        }




    }

}
