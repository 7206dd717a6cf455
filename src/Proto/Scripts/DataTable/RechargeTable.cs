/*
 * Loads recharge entries from CSV text into a static list in file order and filters them by
 * purchase channel. LoadFromString clears the list and skips the header. It builds each TyRecharge
 * with an object initializer whose assignments run top to bottom, so the running index k maps the
 * 14 columns in field order. A row with a missing or unparsable cell is dropped silently.
 */
using System;
using System.Collections.Generic;
using BeldeTo;
namespace Game
{
    /// <summary>
    /// 充值项 (tb_recharges.csv): ID, Channel (购买渠道, SDKManager.GetChannel), Flag (商店的商品ID),
    /// Type (PayType), Price, BaseVc (买到的点券), VC (给的点券, 含奖励), appId, wareId, notifyUrl,
    /// priKey, Describe, OriginalCostorCardID (月卡的月卡ID), SubText
    /// </summary>
    public class TyRecharge
    {
        public UInt16 ID;
        public int Channel;
        public string Flag;
        public byte Type;
        public int Price;
        public int BaseVc;
        public int VC;
        public string appId;
        public string wareId;
        public string notifyUrl;
        public string priKey;
        public string Describe;
        public int OriginalCostorCardID;
        public string SubText;
    }

    public static class RechargeList
    {
        /// <summary>
        /// Nothing checks IDs, so duplicates are all kept.
        /// </summary>
        private static List<TyRecharge> Recharges = new List<TyRecharge>();

        /// <summary>某购买渠道出售的充值项</summary>
        public static List<TyRecharge> FindPurchaseInfoByChannel(int Channel)
        {
            // A new list is built on each call, in file order, and is empty when the channel has
            // no entries. The TyRecharge objects in it are the shared ones from the table.
            List<TyRecharge> result = new List<TyRecharge>();
            foreach (TyRecharge item in Recharges)
            {
                if (item.Channel == Channel)
                    result.Add(item);
            }
            return result;
        }
        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }
        public static void LoadFromString(string Src)
        {
            string[][] SplitResult = CSVUtil.SplitCSV(Src);
            Recharges.Clear();
            for (int i = 1; i < SplitResult.Length; ++i)
            {
                try
                {
                    int k = 0;
                    // The entry is added only after every cell has parsed, so a failure anywhere
                    // leaves no partial entry.
                    Recharges.Add(
                        new TyRecharge()
                        {
                            ID = UInt16.Parse(SplitResult[i][k++]),
                            Channel = int.Parse(SplitResult[i][k++]),
                            Flag = SplitResult[i][k++],
                            Type = Byte.Parse(SplitResult[i][k++]),
                            Price = int.Parse(SplitResult[i][k++]),
                            BaseVc = int.Parse(SplitResult[i][k++]),
                            VC = int.Parse(SplitResult[i][k++]),
                            appId = SplitResult[i][k++],
                            wareId = SplitResult[i][k++],
                            notifyUrl = SplitResult[i][k++],
                            priKey = SplitResult[i][k++],
                            Describe = SplitResult[i][k++],
                            OriginalCostorCardID = int.Parse(SplitResult[i][k++]),
                            SubText = SplitResult[i][k++],
                        });
                }
                catch
                { }
            }
        }
    }
}
