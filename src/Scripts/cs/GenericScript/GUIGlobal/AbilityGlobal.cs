/*
 * Holds the shared state and event hooks behind the ability screen, which covers talent pages and
 * magic-stone gems, and it also computes the red-dot tip flags for that screen. The GUI calls the
 * GUIOn* methods, which raise events for other code to handle. Incoming data is written into
 * PlayerTalents and the static counters, and the Game* and Update methods then push those values
 * to Hallability or the room view when those views exist. The talent helpers read only the first
 * PlayerTalentPageCount entries of PlayerTalents. The gem tips read UICache.MagicStoneCache
 * directly, so they always reflect the current bag and pages.
 */
namespace GUIGlobal
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class AbilityGlobal
    {
        /// <summary>
        /// Points spent in the tree most recently loaded by GetTalentClassInfo.
        /// </summary>
        public static byte TalentCountInClass = 0;
        public static byte TalentCountInPage = 0;
        /// <summary>
        /// Set from the player level in GetTalentClassPoints, so the points a page may spend equal
        /// the level.
        /// </summary>
        public static byte TotalTalentCount = 0;
        public static byte TalentUsableCount = 0;
        /// <summary>
        /// View that receives talent refreshes; every caller checks it for null, so leaving it
        /// unset simply skips UI updates.
        /// </summary>
        public static Hall_Ability Hallability = null;
        public static bool TalentChanged = false;
        /// <summary>
        /// Points spent in each of the three trees of the page selected in GetTalentClassPoints;
        /// every entry is zeroed before each load.
        /// </summary>
        public static int[] TalentCountAssign = new int[3];
        public static List<TalentBase> HallPHYTalentList = new List<TalentBase>();
        public static List<TalentBase> HallMAGTalentList = new List<TalentBase>();
        public static List<TalentBase> HallDEFTalentList = new List<TalentBase>();
        /// <summary>
        /// Six slots exist, but only indexes below PlayerTalentPageCount are treated as valid
        /// pages.
        /// </summary>
        public static TalentPage[] PlayerTalents = new TalentPage[6];
        public static byte PlayerTalentPageCount = 2;
        public static byte CurUseTalentPage = 0;
        /// <summary>
        /// Per-page tree totals filled by GetTalentAllClassPoints for the room view.
        /// </summary>
        public static TalentPageCount[] TalentPageList = new TalentPageCount[6];
        /// <summary>
        /// One flag per valid page, true when that page still has unspent points; rebuilt by
        /// GetAllTalentUsablePoint.
        /// </summary>
        public static List<bool> TalentUsablePointFlag = new List<bool>();

        public static event OnNormalEvent OnClickTalent;

        public static event OnDoubleIntEvent RequestTalentDescribe;

        public static event OnSaveTalent SaveTalent;

        public static event OnIntEvent OnUseTalent;

        /// <summary>
        /// True as soon as any page flag is set; an empty flag list gives false.
        /// </summary>
        public static bool IsTalentTip
        {
            get
            {
                for (var i = 0; i < TalentUsablePointFlag.Count; i++)
                {
                    if (TalentUsablePointFlag[i])
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public static bool WriteNew
        {
            get
            {
                // Scans the whole bag for a stone with Quality 1 that is still marked IsNew; the
                // four properties below do the same for Quality 2, 3, 11 and 12.
                for (var i = 0; i < UICache.MagicStoneCache.BagStones.Count; i++)
                {
                    if (UICache.MagicStoneCache.BagStones[i].Stone.Quality == 1 && UICache.MagicStoneCache.BagStones[i].IsNew)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public static bool BlueNew
        {
            get
            {
                for (var i = 0; i < UICache.MagicStoneCache.BagStones.Count; i++)
                {
                    if (UICache.MagicStoneCache.BagStones[i].Stone.Quality == 2 && UICache.MagicStoneCache.BagStones[i].IsNew)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public static bool PurpleNew
        {
            get
            {
                for (var i = 0; i < UICache.MagicStoneCache.BagStones.Count; i++)
                {
                    if (UICache.MagicStoneCache.BagStones[i].Stone.Quality == 3 && UICache.MagicStoneCache.BagStones[i].IsNew)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public static bool LittleNew
        {
            get
            {
                for (var i = 0; i < UICache.MagicStoneCache.BagStones.Count; i++)
                {
                    if (UICache.MagicStoneCache.BagStones[i].Stone.Quality == 11 && UICache.MagicStoneCache.BagStones[i].IsNew)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public static bool BigNew
        {
            get
            {
                for (var i = 0; i < UICache.MagicStoneCache.BagStones.Count; i++)
                {
                    if (UICache.MagicStoneCache.BagStones[i].Stone.Quality == 12 && UICache.MagicStoneCache.BagStones[i].IsNew)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public static bool ShouldEmbed
        {
            get
            {
                // Also true with no new stones, when the current gem page has an empty slot and
                // the bag holds at least one stone to put in it.
                return BigNew || LittleNew || PurpleNew || BlueNew || WriteNew ||(UICache.MagicStoneCache.CurrentPage.IsHaveEmpty && UICache.MagicStoneCache.BagStones.Count > 0);
            }
        }

        public static bool SomeGemPageCanEmbed
        {
            get
            {
                // Accumulates with OR, so once one page reports an empty slot the flag stays true
                // for the rest of the loop.
                var IsHaveEmpty = false;
                for (byte i = 0; i < UICache.MagicStoneCache.Pages.Count; i++)
                {
                    IsHaveEmpty = IsHaveEmpty || UICache.MagicStoneCache.Pages[i].IsHaveEmpty;
                }
                // An empty bag gives false even when pages have empty slots, because there is
                // nothing to embed.
                return UICache.MagicStoneCache.BagStones.Count > 0 && IsHaveEmpty;
            }
        }

        public static bool GemCheckTip
        {
            get
            {
                return ShouldEmbed || SomeGemPageCanEmbed;
            }
        }

        /// <summary>
        /// Top-level red-dot flag for the ability entry, combining the gem and talent tips.
        /// </summary>
        public static bool IsAbilityTip
        {
            get
            {
                return GemCheckTip || IsTalentTip;
            }
        }

        /// <summary>
        /// Loads the per-tree counters for one page and refreshes the talent view; all three tree
        /// counters are zeroed first, so an out-of-range page leaves them at 0 without touching the
        /// other counters or the view.
        /// </summary>
        private static void GetTalentClassPoints(int page)
        {
            for (var i = 0; i < TalentCountAssign.Length; i++)
            {
                TalentCountAssign[i] = 0;
            }

            if (page < 0 || page >= PlayerTalentPageCount)
            {
                return;
            }

            if (PlayerTalents[page] != null)
            {
                // Copies at most three tree totals, the smaller of the counter array and the
                // page's tree count.
                for (int i = Math.Min(TalentCountAssign.Length, PlayerTalents[page].Trees.Length), j = 0; j < i; j++)
                {
                    TalentCountAssign[j] = PlayerTalents[page].Trees[j].UsePoint;
                }
                TalentCountInPage = PlayerTalents[page].UsePoint;
                TotalTalentCount = UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel;
                // Usable points are the level minus the page's spent points, e.g. level 30 with 25
                // spent gives 5. If spent exceeds the level, the int result is negative and the
                // unchecked byte cast wraps it, so -5 becomes 251.
                TalentUsableCount = (byte)(TotalTalentCount - PlayerTalents[page].UsePoint);
                GameUpdateTalentPage();
            }
        }

        public static void GetAllTalentUsablePoint()
        {
            // Cleared first so the list ends up with exactly one flag per valid page.
            TalentUsablePointFlag.Clear();
            for (var i = 0; i < PlayerTalentPageCount; i++)
            {
                // Strictly greater, so a page that has spent exactly its level in points is not
                // flagged.
                TalentUsablePointFlag.Add(UIPlayerGlobal.TheHallPersonalInfo.PlayerLevel > PlayerTalents[i].UsePoint);
            }
            if (Hallability != null)
            {
                Hallability.UpdateTalentAddable();
            }
        }

        /// <summary>
        /// Walks all six slots rather than stopping at PlayerTalentPageCount, and copies trees 0, 1
        /// and 2 into the Phy, Mag and Def counts of each non-null page.
        /// </summary>
        private static void GetTalentAllClassPoints()
        {
            for (var i = 0; i < TalentPageList.Length; i++)
            {
                if (PlayerTalents[i] != null)
                {
                    TalentPageList[i].PhyCount = PlayerTalents[i].Trees[0].UsePoint;
                    TalentPageList[i].MagCount = PlayerTalents[i].Trees[1].UsePoint;
                    TalentPageList[i].DefCount = PlayerTalents[i].Trees[2].UsePoint;
                }
            }
        }

        public static void RefreshTalentPage()
        {
            if (Hallability != null)
            {
                Hallability.SetTalentPage();
            }
        }

        /// <summary>
        /// Fills the caller's buffer with one tree's talent bytes. talentClass indexes Trees, so it
        /// follows the TalentType order.
        /// </summary>
        private static void GetTalentClassInfo(int page, int talentClass, byte[] talentInfo)
        {
            // The buffer is zeroed before any checks, so a rejected page or class returns it as
            // all zeros.
            if (talentInfo != null)
            {
                Array.Clear(talentInfo, 0, talentInfo.Length);
            }

            if (PlayerTalents != null && page >= 0 && page < PlayerTalentPageCount && talentClass < 3)
            {
                if (PlayerTalents[page] != null)
                {

                    // Copies no more than the buffer holds or the tree has (13 bytes); a shorter
                    // buffer receives only the leading talents.
                    var i = Math.Min(talentInfo.Length, PlayerTalents[page].Trees[talentClass].Talents.Length);;
                    // Buffer.BlockCopy counts bytes, which equals the element count here because
                    // both arrays are byte arrays.
                    Buffer.BlockCopy(PlayerTalents[page].Trees[talentClass].Talents, 0, talentInfo, 0, i);
                    TalentCountInClass = PlayerTalents[page].Trees[talentClass].UsePoint;
                }
            }
        }

        /// <summary>
        /// Writes a saved tree back into the local page data; talents must be exactly 13 bytes, the
        /// size of TalentTree.Talents.
        /// </summary>
        public static void ClientSaveSetTalents(int page, int talentClass, int talentCountInClass, int talentCountInPage, byte[] talents)
        {
            // Rejected input only clears TalentChanged; a successful write leaves TalentChanged as
            // it was.
            if (page >= PlayerTalentPageCount || talents == null || talents.Length != 13)
            {
                TalentChanged = false;
                return;
            }
            // The int counts are cast to byte, so values above 255 wrap.
            PlayerTalents[page].Trees[talentClass].UsePoint = (byte)talentCountInClass;
            PlayerTalents[page].UsePoint = (byte)talentCountInPage;
            Buffer.BlockCopy(talents, 0, PlayerTalents[page].Trees[talentClass].Talents, 0, talents.Length);
        }

        public static void GUIOnClickTalentButton()
        {
            if (OnClickTalent != null)
            {
                OnClickTalent();
            }
        }

        /// <summary>
        /// Entry point when a talent page is chosen; it recomputes the counters and refreshes the
        /// view in one step.
        /// </summary>
        public static void GUIOnClickTalentPage(int page)
        {
            AbilityGlobal.GetTalentClassPoints(page);
        }

        /// <summary>
        /// Recomputes the tree totals for every page before the room view reads TalentPageList.
        /// </summary>
        public static void GUIOnClickRoomTalentPage()
        {
            AbilityGlobal.GetTalentAllClassPoints();
            AbilityGlobal.GameUpdateRoomTalentAssign();
        }

        /// <summary>
        /// Fills talentInfo for the requested tree and then refreshes the talent view, so the view
        /// reads counters that were just updated.
        /// </summary>
        public static void GUIOnRequestTalent(int page, TalentType type, byte[] talentInfo)
        {
            AbilityGlobal.GetTalentClassInfo(page, (int)type, talentInfo);
            GameUpdateTalentPage();
        }

        public static void GameUpdateRoomTalentAssign()
        {
            if (UIRoomGlobal.theGameRoom != null)
            {
                UIRoomGlobal.theGameRoom.UpdateTalent();
            }
        }

        public static void GameBackFromTalentClass()
        {
            if (Hallability != null)
            {
            }
        }

        /// <summary>
        /// Event raisers like this one check for null first, because an event with no subscribers
        /// is null and invoking it would throw.
        /// </summary>
        public static void GUIOnRequestGetTalentDescribe(int ID, int currLevel)
        {
            if (RequestTalentDescribe != null)
            {
                RequestTalentDescribe(ID, currLevel);
            }
        }

        public static void GameUpdateTalentDescribe(string talentName, string talentDes, string unLockDes)
        {
            if (Hallability != null)
            {
                Hallability.UpdateTalentDescribe(talentName, talentDes, unLockDes);
            }
        }

        public static void GameUpdateTalentPage()
        {
            if (Hallability != null)
            {
                Hallability.UpdateTalent();
            }
        }

        /// <summary>
        /// Only raises SaveTalent; local data is written separately through ClientSaveSetTalents.
        /// </summary>
        public static void GUIOnClickSaveTalent(int page, int talentClass, byte[] talents)
        {
            if (SaveTalent != null)
            {
                SaveTalent(page, talentClass, talents);
            }
        }

        public static void GUIOnConfirmUseTalent(int pageIndex)
        {
            if (OnUseTalent != null)
            {
                OnUseTalent.Invoke(pageIndex);
            }
        }
    }
}
