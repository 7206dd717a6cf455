/*
 * Loads gift-pack promotions from language-pack CSV text into a static list kept in file order.
 * LoadNameFromString clears the list and skips the header row. It reads six fixed columns, then
 * collects every remaining nonempty cell as an item text. A row that fails to parse is dropped
 * without any log.
 */
using System;
using System.Collections.Generic;
using BeldeTo;
namespace Game
{
    /// <summary>
    /// 礼包促销 (语言包, tb_GiftPacks.csv): ID, type (2: 打折的英雄皮肤), IconID, name,
    /// OriginalPrice, NowPrice, 然后是礼包中各物品的文字, 每列一个.
    /// </summary>
    public class TyPromotion
    {
        public int ID;
        public byte type;
        public int IconID;
        public string name;
        public int OriginalPrice;
        public int NowPrice;
        public List<string> Items = new List<string>();
    }

    public static class GamePromotions
    {
        private static List<TyPromotion> Promotions = new List<TyPromotion>();
        public static List<TyPromotion> GetPromotion()
        {
            // Returns the live list, not a copy, and a later load clears and refills that same
            // list.
            return Promotions;
        }
        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFileByPath(FileName, LoadNameFromString);
        }
        public static void LoadNameFromString(string Src)
        {
            string[][] SplitResult = CSVUtil.SplitCSV(Src);
            Promotions.Clear();
            for (int i = 1; i < SplitResult.Length; ++i)
            {
                try
                {
                    int k = 0;
                    TyPromotion promotion = new TyPromotion();
                    promotion.ID = int.Parse(SplitResult[i][k++]);
                    promotion.type = Byte.Parse(SplitResult[i][k++]);
                    promotion.IconID = int.Parse(SplitResult[i][k++]);
                    promotion.name = SplitResult[i][k++];
                    promotion.OriginalPrice = int.Parse(SplitResult[i][k++]);
                    promotion.NowPrice = int.Parse(SplitResult[i][k++]);
                    // Every cell from the seventh onward is an item. E.g. a row of 9 cells whose
                    // eighth cell is empty yields items from the seventh and ninth cells only.
                    for (; k < SplitResult[i].Length; k++)
                    {
                        if (!string.IsNullOrEmpty(SplitResult[i][k]))
                            promotion.Items.Add(SplitResult[i][k]);
                    }
                    // There is no ID check, so rows with the same ID are all kept.
                    Promotions.Add(promotion);
                }
                catch
                { }
            }
        }
    }
}
