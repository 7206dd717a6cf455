/*
 * One file-list row: relative path, version, two write-time halves and size.
 */
namespace VersionUpdaterSpace
{
	/// <summary>
	/// 包含一个文件名称及其版本号的信息，用于资源下载和更新。
	/// 同时包含文件的修改时间和文件大小。
	/// </summary>
    public class TFileInfo
    {
        public string Name;
        public int Version;
        public string LastWritetime_High;
        public string LastWritetime_Low;
        public int Size;
        /// <summary>
        /// Retry counter kept in memory by the download loop; ToString leaves it out.
        /// </summary>
        public byte ErrorCount;
        public override string ToString()
        {
            return Name + "," + Version + "," + LastWritetime_High + "," + LastWritetime_Low + "," + Size;
        }		
    }
}
