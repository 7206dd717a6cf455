/*
 * Loads UI label texts from CSV into a static dictionary keyed by ID. The dictionary is filled by
 * the LoadFromString callback that PrepareLoadFromFile passes to FileLoader, and FindText returns
 * null for unknown IDs.
 */
using System;
using System.Collections.Generic;
using BeldeTo;
namespace Game
{
    /// <summary>界面文字 (tb_text_label.csv): ID, Text; UILabel.TextID shows these</summary>
    public class TyGameUIText
    {
        public UInt16 ID;
        public string Text;
    }

    public static class GameUIText
    {
        private static Dictionary<UInt16, TyGameUIText> Texts = new Dictionary<ushort, TyGameUIText>();
        private static bool AddText(TyGameUIText text)
        {
            if (!Texts.ContainsKey(text.ID))
            {
                Texts.Add(text.ID, text);
                return true;
            }
            return false;
        }
        public static TyGameUIText FindText(UInt16 id)
        {
            TyGameUIText ret = null;
            Texts.TryGetValue(id, out ret);
            return ret;
        }
        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }
        /// <summary>
        /// The dictionary is not cleared here. A second load adds only new IDs and keeps the
        /// earlier text for IDs already present.
        /// </summary>
        public static void LoadFromString(string Src)
        {
            string[][] SplitResult = CSVUtil.SplitCSV(Src);
            // Starts at 1 to skip the header. Rows with fewer than two cells or an unparsable ID
            // are dropped by the catch.
            for (int i = 1; i < SplitResult.Length; ++i)
            {
                try
                {
                    int k = 0;
                    AddText(
                        new TyGameUIText()
                        {
                            ID = UInt16.Parse(SplitResult[i][k++]),
                            Text = SplitResult[i][k++],
                        });
                }
                catch
                { }
            }
        }
    }
}
