/*
 * Writes a recording to disk on a worker thread. StartSave turns each MessageRecord into a 4-byte
 * RecordTime followed by its raw message bytes, gzips the result, puts the prepared header bytes
 * in front and writes it all to a new file. The list and header belong to the caller, are held by
 * reference, and are cleared once the write attempt ends. An exception in the save step goes to
 * OnDebugError as text, and OnFinish is raised afterwards in either case.
 */
#region Using
    using System.IO;
    using BeldeTo;
    using System.Collections.Generic;
    using Game;
    using System;
#endregion
namespace SaveRecorderThreadSpace
{
    public class TSaveRecorderThread
    {
        #region 保存线程委托
            /// <summary>
            /// Both delegates run on the thread executing StartSave, not on the thread that built
            /// this object.
            /// </summary>
            public NormalEvent OnFinish;
            public StringEvent OnDebugError;
        #endregion

        #region 保存线程变量
            /// <summary>
            /// 文件路径
            /// </summary>
            string path;
            /// <summary>
            /// 录像信息
            /// </summary>
            List<MessageRecord> MessageList;
            /// <summary>
            /// 录像头数据
            /// </summary>
            List<Byte> FileHeadByteList;

        #endregion
        /// <summary>
        /// Stores references only; the lists are not copied, so StartSave sees any change the
        /// caller makes to them.
        /// </summary>
        public TSaveRecorderThread(
            string ThisPath,
            List<MessageRecord> ThisMessageList,
            List<Byte> ThisFileHeadByteList)
        {
            path = ThisPath;
            MessageList = ThisMessageList;
            FileHeadByteList = ThisFileHeadByteList;
        }

        /// <summary>
        /// 开始保存录像数据为本地文件
        /// </summary>
        public void StartSave()
        {
            FileStream TempFileStream = null;
            try
            {
                // CreateNew throws if the file already exists; that exception lands in the catch
                // and nothing is written.
                TempFileStream = new FileStream(path, FileMode.CreateNew);
                //将录像数据序列化为byte[]-开始
                List<Byte> TempList = new List<byte>();
                for (Int32 i = 0; i < MessageList.Count; i++)
                {
                    // Each record is the float time followed by the message, whose own first two
                    // bytes carry its length, as GameRecorder.LoadAndPlay expects.
                    TempList.AddRange(BitConverter.GetBytes(MessageList[i].RecordTime));
                    TempList.AddRange(MessageList[i].MessageBuffer);
                }
                Byte[] TempBuffer = TempList.ToArray();
                //压缩录像数据
                TempBuffer = ZipBytes(TempBuffer);
                Byte[] ByteBuffer = FileHeadByteList.ToArray();
                Byte[] LastBuffer = new Byte[TempBuffer.Length + ByteBuffer.Length];
                ByteBuffer.CopyTo(LastBuffer, (Int32)0);
                TempBuffer.CopyTo(LastBuffer, ByteBuffer.Length);
                // Header first, then the compressed records, matching the order LoadAndPlay reads
                // them.
                TempFileStream.Write(LastBuffer, 0, LastBuffer.Length);
                //将录像数据序列化为byte[]-结束
            }
            catch (Exception Ex)
            {
                if (OnDebugError != null)
                {
                    OnDebugError("SaveVideo error: " + Ex.Message);
                }
            }
            if (TempFileStream != null)
            {
                TempFileStream.Close();
            }
            // Clearing runs after a failure too, so a failed save still empties the recording.
            MessageList.Clear();
            FileHeadByteList.Clear();
            if (OnFinish != null)
            {
                OnFinish();
            }
        }

        //压缩字节数组
        static Byte[] ZipBytes(Byte[] binary)
        {
            // GZip level 9 into memory; Close completes the stream before ToArray.
            MemoryStream ms = new MemoryStream();
            ICSharpCode.SharpZipLib.GZip.GZipOutputStream gs = new ICSharpCode.SharpZipLib.GZip.GZipOutputStream(ms);
            //9为最大的压缩量
            gs.SetLevel(9);
            gs.Write(binary, 0, binary.Length);
            gs.Close();
            return ms.ToArray();
        }

        //解压缩字节数组
        static Byte[] UnZipBytes(Byte[] binary)
        {
            MemoryStream ms = new System.IO.MemoryStream(binary);
            ICSharpCode.SharpZipLib.GZip.GZipInputStream gzip = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(ms);
            MemoryStream output = new MemoryStream();
            Byte[] bytes = new Byte[4096];
            while (true)
            {
                Int32 length = gzip.Read(bytes, 0, bytes.Length);
                if (length <= 0)
                    break;
                output.Write(bytes, 0, length);
            }
            return output.ToArray();
        }
    }
}
