/*
 * Drives the hall's shop, bag, lottery, achievement, gift-code, vitality and pay features the way
 * a player would, through the game's static caches and events. After each action the test waits on
 * Engine.RunUntil until the server's answer has changed those caches, then checks gold, bag
 * contents or on-screen text. The constructor logs a new account in for every test, so every test
 * starts from the same balance with nothing bought. The Gold, InBag and Buy helpers read and
 * change that player's state through the caches the game itself uses. The gold totals below come
 * from the prices the assertions fix: a horn costs 100 and the starter pack 300.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameUI;
using GUIGlobal;
using UICache;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The hall's shop, bag, lottery, achievements, activities and pay, through the game's own caches and
    /// events, against the server stand-in. Each test plays a new player (1000 gold, no cash).</summary>
    public class CommerceTests : MessagesTest
    {
        /// <summary>
        /// Item IDs from the game's item table. Using the starter pack puts the archer item in the
        /// bag.
        /// </summary>
        const ushort Horn = 9911, StarterPack = 5001, Archer = 10003;   // tb_Things
        /// <summary>
        /// Counts the accounts made in this run. xUnit builds a new instance for each test, so the
        /// constructor's increment gives each test its own account, commerce1, commerce2 and so on.
        /// </summary>
        static int players;
        public CommerceTests()
        {
            // Login counts as done once the daily sign-in award reads as claimable, which the
            // gift-code test relies on when it claims that award.
            EnterHall("commerce" + ++players, "Buyer" + players, () => DayAwardCache.SignAwardFlag == AwardFlag.CanGet);
        }

        static int Gold
        {
            get { return GameGloble.PlayerInfo.Gold; }
        }

        static HallItem InBag(ushort id)
        {
            // Null when the player holds none of the item. The tests use this both to wait for a
            // purchase to land and to see a used or sold item gone.
            return HallConsumBagCache.HallBagConsums.FirstOrDefault(item => item.ID == id);
        }

        static void Buy(ushort id)
        {
            // Gold is read before buying so the wait can require both effects: the item in the bag
            // and the balance lowered. If the item is already held, only the gold drop shows that
            // the purchase has come back.
            int gold = Gold;
            HallConsumShopCache.BuyHallConsum(HallItemsCache.FindHallItem(id), false, 1);
            Engine.RunUntil(() => InBag(id) != null && Gold < gold);
        }

        [Fact]
        public void AThingBoughtWithGoldLandsInTheBagAndACashBuyIsRefusedWithItsText()
        {
            bool lacksCash = false;
            HallConsumShopCache.OnLackVirtualCoin = () => lacksCash = true;
            HallConsumShopCache.BuyHallConsum(HallItemsCache.FindHallItem(Horn), false, 2);
            Engine.RunUntil(() => InBag(Horn) != null);

            // Two horns at 100 each: 1000 - 200 = 800. HornCount is the bag's horn total, also 2
            // here.
            Assert.Equal(800, Gold);
            Assert.Equal(2, InBag(Horn).Count);
            Assert.Equal(2, HallConsumBagCache.HornCount);

            HallConsumShopCache.BuyHallConsum(HallItemsCache.FindHallItem(Horn), true, 1);
            // Checked without running the engine, so the missing cash is detected inside
            // BuyHallConsum itself, before any answer arrives; a new player has 0 cash.
            Assert.True(lacksCash);
            Assert.Equal(0, GameGloble.PlayerInfo.Cash);
        }

        [Fact]
        public void AUsedPackGivesItsGoldAndThingsAndASoldThingItsRecyclingPrice()
        {
            Buy(Horn);
            Buy(StarterPack);

            HallConsumBagCache.UseConsum(InBag(StarterPack));
            Engine.RunUntil(() => InBag(Archer) != null);
            // Start from 1000, take 100 for the horn and 300 for the pack, then add the 100 gold
            // the pack holds: 700. Using the pack consumes it, so it leaves the bag.
            Assert.Equal(1000 - 100 - 300 + 100, Gold);
            Assert.Null(InBag(StarterPack));

            HallConsumBagCache.SellConsum(InBag(Horn), 1);
            // Selling the only horn empties its bag slot. Gold is waited for separately and rises
            // by the recycling price of 50, from 700 to 750.
            Engine.RunUntil(() => InBag(Horn) == null);
            Engine.RunUntil(() => Gold == 700 + 50);
        }

        [Fact]
        public void TheFreeWoodenBoxIsCountedDownAndTheNextIsPaidEachPrizeLandingInTheBag()
        {
            Assert.Equal(100, LotteryCache.WoodenBoxPrice);   // the prices come with the player
            UILotteryGlobal.HallGUIOnClickLotteryButton();     // the dice board: prizes of tb_lottery, one free silver die
            Assert.Equal(Horn, UILotteryGlobal.NormalLotteryItem[0].ItemID);
            Assert.Equal(1, UILotteryGlobal.SilverCount);
            Assert.Equal(0, UILotteryGlobal.GoldCount);

            List<HallItem> prizes = null;
            LotteryCache.OnGetPrizes = got => prizes = new List<HallItem>(got);
            // The first wooden box is free: gold stays at 1000, two boxes remain and the countdown
            // to the next free box is running.
            LotteryCache.DoLottery(LotteryType.Lottery_Wood);
            Engine.RunUntil(() => prizes != null);
            Assert.Equal(1000, Gold);
            Assert.Equal(2, LotteryCache.WoodenBoxCount);
            Assert.True(LotteryCache.WoodenBoxTimeSpan.TotalSeconds > 0);
            Assert.NotNull(InBag((ushort)prizes[0].ID));

            // Totals every count in the bag, so the next prize is seen even when it stacks onto an
            // item the player already holds.
            int inBag = HallConsumBagCache.HallBagConsums.Sum(item => item.Count);
            prizes = null;
            LotteryCache.DoLottery(LotteryType.Lottery_Wood);
            Engine.RunUntil(() => prizes != null);
            // With the free box on its countdown, the second draw is paid at WoodenBoxPrice: 1000
            // - 100 = 900.
            Assert.Equal(900, Gold);
            Assert.Equal(inBag + 1, HallConsumBagCache.HallBagConsums.Sum(item => item.Count));
        }

        [Fact]
        public void TheHallsSilverDieStopsOnThePrizeOfTheFreeWoodenBoxWhichTheChestShowsAndTheBagHolds()
        {
            Engine.Hall();
            UILotteryGlobal.HallGUIOnClickLotteryButton();   // the hall's dice lottery button
            LotteryControl dice = (LotteryControl)EngineLoop.OpenPrefab(typeof(LotteryControl));
            // 0.2 s of engine time lets the freshly opened board set itself up before its handlers
            // are called.
            EngineLoop.Run(0.2f);
            dice.gameObject.SendMessage("OnClickSwitchDice", null, SendMessageOptions.RequireReceiver);            // from the gold die to the silver one
            dice.gameObject.SendMessage("SliverdrawFunction", null, SendMessageOptions.RequireReceiver);
            Engine.RunUntil(() => dice.IsInvoking("OpenChest"));   // the die has stopped on its cell
            // Waiting for the invoke to be scheduled and then to end means the scheduled OpenChest
            // has run once.
            Engine.RunUntil(() => !dice.IsInvoking("OpenChest"));
            TweenScale ingot = GameObject.Find("GoldIngot").GetComponent<TweenScale>();
            dice.gameObject.SendMessage("Step1", ingot, SendMessageOptions.RequireReceiver);   // the ingot's tween has ended
            UILabel gift = GameObject.Find("GiftThingsName").GetComponent<UILabel>();
            // The prize text is filled in only after the answer arrives, so the label is polled
            // until it is no longer empty.
            Engine.RunUntil(() => gift.text != string.Empty);

            LotteryItem cell = UILotteryGlobal.NormalLotteryItem[UILotteryGlobal.NormalDiceLocation];
            // NormalDiceLocation is the cell the die stopped on. That cell's item is the one
            // announced with count 1 and the one in the bag, and gold is untouched because the
            // silver die was free.
            Assert.Equal(cell.Itemname + " * 1", gift.text);
            Assert.NotNull(InBag(cell.ItemID));
            Assert.Equal(1000, Gold);
            // Destroyed so that later tests do not find this board's objects through
            // GameObject.Find.
            UnityEngine.Object.Destroy(dice.gameObject);
        }

        [Fact]
        public void AHeroFromThePackReachesItsAchievementWithScoreGoldAndATitleThatIsPutOn()
        {
            // Buying and using the pack: -300 for the pack, +100 gold from it, plus the archer,
            // leaving 800.
            Buy(StarterPack);
            HallConsumBagCache.UseConsum(InBag(StarterPack));
            Engine.RunUntil(() => InBag(Archer) != null);
            UIAchievementGlobal.GUIOnUseTitle(2);   // not owned yet: refused

            // Using the archer item adds the hero and completes achievement 18, whose reward
            // includes title 2.
            HallConsumBagCache.UseConsum(InBag(Archer));
            Engine.RunUntil(() => UIPlayerGlobal.OwnTitleIDList.Contains(2));
            // Achievement flags are indexed from zero, so achievement 18 sits at index 17.
            Assert.Equal(1, GameGloble.PlayerInfo.AchivementFlags[18 - 1]);
            Assert.Equal(10, UIPlayerGlobal.TheHallPersonalInfo.PlayerAchievementScore);
            // Owning a title does not put it on; no title is worn yet.
            Assert.Equal(0, UIAchievementGlobal.CurUseTitle);
            // 1000 - 300 + 100 + 300 = 1100. The achievement's 300 gold can arrive after the
            // title, hence this separate wait.
            Engine.RunUntil(() => Gold == 1000 - 300 + 100 + 300);
            Assert.Equal(300, UIPlayerGlobal.GetTitle.Last().LastStepReward);   // what the achievement's notice shows

            // The same call that was refused at the start now succeeds, because title 2 is owned.
            UIAchievementGlobal.GUIOnUseTitle(2);
            Engine.RunUntil(() => UIAchievementGlobal.CurUseTitle == 2);

            // with Adventurer owned too, the title worn is the second: the title screen opens on it
            UIAchievementGlobal.PlayerOwnTitle.Insert(0, new TitleInfo { ID = 1, TitleName = "Adventurer" });
            Component titles = null;
            // ExceptionsWhile collects anything thrown while the title screen opens and draws one
            // frame at 30 fps; the list must be empty.
            Assert.Empty(Engine.ExceptionsWhile(() => { titles = EngineLoop.OpenPrefab(typeof(Hall_Title)); EngineLoop.Frame(1f / 30f); }));
            // Row names count from 000, so 001Title is the second owned title: title 2, the one
            // worn.
            Assert.True(GameObject.Find("001Title").activeSelf);
            UnityEngine.Object.Destroy(titles.gameObject);
        }

        [Fact]
        public void AGiftCodeIsRefusedWhenUnknownTakenOnceThenUsedAndTheSignInOnceADay()
        {
            GiftSerialNumberError? error = null;
            DayAwardCache.OnGiftSerialNumberError = e => error = e;
            DayAwardCache.GetGiftBySerialNumber("NOSUCHCODE");
            // An unknown code is reported through the error callback, not thrown.
            Engine.RunUntil(() => error == GiftSerialNumberError.SerialNumberError);

            DayAwardCache.GetGiftBySerialNumber("WELCOME2026");
            // The welcome code gives 200 gold and a horn: 1000 + 200 = 1200.
            Engine.RunUntil(() => Gold == 1200 && InBag(Horn) != null);
            DayAwardCache.GetGiftBySerialNumber("welcome2026");
            // Entered again in lower case, the code is refused as already used, so codes match
            // without regard to case.
            Engine.RunUntil(() => error == GiftSerialNumberError.Used);

            DayAwardCache.GetSignAward();
            // The sign-in award adds another 200, making 1400, and counts the first signed day.
            Engine.RunUntil(() => DayAwardCache.SignAwardFlag == AwardFlag.Got);
            Assert.Equal(1400, Gold);
            Assert.Equal(1, DayAwardCache.SignAwardGotDays);
        }

        [Fact]
        public void AShopMissionOfVitalityIsClaimedOnce()
        {
            Buy(Horn);
            // A shop purchase advances mission 2, kept at index 1, to 1.
            Engine.RunUntil(() => UIPlayerGlobal.VitalityProgress[1] == 1);

            UIEvent.OnGetVitalityBoxOrMission(2);
            // 255 marks the mission as claimed. Its reward is 50 gold (900 + 50) and 5 vitality.
            Engine.RunUntil(() => UIPlayerGlobal.VitalityProgress[1] == 255);
            Engine.RunUntil(() => Gold == 900 + 50 && UIPlayerGlobal.PlayerVitality == 5);
            // Claiming mission 2 again and claiming the unfinished mission 1 must change nothing.
            // The 0.5 s run gives any answer time to arrive before gold is checked.
            UIEvent.OnGetVitalityBoxOrMission(2);
            UIEvent.OnGetVitalityBoxOrMission(1);   // not done
            EngineLoop.Run(0.5f);
            Assert.Equal(950, Gold);
        }

        [Fact]
        public void APayAttemptOnTheShopsPayPageIsAnsweredUnpaidAndCashStays()
        {
            Engine.Hall();
            ShopInfoControl shop = (ShopInfoControl)EngineLoop.OpenPrefab(typeof(ShopInfoControl));
            EngineLoop.Run(0.5f);
            // The Coin headline switches the shop to its pay page, whose first entry is named
            // 000Pay.
            shop.OnClickHeadLine("Coin");
            shop.OnClickPay(GameObject.Find("000Pay"));
            Engine.RunUntil(() => messages.Contains("In-app billing is not available on this device."));

            // A random key is still made for the attempt, while cash stays at 0.
            Assert.False(string.IsNullOrEmpty(UIPayGlobal.RandomKey));
            Assert.Equal(0, GameGloble.PlayerInfo.Cash);
            UnityEngine.Object.Destroy(shop.gameObject);
        }
    }
}
