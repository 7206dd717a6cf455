/*
 * Plain data record for one language: a name, a byte ID and two string fields.
 */
namespace GUIGlobal
{
    public class LanguageType
    {
        public string LanguageName;
        public byte L_ID;
        public string Packet;
        public string PcSourcePath;
    }
}
