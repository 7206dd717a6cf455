/*
 * Holds the lottery setup in two fixed arrays: up to ten prices indexed by draw count, and
 * eighteen prize slots. Each CSV row starts with a type column: 1 fills a prize slot, 2 sets a
 * price, and any other value is ignored. The Add methods check ranges and log a warning on bad
 * input. The Get methods return null when the input is out of range or the slot was never filled.
 * A later row for the same slot replaces the earlier one.
 */
using BeldeTo;

namespace Game
{
    /// <summary>
    /// 糖果雨摇奖机所消耗货币
    /// </summary>
    public class TyLotteryPrice
    {
        public byte MoneyType;          //货币类型
        public int Price;             //价格
    }

    /// <summary>
    /// 糖果雨摇奖机所摇到物品
    /// </summary>
    public class TyLotteryItem
    {
        public ushort ItemID;
        public int ItemCount;
    }

    public static class LotteryInfo
    {
        /// <summary>
        /// Stored at draw count minus 1; for example, the price for ten draws sits at index 9.
        /// </summary>
        static TyLotteryPrice[] lotteryPrices = new TyLotteryPrice[10];
        static TyLotteryItem[] lotteryItems = new TyLotteryItem[18];

        /// <summary>
        /// 添加所使用的货币信息
        /// </summary>
        /// <param name="lotteryCount">抽取数量</param>
        /// <param name="price">货币信息</param>
        /// <returns>是否成功</returns>
        public static bool AddLotteryPrice(int lotteryCount, TyLotteryPrice price)
        {
            // Accepts draw counts 1 to 10; 0 or 11 logs a warning and returns false.
            if (lotteryCount > 0 && lotteryCount <= 10)
            {
                lotteryPrices[lotteryCount - 1] = price;
                return true;
            }
            UnityEngine.Debug.LogWarning("Invalid lottery count. LotteryCount:" + lotteryCount.ToString());
            return false;
        }

        /// <summary>
        /// 指定随包
        /// </summary>
        /// <param name="location">随包位置</param>
        /// <param name="item">随包</param>
        /// <returns>是否成功</returns>
        public static bool AddLotteryItem(int location, TyLotteryItem item)
        {
            // Accepts slots 0 to 17, matching the length of lotteryItems.
            if (location >= 0 && location < 18)
            {
                lotteryItems[location] = item;
                return true;
            }
            UnityEngine.Debug.LogWarning("Invalid lottery item location. Location:" + location.ToString());
            return false;
        }

        /// <summary>
        /// 指定货币信息
        /// </summary>
        /// <param name="lotteryCount">抽取数量</param>
        /// <returns>随包</returns>
        public static TyLotteryPrice GetLotteryPrice(int lotteryCount)
        {
            // Can still return null for a valid count that no row has set.
            if (lotteryCount > 0 && lotteryCount <= 10)
            {
                return lotteryPrices[lotteryCount - 1];
            }
            return null;
        }

        /// <summary>
        /// 指定随机道具
        /// </summary>
        /// <param name="location">随机道具位置</param>
        /// <returns>随机道具</returns>
        public static TyLotteryItem GetLotteryItem(int location)
        {
            if (location >= 0 && location < 18)
            {
                return lotteryItems[location];
            }
            return null;
        }

        public static void PrepareLoadFromFile(string FileName)
        {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }

        //LoadFromString.
        public static void LoadFromString(string Src)
        {
            string[][] grid = CSVUtil.SplitCSV(Src);

            TyLotteryItem lotteryItem = null;

            TyLotteryPrice lotteryPrice = null;

            int index = 0;

            int lotteryType = 0;
            int lotteryCount = 0;
            int lotteryLocation = 0;

            // Row 0 is the header. The arrays are not reset, so entries from a previous load stay
            // unless a row overwrites them.
            for (int j = 1; j < grid.Length; j++)
            {
                try
                {
                    index = 0;
                    // Type 1 rows read location, item ID and item count. Type 2 rows read draw
                    // count, money type and price.
                    lotteryType = int.Parse(grid[j][index++]);
                    if (lotteryType == 1)
                    {
                        lotteryItem = new TyLotteryItem();
                        lotteryLocation = int.Parse(grid[j][index++]);
                        lotteryItem.ItemID = ushort.Parse(grid[j][index++]);
                        lotteryItem.ItemCount = int.Parse(grid[j][index++]);
                        // The return value is ignored, so an out-of-range row only logs a warning
                        // and loading continues.
                        AddLotteryItem(lotteryLocation, lotteryItem);
                    }
                    else if (lotteryType == 2)
                    {
                        lotteryPrice = new TyLotteryPrice();
                        lotteryCount = int.Parse(grid[j][index++]);
                        lotteryPrice.MoneyType = byte.Parse(grid[j][index++]);
                        lotteryPrice.Price = int.Parse(grid[j][index++]);

                        AddLotteryPrice(lotteryCount, lotteryPrice);
                    }

                }
                finally
                {
                }

            }
        }
    }
}
