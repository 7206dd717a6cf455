/*
 * Static hub for the lottery screen. It stores prices, counts, dice positions and item tables,
 * raises events when the GUI acts, and passes game updates to the registered LotteryControl. The
 * HallGUI and LotteryOn methods only raise events, so they do nothing until a handler is attached.
 * ResultOfDraw and GlobalUpdateLotteryCount go the other way and are skipped while
 * theLotteryControl is null.
 */
using UnityEngine;
using GameCtrl;
using BeldeTo;
namespace GUIGlobal
{
    public class LotteryItem
    {
        public ushort ItemID;
        public int ItemCount;
        public string Itemname;
        public string ItemDes;
        public ushort IconID;
        public byte ItemClass;
    }
    public class LotteryPrice
    {
        public byte MoneyType;
        public int Price;
    }
    public class UILotteryGlobal : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned before ResultOfDraw or GlobalUpdateLotteryCount can reach the screen;
        /// while it is null, both calls do nothing.
        /// </summary>
        public static LotteryControl theLotteryControl;

        public static int SilverLotPrice = 400;
        public static int SingleGoldLotPrice = 230;
        public static int TenGoldLotPrice = 2070;
        public static int SilverCount;
        public static int GoldCount;

        public static int SilverTimeSecond;
        public static System.DateTime UpdateSecondTime;

        public static byte GoldDiceLocation;
        public static byte NormalDiceLocation;
        public static uint LotteryIntegeration;
        public static LotteryItem[]  GoldLotteryItem;
        public static LotteryItem[] NormalLotteryItem;
        public static LotteryPrice[]  LotteryPrices;

        public static event OnNormalEvent OnClickLotteryBtn;
        public static event OnIntEvent OnDoLottery;
        public static event OnNormalEvent OnInitLottery;
        public static void HallGUIOnClickLotteryButton()
        {
            // Init handlers run before click handlers, so OnClickLotteryBtn subscribers see
            // whatever OnInitLottery subscribers prepared.
            if (OnInitLottery != null)
            {
                OnInitLottery();
            }
            if (OnClickLotteryBtn != null)
            {
                OnClickLotteryBtn();
            }
        }

        public static void LotteryOnStartDraw(int LotteryType)
        {
            if (OnDoLottery != null)
            {
                // The draw type is passed through unchanged; this method does no range check on
                // it.
                OnDoLottery(LotteryType);
            }
        }
        public static void ResultOfDraw()
        {
            if (theLotteryControl != null)
            {
                theLotteryControl.GetDrawResult();
            }
        }

        public static void GlobalUpdateLotteryCount()
        {
            if (theLotteryControl != null)
            {
                theLotteryControl.UpdateDrawdata();
            }
        }
    }
}
