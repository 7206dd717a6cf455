/*
 * This code fills the lottery board and dice counts from the prize table, the hall item cache and
 * LotteryCache. It sends a roll to LotteryCache and moves the dice to the cell of the first prize
 * won. OnInitLottery must run before OnPrizes, because OnPrizes returns early while
 * NormalLotteryItem is still null.
 */
using System.Collections.Generic;
using GUIGlobal;
using UICache;

namespace GameUI
{
    /// <summary>
    /// 骰子摇奖机 (LotteryControl): 奖品格 (tb_lottery, Game.LotteryInfo) 与骰子数, 摇骰子即开箱:
    /// 银骰子 = 免费木箱, 金骰子 = 金箱 (钻石), 开出的奖品所在格为骰子停下的位置
    /// </summary>
    public static class UILotteryEvent
    {
        const int BoardSize = 18;

        /// <summary>UILotteryGlobal.OnInitLottery: 奖品格 (金银骰子同一张表) 与骰子数</summary>
        public static void OnInitLottery()
        {
            // Both arrays hold the very same LotteryItem objects, so editing a cell through one
            // array also changes it in the other.
            UILotteryGlobal.GoldLotteryItem = new LotteryItem[BoardSize];
            UILotteryGlobal.NormalLotteryItem = new LotteryItem[BoardSize];
            for (int i = 0; i < BoardSize; i++)
            {
                LotteryItem item = new LotteryItem();
                Game.TyLotteryItem prize = Game.LotteryInfo.GetLotteryItem(i);
                // A missing prize row or an unknown item leaves the cell as a default LotteryItem,
                // so the board always has 18 entries.
                HallItem thing = prize == null ? null : HallItemsCache.FindHallItem(prize.ItemID);
                if (thing != null && thing.Item != null)
                {
                    // Only consumables carry a description and class; any other item gets an empty
                    // description and class 0.
                    HallConsum consum = thing.Item as HallConsum;
                    item.ItemID = prize.ItemID;
                    item.ItemCount = prize.ItemCount;
                    item.Itemname = thing.Item.Name;
                    item.ItemDes = consum != null ? consum.Describe : string.Empty;
                    item.IconID = (ushort)thing.Item.IconID;
                    item.ItemClass = consum != null ? consum.Class : (byte)0;
                }
                UILotteryGlobal.GoldLotteryItem[i] = item;
                UILotteryGlobal.NormalLotteryItem[i] = item;
            }
            UpdateDiceCount();
        }

        /// <summary>银骰子: 现在可开的免费木箱 (一次一个, 之后倒计时); 金骰子: 钻石够开几次金箱</summary>
        static void UpdateDiceCount()
        {
            // There is at most one silver die: the count is 1 only when the wooden-box countdown
            // has reached zero and at least one box remains.
            UILotteryGlobal.SilverCount = LotteryCache.WoodenBoxTimeSpan.TotalSeconds <= 0 && LotteryCache.WoodenBoxCount > 0 ? 1 : 0;
            // This uses integer division, so 250 cash at a price of 100 gives 2 gold dice; a price
            // of 0 or less gives 0 and never divides.
            UILotteryGlobal.GoldCount = LotteryCache.GoldBoxPrice > 0 ? UIPlayerGlobal.TheHallPersonalInfo.PlayerCash / LotteryCache.GoldBoxPrice : 0;
        }

        /// <summary>UILotteryGlobal.OnDoLottery: 1 金骰子 (金箱), 0 银骰子 (木箱)</summary>
        public static void OnDoLottery(int LotteryType)
        {
            // Any value other than 1 opens a wooden box.
            LotteryCache.DoLottery(LotteryType == 1 ? UICache.LotteryType.Lottery_Gold : UICache.LotteryType.Lottery_Wood);
        }

        /// <summary>开箱得到的奖品: 摇奖机开着时, 骰子停在它的格上</summary>
        public static void OnPrizes(ushort[] ItemIDs)
        {
            // ItemIDs must not be null, because its Length is read here.
            if (UILotteryGlobal.theLotteryControl == null || UILotteryGlobal.NormalLotteryItem == null || ItemIDs.Length == 0)
            {
                return;
            }
            // Only the first prize places the dice. If its ID sits in several cells the last match
            // wins, and if no cell matches the previous locations stay.
            for (byte i = 0; i < BoardSize; i++)
            {
                if (UILotteryGlobal.NormalLotteryItem[i].ItemID == ItemIDs[0])
                {
                    UILotteryGlobal.GoldDiceLocation = i;
                    UILotteryGlobal.NormalDiceLocation = i;
                }
            }
            // The counts are refreshed before ResultOfDraw runs, so they already reflect the draw.
            UpdateDiceCount();
            UILotteryGlobal.ResultOfDraw();
        }
    }
}
