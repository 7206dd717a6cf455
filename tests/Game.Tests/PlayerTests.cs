/*
 * Checks that the player's own hall settings survive a new login. Each test changes something
 * through UIEvent calls or screen methods, waits on Engine.RunUntil for the server's reply to
 * reach the static caches, then logs out and back in with LogInAgain. Before logging in again, the
 * tests clear or reset the cached value, so the wait passes only when the login data fill it
 * again. AfterTheServerAnswered acts as a barrier: by the time its query is answered, a refused
 * request has been answered too. The equipment and options tests check local files instead of the
 * server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameUI;
using GUIGlobal;
using UICache;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The player's own jobs of the hall (info, heroes and weapons, talents, magic stones, options) through the
    /// game's UI events and caches, against the server stand-in.</summary>
    public class PlayerTests : MessagesTest
    {
        /// <summary>
        /// The current player's account name, kept so LogInAgain logs the same account back in.
        /// </summary>
        string account;

        /// <summary>A new account and its player in the hall, with the tables the login screen prepares; the last
        /// thing sent at login (the stone pages) has come.</summary>
        void NewPlayer(string accountName, string name)
        {
            // The hero shop and talent tables are prepared as the login screen would prepare them,
            // before anything reads them.
            UIService.UpdateHeroShop();
            UIService.InitializeTalents();
            account = accountName;
            // Reset so the wait below is met only when this login's stone pages arrive, not by a
            // count left over from an earlier test.
            GameGloble.PlayerInfo.MagicSlateCount = 0;
            EnterHall(account, name, () => GameGloble.PlayerInfo.MagicSlateCount > 0);
        }

        /// <summary>Logs out and in again: what the server kept comes back.</summary>
        void LogInAgain()
        {
            Leave();
            // Both values are emptied so the wait needs the new login's player info and stone
            // pages. With the old values left in place it would pass at once.
            UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName = "";
            GameGloble.PlayerInfo.MagicSlateCount = 0;
            UIEvent.OnLogin(account, Password);
            Engine.RunUntil(() => UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName != "" && GameGloble.PlayerInfo.MagicSlateCount > 0);
        }

        /// <summary>A request answered after the ones sent before it: when it is back, those have been dealt with.</summary>
        void AfterTheServerAnswered()
        {
            // Cleared so that only this query's own answer fills the list again.
            UIPlayerGlobal.TheHallPersonalInfo.TheMapFightInfo.Clear();
            UIEvent.OnQueryMapHistory();
            Engine.RunUntil(() => UIPlayerGlobal.TheHallPersonalInfo.TheMapFightInfo.Count > 0);
        }

        [Fact]
        public void ANewHeadAndANameBoughtWithTheNameCardAreKept()
        {
            NewPlayer("infotest1", "InfoOne");
            // A new player starts with one name card, which a rename uses up.
            Assert.Equal(1, HallConsumBagCache.NameCardCount);

            UIEvent.OnChangeIcon(5);
            UIEvent.OnChangeName("InfoNew");
            // The icon change was sent before the rename, so it has been answered by the time the
            // new name shows.
            Engine.RunUntil(() => UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName == "InfoNew");
            Assert.Equal(5, UIPlayerGlobal.TheHallPersonalInfo.PlayerFaceID);
            Assert.Equal(0, HallConsumBagCache.NameCardCount);
            Assert.Contains(UIGlobal.GetMessageStr(UITxtInfo.ChangeNameSuccess), messages);

            // the info page's first-win buff, which a new player has not yet: its details open
            GameObject info = EngineLoop.OpenPrefab(typeof(PersonnalInfoControl)).gameObject;
            // 0.2 s lets the info screen build itself before the check box opens the buff list.
            EngineLoop.Run(0.2f);
            info.SendMessage("OnClickCheckBox", GameObject.Find("PersonalCheckBox1"), SendMessageOptions.RequireReceiver);
            // Collects anything thrown while the buff entry is clicked. For a player who has no
            // buff yet, the details must still open without error.
            List<string> errors = Engine.ExceptionsWhile(
                () => info.SendMessage("OnClickBuffItem", GameObject.Find("000BuffInfo"), SendMessageOptions.RequireReceiver));
            // The screen is destroyed before the assertion, so a failure does not leave it open
            // for later tests.
            UnityEngine.Object.DestroyImmediate(info);
            Assert.Empty(errors);

            LogInAgain();
            Assert.Equal("InfoNew", UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName);
            Assert.Equal(5, UIPlayerGlobal.TheHallPersonalInfo.PlayerFaceID);
            Assert.Equal(0, HallConsumBagCache.NameCardCount);
            AfterTheServerAnswered();
            // The map history lists 5 VS 5 first, then 3 VS 3, for a player who has fought nowhere
            // yet.
            Assert.Equal(new[] { "5 VS 5", "3 VS 3" }, UIPlayerGlobal.TheHallPersonalInfo.TheMapFightInfo.ConvertAll(m => m.MapName));
        }

        [Fact]
        public void ATakenNameIsRefusedAndTheNameCardKept()
        {
            NewPlayer("infotest2", "InfoTaken");
            Leave();
            NewPlayer("infotest3", "InfoThree");

            UIEvent.OnChangeName("INFOTAKEN");
            // Text 19 is the refusal. The requested name differs from the taken one only in case,
            // so names are compared without regard to case.
            Engine.RunUntil(() => messages.Contains(UIGlobal.GetMessageStr(19)));
            Assert.Equal("InfoThree", UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName);
            // A refused rename leaves the name card in the bag.
            Assert.Equal(1, HallConsumBagCache.NameCardCount);
        }

        [Fact]
        public void AHeroBoughtWithGoldIsOwnedAfterANewLoginAndATooDearOneIsNot()
        {
            NewPlayer("herotest1", "HeroOne");

            UIEvent.OnBuyHeroByMoney(1);   // 4800 gold: the screen says so itself (text 521); the server refuses too
            // Cleared first so the wait sees the answer mark hero 3 as owned; the entry then holds
            // the hero's id, 3.
            UIRoomGlobal.BuyHeros[3] = 0;
            UIEvent.OnBuyHeroByMoney(3);   // 800; a first hero reaches an achievement worth 300 gold (tb_achievements 4)
            Engine.RunUntil(() => UIRoomGlobal.BuyHeros[3] == 3);
            AfterTheServerAnswered();
            // 1000 - 800 + 300 = 500: the hero's price, then the first-hero achievement reward.
            // Hero 1 was refused, so its entry stays 0.
            Assert.Equal(1000 - 800 + 300, UIPlayerGlobal.TheHallPersonalInfo.PlayerGold);
            Assert.Equal(0, UIRoomGlobal.BuyHeros[1]);

            Engine.Hall();   // the heroes screen's "my heroes" button (008): the Archer (owned heroes come first) shown, the next not
            HallHero heroes = (HallHero)EngineLoop.OpenPrefab(typeof(HallHero));
            EngineLoop.Frame(1f / 30f);
            heroes.OnClickHeroTitle(new GameObject("008MyHero"));
            // Only the archer is owned, so row 000 shows and row 001 is hidden.
            Assert.True(GameObject.Find("000Hero").activeSelf);
            Assert.False(GameObject.Find("001Hero").activeSelf);
            UnityEngine.Object.Destroy(heroes.gameObject);

            // Cleared again so the wait after login needs the login's own hero list. The final
            // reset leaves the static table empty for the tests that follow.
            UIRoomGlobal.BuyHeros[3] = 0;
            LogInAgain();
            Engine.RunUntil(() => UIRoomGlobal.BuyHeros[3] == 3);
            Assert.True(UIGlobal.AllTYHeroInfo[3].IfHave);
            Assert.Equal(1000 - 800 + 300, UIPlayerGlobal.TheHallPersonalInfo.PlayerGold);
            UIRoomGlobal.BuyHeros[3] = 0;
        }

        [Fact]
        public void AWeaponIsBoughtOnceAndOwnedAfterANewLogin()
        {
            NewPlayer("herotest2", "HeroTwo");

            // Weapon 301 is paid in gold. 101 costs 10 cash and is refused, so only 301 should be
            // owned.
            UIWeaponGlobal.GUIOnBuyWeapon(301);
            UIWeaponGlobal.GUIOnBuyWeapon(101);   // 10 cash: a new player has none
            UIWeaponGlobal.GUIOnChooseUseWeapon(1);
            Engine.RunUntil(() => UIWeaponGlobal.PlayerHaveAllWeapons.Contains(301));
            AfterTheServerAnswered();
            Assert.DoesNotContain((ushort)101, UIWeaponGlobal.PlayerHaveAllWeapons);

            // Emptied so the count wait is met only by the weapons sent at login, which must be
            // exactly { 301 }.
            UIWeaponGlobal.PlayerHaveAllWeapons.Clear();
            LogInAgain();
            Engine.RunUntil(() => UIWeaponGlobal.PlayerHaveAllWeapons.Count > 0);
            Assert.Equal(new ushort[] { 301 }, UIWeaponGlobal.PlayerHaveAllWeapons);
        }

        [Fact]
        public void ACustomEquipmentSetIsSavedToItsFileAndReadBack()
        {
            // Custom sets are saved to this CSV in the persistent data folder, not to the server.
            string file = Path.Combine(Application.persistentDataPath, "tb_UserDefinedEquip.csv");
            // Loads hero 3's set into NowBagArray for editing. Slot 5 is then set to item 104 and
            // the whole array is saved.
            UIDefineEquipGlobal.GetHeroDefineEquips(3, false);
            UIDefineEquipGlobal.NowBagArray[5] = 104;
            UIDefineEquipGlobal.OnSaveEquipChange(3, UIDefineEquipGlobal.NowBagArray);

            GameUserDefinedEquip.LoadFromString(File.ReadAllText(file));   // as the next start does
            UIDefineEquipGlobal.GetHeroDefineEquips(3, false);
            // SetedBagArray holds the set as read back from the file, so slot 5 shows the saved
            // 104.
            Assert.Equal(104, UIDefineEquipGlobal.SetedBagArray[5]);

            // Resetting to the default rewrites the file without hero 3's set, so after reloading
            // the hero has no custom set.
            UIDefineEquipGlobal.SetHeroDefault(3);
            GameUserDefinedEquip.LoadFromString(File.ReadAllText(file));
            Assert.False(UIDefineEquipGlobal.IsHeroDefinedEquip(3));
        }

        [Fact]
        public void ATalentPointIsSpentAndKeptAndThePageChosenToo()
        {
            NewPlayer("talenttest1", "TalentOne");
            // Thirteen talent levels for the first tree of page 0, with one point put into the
            // first talent.
            byte[] tree = new byte[13];
            tree[0] = 1;

            // Set to true so that a successful save shows as the flag being cleared.
            AbilityGlobal.TalentChanged = true;
            UIEvent.OnSaveTalents(0, 0, tree);
            UIEvent.OnSelectTalent(1);
            Engine.RunUntil(() => !AbilityGlobal.TalentChanged && AbilityGlobal.CurUseTalentPage == 1);   // saved (text 901)

            // Both values are reset locally so the wait after logging in needs the server's copy
            // of the point and of the chosen page.
            AbilityGlobal.CurUseTalentPage = 0;
            AbilityGlobal.PlayerTalents[0].Trees[0].Talents[0] = 0;
            LogInAgain();
            Engine.RunUntil(() => AbilityGlobal.PlayerTalents[0].Trees[0].Talents[0] == 1 && AbilityGlobal.CurUseTalentPage == 1);
            // One point spent on page 0, as saved.
            Assert.Equal(1, AbilityGlobal.PlayerTalents[0].UsePoint);
            AbilityGlobal.CurUseTalentPage = 0;
        }

        [Fact]
        public void AStonePageIsAddedNamedSavedAndChosenAndTheNextOneCostsCash()
        {
            NewPlayer("stonetest1", "StoneOne");
            bool saved = false;
            // Set by the cache's callback when a save succeeds.
            MagicStoneCache.OnSaveStonesSuccess = () => saved = true;

            MagicStoneCache.AddPage();   // the second page is free (tb_magic_stone_slot 201), the third 50 cash (202)
            Engine.RunUntil(() => MagicStoneCache.Pages.Count == 2);
            // The third page would cost 50 cash, which a new player lacks, so the count stays at
            // 2.
            MagicStoneCache.AddPage();
            MagicStoneCache.SetPageCaption(1, "Attack");
            // Page 1 is made the current page before SavePage, so its caption is what gets saved.
            MagicStoneCache.ChangePage(1);
            MagicStoneCache.SavePage();
            MagicStoneCache.SelectPage(1);
            Engine.RunUntil(() => saved && MagicStoneCache.SelectedPage.PageIndex == 1 && MagicStoneCache.Pages[1].PageCaption == "Attack");
            AfterTheServerAnswered();
            Assert.Equal(2, MagicStoneCache.Pages.Count);

            // The caption and current page are undone locally, so the values checked after login
            // must come from the server.
            MagicStoneCache.Pages[1].PageCaption = "";
            MagicStoneCache.ChangePage(0);
            LogInAgain();
            // MagicSlateCount counts stone pages: two, because the third was refused.
            Assert.Equal(2, GameGloble.PlayerInfo.MagicSlateCount);
            Assert.Equal("Attack", MagicStoneCache.Pages[1].PageCaption);
            Assert.Equal(1, MagicStoneCache.SelectedPage.PageIndex);
            // Clean-up: the callback, the extra page and the selection are put back for later
            // tests.
            MagicStoneCache.OnSaveStonesSuccess = null;
            MagicStoneCache.Pages.Remove(1);
            MagicStoneCache.HandleServerSelectedPage(0);
        }

        [Fact]
        public void OptionsChangedOnTheOptionScreenAreReadBackOnTheNextStart()
        {
            // The current options are kept so they can be restored at the end, since the test
            // writes the saved config.
            PlayerConfig.TwoQualityLevel terrain = PlayerConfig.TerrainQuality;
            bool talk = PlayerConfig.TalkIsOpen;
            Hall_Option option = (Hall_Option)EngineLoop.OpenPrefab(typeof(Hall_Option));
            UILabel label = new GameObject("Label").AddComponent<UILabel>();

            // Each click switches its option to its other value; the spare label is what the
            // handler receives.
            option.OnClickTerrainButton(label);
            option.OnClickTalkButton(label);
            EngineLoop.Run(0.1f);
            option.OnClickUseHandleModel(label);   // the handle mode and back: the shortcut lists are made once
            option.OnClickUseHandleModel(label);
            // After switching the mode on and off, the first shortcut list holds 10 entries, so
            // entering the mode again did not add a second set.
            Assert.Equal(10, option.FunctionScroll[0].transform.FindChild("UIWrap Content").childCount);
            UnityEngine.Object.DestroyImmediate(option.gameObject);   // leaving the screen saves (OnDisable)
            // The in-memory values are put back first, so only LoadConfig reading the saved config
            // can make them differ below.
            PlayerConfig.TerrainQuality = terrain;
            PlayerConfig.TalkIsOpen = talk;
            PlayerConfig.LoadConfig();   // as GameMain does at start

            Assert.NotEqual(terrain, PlayerConfig.TerrainQuality);
            Assert.NotEqual(talk, PlayerConfig.TalkIsOpen);
            // Restored and saved again, so the config ends as it was before the test.
            PlayerConfig.TerrainQuality = terrain;
            PlayerConfig.TalkIsOpen = talk;
            PlayerConfig.SaveConfig();
            UnityEngine.Object.DestroyImmediate(label.gameObject);
        }
    }
}
