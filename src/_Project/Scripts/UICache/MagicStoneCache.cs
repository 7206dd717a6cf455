/*
 * Holds all client-side magic stone state in static fields: stone definitions loaded from CSV
 * text, the player's bag of stones with counts, the formula pages with their slots, and the
 * smelter slots. Stones move between the bag and page or smelter slots locally, and each move
 * keeps the total count the same. Saving, selecting, naming and adding pages, and smelting, only
 * send a request through the network object; the matching HandleServer* method applies the
 * server's answer. Stone definitions must be loaded before the bag and page handlers run, because
 * those handlers look up IDs with FindStone and skip unknown ones. Every change is reported
 * through public delegate fields that UI code subscribes to.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UICache
{
    /// <summary>
    /// 魔法石信息缓存器。
    /// </summary>
    public static class MagicStoneCache
    {
        /// <summary>
        /// 公式槽位的数量常量。
        /// </summary>
        private const byte maxPageCount = 10;

        /// <summary>
        /// 冶炼槽位的数量常量。
        /// </summary>
        private const byte maxSmelterStonesCount = 6;

        /// <summary>
        /// 内存内保存的魔法石对象表。
        /// </summary>
        private static Dictionary<int, MagicStone> stonesPool;

        /// <summary>
        /// 保存当前玩家携带魔法石的背包。
        /// </summary>
        private static List<CountMagicStone> bagStones;

        /// <summary>
        /// 魔法石背包改变事件。
        /// </summary>
        public static NormalEventHandler OnBagStonesChanged;

        #region 公式操作相关字段属性事件

        /// <summary>
        /// 当前公式页面。
        /// </summary>
        private static MagicStonesPage currentPage;

        /// <summary>
        /// 保存的玩家配置过的公式页面。
        /// </summary>
        private static Dictionary<byte, MagicStonesPage> pagePool;

        /// <summary>
        /// 当前选中的魔法石公式页面。
        /// </summary>
        private static MagicStonesPage selectedPage;

        /// <summary>
        /// 各个不同增加公式页面价格的表。
        /// </summary>
        private static Dictionary<byte, PricedObject> pagePrices;

        /// <summary>
        /// 当前公式的槽位列表。
        /// </summary>
        private static MagicStoneSlot[] magicStoneSlots;

        /// <summary>
        /// 当前公式页面改变事件。
        /// </summary>
        public static NormalEventHandler OnCurrentPageChanged;

        /// <summary>
        /// 公式槽位改变事件。
        /// </summary>
        public static NormalEventHandler OnSlotsChanged;

        /// <summary>
        /// 选中页面改变事件。
        /// </summary>
        public static NormalEventHandler OnSelectedPageChanged;

        /// <summary>
        /// 创建新公式页面事件。
        /// </summary>
        public static NormalEventHandler OnCreateNewPage;

        /// <summary>
        /// 更换页面名称事件。
        /// </summary>
        public static NormalEventHandler OnChangePageCaption;

        /// <summary>
        /// 保存页面成功事件。
        /// </summary>
        public static NormalEventHandler OnSaveStonesSuccess;

        /// <summary>
        /// 填入不同种类石头事件。
        /// </summary>
        public static MagicStoneEventHandler OnFillDifferentStone;

        /// <summary>
        /// 公式已满事件。
        /// </summary>
        public static MagicStoneEventHandler OnFillFull;

        /// <summary>
        /// 公式槽位未开放事件。
        /// </summary>
        public static MagicStoneSlotEventHandler OnSlotCloseWhenFill;

        /// <summary>
        /// 拾起出公式事件。
        /// </summary>
        public static MagicStoneSlotEventHandler OnTakeDownFormPage;

        /// <summary>
        /// 填入公式事件。
        /// </summary>
        public static MagicStoneSlotEventHandler OnFillToPage;
        #endregion

        #region 冶炼操作相关字段、属性事件
        /// <summary>
        /// Six smelter slots. Indices 0 to 4 hold input stones taken out of the bag. The last index
        /// only shows the stone returned by the last smelt, and that stone is already counted in
        /// the bag.
        /// </summary>
        private static MagicStone[] smelterStones;
        /// <summary>
        /// Smelt cost keyed by the quality of the input stones, filled from the slot data file;
        /// SmeltPrice reads the GameCoin of the entry.
        /// </summary>
        private static Dictionary<byte, PricedObject> smeltPrices;

        /// <summary>
        /// 冶炼槽位石头改变事件。
        /// </summary>
        public static NormalEventHandler OnSmelterStonesChanged;

        /// <summary>
        /// 不可冶炼事件。
        /// </summary>
        public static MagicStoneEventHandler OnCanNotSmelt;

        /// <summary>
        /// 冶炼成功事件。
        /// </summary>
        public static CountMagicStoneEventHandler OnSmeltSuccessfully;

        /// <summary>
        /// 拾起石头事件。
        /// </summary>
        public static MagicStoneEventHandler OnTakeDownFormSmelter;

        /// <summary>
        /// 填入石头事件。
        /// </summary>
        public static MagicStoneEventHandler OnFillToSmelter;
        #endregion

        #region 杂项事件
        /// <summary>
        /// 详细信息文本加载完成事件。
        /// </summary>
        internal static event NormalEventHandler OnMagicStoneDescribeLoadFinish;

        /// <summary>
        /// 获取增加背包石头事件。
        /// </summary>
        public static CountMagicStoneEventHandler OnGetStone;
        #endregion

        /// <summary>
        /// 魔法石缓存器构造函数。
        /// </summary>
        static MagicStoneCache()
        {
            // Every collection is created here, so no member ever has to test these fields for
            // null.
            stonesPool = new Dictionary<int, MagicStone>();
            bagStones = new List<CountMagicStone>();

            // A default page 0 exists before any server data arrives, so currentPage, selectedPage
            // and pagePool are never empty. HandleServerMagicStonesPage later fills this same
            // object rather than replacing it.
            currentPage = new MagicStonesPage();
            currentPage.PageIndex = 0;
            currentPage.PageCaption = "Page_1";
            // magicStoneSlots is the current page's own slot array, so every edit made through it
            // changes that page directly. ChangePage has to reassign it whenever currentPage
            // changes.
            magicStoneSlots = currentPage.MagicStoneSlots;
            pagePool = new Dictionary<byte, MagicStonesPage>(maxPageCount);
            pagePool.Add(currentPage.PageIndex, currentPage);
            selectedPage = currentPage;
            pagePrices = new Dictionary<byte, PricedObject>(maxPageCount);

            // Array slots start null, which every smelter method reads as an empty slot.
            smelterStones = new MagicStone[maxSmelterStonesCount];
            smeltPrices = new Dictionary<byte, PricedObject>(12);
        }

        /// <summary>
        /// 获取当前玩家的魔法石背包。
        /// </summary>
        public static List<CountMagicStone> BagStones
        {
            get { return bagStones; }
        }

        /// <summary>
        /// 获取指定ID的魔法石数量，包含背包和公式中。
        /// </summary>
        /// <param name="ID">魔法石的ID。</param>
        /// <returns>总数。</returns>
        public static int GetStonesCountByID(ushort ID)
        {
            // Adds the bag count to one for each page slot, on every page, that holds the stone.
            // The bag loop stops at the first matching entry. Example: bag entry of ID 7 with
            // Count 2, two slots on page 0 and one on page 1 give 5. Only live slots are counted,
            // not UsedStones.
            int countResult = 0;
            for (int i = 0; i < bagStones.Count; i++)
            {
                if (bagStones[i].Stone.ID == ID)
                {
                    countResult += bagStones[i].Count;
                    break;
                }
            }
            foreach (MagicStonesPage page in pagePool.Values)
            {
                for (int i = 0; i < page.MagicStoneSlots.Length; i++)
                {
                    if (page.MagicStoneSlots[i].Stone != null && page.MagicStoneSlots[i].Stone.ID == ID)
                        countResult++;
                }
            }
            return countResult;
        }

        /// <summary>
        /// 获取所有魔法石公式的页面。
        /// </summary>
        public static Dictionary<byte, MagicStonesPage> Pages
        {
            get { return pagePool; }
        }

        /// <summary>
        /// 获取当前魔法石公式页面。
        /// </summary>
        public static MagicStonesPage CurrentPage
        {
            get { return currentPage; }
        }

        /// <summary>
        /// 获取当前选中的魔法石公式页面。
        /// </summary>
        public static MagicStonesPage SelectedPage
        {
            get { return selectedPage; }
        }

        /// <summary>
        /// 获取冶炼槽位的魔法石列表。
        /// </summary>
        public static MagicStone[] SmelterStones
        {
            get { return smelterStones; }
        }

        /// <summary>
        /// 冶炼价格。
        /// </summary>
        public static int SmeltPrice
        {
            // The first filled input slot sets the price; IsSameSmelterStone keeps all inputs at
            // one quality, so any one of them stands for all. The result is 0 when no input is
            // filled or that quality has no price row. The output slot is excluded by the Length -
            // 1 bound.
            get
            {
                for (int i = 0; i < smelterStones.Length - 1; i++)
                {
                    if (smelterStones[i] != null)
                    {
                        PricedObject price = null;
                        if (smeltPrices.TryGetValue(smelterStones[i].Quality, out price))
                        {
                            return price.GameCoin;
                        }
                        else
                            return 0;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// 创建公式页面价格。
        /// </summary>
        public static int CreatePagePrice
        {
            get
            {
                // The current page count is the price key. With 3 pages the key is 3, the cost of
                // the fourth page. The result is 0 at the page limit or when no row exists for
                // that count.
                if (pagePool.Count < maxPageCount)
                {
                    PricedObject price = null;
                    if (pagePrices.TryGetValue((byte)pagePool.Count, out price))
                    {
                        return price.VirtualCoin;
                    }
                    else
                        return 0;
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// 获取是否已经满页。
        /// </summary>
        public static bool IsMaxPages
        {
            get { return pagePool.Count >= maxPageCount; }
        }

        /// <summary>
        /// 添加一种魔法石。
        /// </summary>
        /// <param name="stone">魔法石。</param>
        /// <returns>添加成功或失败。</returns>
        public static bool AddStone(MagicStone stone)
        {
            // A null stone is rejected before the dictionary is touched.
            if (stone == null) return false;
            try
            {
                // Dictionary.Add throws on an ID that is already present. The catch logs a warning
                // and returns false, and the stone stored first stays.
                stonesPool.Add(stone.ID, stone);
            }
            catch
            {
                Debug.LogWarning("Stone is exists. ID: " + stone.ID.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 根据魔法石ID寻找魔法石。
        /// </summary>
        /// <param name="stoneID">魔法石ID。</param>
        /// <returns>魔法石。</returns>
        public static MagicStone FindStone(int stoneID)
        {
            MagicStone result = null;
            stonesPool.TryGetValue(stoneID, out result);
            return result;
        }

        #region 加载并解析魔法石数据文件
        /// <summary>
        /// 准备加载魔法石数据文件。
        /// </summary>
        /// <param name="fileName">文件名称。</param>
        public static void PrepareLoadStonesFromFile(string fileName)
        {
            // The loader is handed LoadStonesFromString as the callback that receives the file
            // text.
            BeldeTo.FileLoader.PrepareLoadFile(fileName, LoadStonesFromString);
        }

        /// <summary>
        /// 加载魔法石。
        /// </summary>
        /// <param name="str">魔法石字符串。</param>
        public static void LoadStonesFromString(string str)
        {
            // Column layout of each row: 0 ID, 1 skipped, 2 Type, 3 Quality, 4 AttributeType, 5
            // skipped, 6 NumericValue, 7 IconID. The try has no catch, so a row that fails to
            // parse throws out of the method and the rows after it are not read.
            string[][] stss = CSVUtil.SplitCSV(str);
            MagicStone stone = null;
            int index = 0;
            for (int i = 1; i < stss.Length; i++)//第一行为数据名
            {
                index = 0;
                try
                {
                    stone = new MagicStone();
                    stone.ID = int.Parse(stss[i][index++]);
                    // Skips column 1.
                    index++;
                    stone.Type = byte.Parse(stss[i][index++]);
                    stone.Quality = byte.Parse(stss[i][index++]);
                    stone.AttributeType = byte.Parse(stss[i][index++]);
                    // Skips column 5.
                    index++;
                    stone.NumericValue = int.Parse(stss[i][index++]);
                    stone.IconID = int.Parse(stss[i][index++]);

                    // A duplicate ID is only warned about by AddStone, so loading goes on with the
                    // next row.
                    AddStone(stone);
                }
                finally { }
            }
        }

        /// <summary>
        /// 准备加载魔法石公式数据文件。
        /// </summary>
        /// <param name="fileName">文件名称。</param>
        public static void PrepareLoadSlotFromFile(string fileName)
        {
            BeldeTo.FileLoader.PrepareLoadFile(fileName, LoadSlotFromString);
        }

        /// <summary>
        /// 加载魔法石公式槽数据。
        /// </summary>
        /// <param name="str">文本字符串。</param>
        public static void LoadSlotFromString(string str)
        {
            // The ID in column 0 selects the kind of row: below 100 a slot level limit, 101 to 199
            // a smelt price, 201 to 299 a page price. IDs of exactly 100 or 200 match no branch
            // and are ignored.
            string[][] stss = CSVUtil.SplitCSV(str);
            int index = 0;
            int id = 0;
            int openIndex = 0;
            for (int i = 1; i < stss.Length; i++)//第一行为数据名
            {
                index = 0;
                try
                {
                    id = int.Parse(stss[i][index++]);
                    if (id < 100)
                    {
                        // Column 1 is the slot index and column 2 is the hero level needed to open
                        // it. The limit goes to magicStoneSlots, which is the page that is current
                        // when this runs. An index at or past MaxSlotsCount is skipped.
                        openIndex = byte.Parse(stss[i][index++]);
                        if (openIndex < currentPage.MaxSlotsCount)
                        {
                            magicStoneSlots[openIndex].SetLevelLimit(byte.Parse(stss[i][index]));
                        }
                    }
                    else if (id > 100 && id < 200)
                    {
                        // Column 1 is the key (the input quality that SmeltPrice looks up), column
                        // 2 the game coin cost and column 3 the virtual coin cost. Dictionary.Add
                        // throws on a repeated key, which ends the load as described above.
                        PricedObject price = new PricedObject();
                        price.ID = byte.Parse(stss[i][index++]);
                        price.GameCoin = int.Parse(stss[i][index++]);
                        price.VirtualCoin = int.Parse(stss[i][index]);
                        smeltPrices.Add((byte)price.ID, price);
                    }
                    else if (id > 200 && id < 300)
                    {
                        // Column 1 is the page count the price applies to (see CreatePagePrice),
                        // then game coin and virtual coin, as for smelt prices.
                        PricedObject price = new PricedObject();
                        price.ID = byte.Parse(stss[i][index++]);
                        price.GameCoin = int.Parse(stss[i][index++]);
                        price.VirtualCoin = int.Parse(stss[i][index]);
                        pagePrices.Add((byte)price.ID, price);
                    }
                }
                finally { }
            }
        }

        /// <summary>
        /// 准备加载魔法石显示信息文本数据文件。
        /// </summary>
        /// <param name="fileName">文件名称。</param>
        public static void PrepareLoadStonesDescribeFromFile(string fileName)
        {
            BeldeTo.FileLoader.PrepareLoadFileByPath(fileName, LoadStonesDescribeFromString);
        }

        /// <summary>
        /// 加载魔法石名称和介绍文本。
        /// </summary>
        /// <param name="str">文本字符串。</param>
        public static void LoadStonesDescribeFromString(string str)
        {
            // The ID in column 0 selects the kind of row: below 10000 a stone's text, 10001 to
            // 19999 a slot description, above 20000 the default page caption. IDs of exactly 10000
            // or 20000 are ignored.
            string[][] stss = CSVUtil.SplitCSV(str);
            MagicStone stone = null;
            int index = 0;
            int id = 0;
            for (int i = 1; i < stss.Length; i++)//第一行为数据名
            {
                try
                {
                    id = int.Parse(stss[i][0]);
                    if (id < 10000)
                    {
                        index = 1;
                        // Column 1 is the name and column 2 the attribute text. Rows for IDs not
                        // in stonesPool are skipped, so stone definitions must already be loaded.
                        if (stonesPool.TryGetValue(id, out stone))
                        {
                            stone.Name = stss[i][index++];
                            stone.AttributeCacheText = stss[i][index];
                        }
                    }
                    else if (id > 10000 && id < 20000)
                    {
                        index = 1;
                        // Column 1 is a flag and column 2 the text. A flag above 0 sets the
                        // open-slot text; otherwise it sets the closed-slot text, which
                        // OpenInfoDescribe uses as a format string filled with the level limit.
                        if (byte.Parse(stss[i][index++]) > 0)
                        {
                            MagicStoneSlot.SetOpenDescribe(stss[i][index]);
                        }
                        else
                        {
                            MagicStoneSlot.SetCloseDescribe(stss[i][index]);
                        }

                    }
                    else if (id > 20000)
                    {
                        index = 1;
                        // Column 1 becomes the default caption given to MagicStonesPage.
                        MagicStonesPage.SetDefaultPageCaption(stss[i][index]);
                    }
                }
                finally { }
            }

            // Bag, slot, smelter and selected-page views are all raised again because the names
            // they show have just changed; the load-finished event is raised last.
            NotifyBagStonesChanged();
            NotifySlotsChanged();
            NotifySmelterStonesChanged();
            NotifySelectedPageChanged(selectedPage);
            NotifyMagicStoneDescribeLoadFinish();
        }
        #endregion

        #region 触发事件
        /// <summary>
        /// Every Notify method follows one pattern: return if there are no subscribers, invoke, and
        /// if any handler throws, set the whole field to null. That drops every subscriber of that
        /// event, not just the failing one, and they must subscribe again.
        /// </summary>
        private static void NotifyBagStonesChanged()
        {
            if (OnBagStonesChanged != null)
            {
                try
                {
                    OnBagStonesChanged();
                }
                catch { OnBagStonesChanged = null; }
            }
        }

        private static void NotifyCurrentPageChanged()
        {
            if (OnCurrentPageChanged != null)
            {
                try
                {
                    OnCurrentPageChanged();
                }
                catch { OnCurrentPageChanged = null; }
            }
        }

        private static void NotifySlotsChanged()
        {
            if (OnSlotsChanged != null)
            {
                try
                {
                    OnSlotsChanged();
                }
                catch { OnSlotsChanged = null; }
            }
        }

        private static void NotifySmelterStonesChanged()
        {
            if (OnSmelterStonesChanged != null)
            {
                try
                {
                    OnSmelterStonesChanged();
                }
                catch { OnSmelterStonesChanged = null; }
            }
        }

        private static void NotifySelectedPageChanged(MagicStonesPage page)
        {
            if (OnSelectedPageChanged != null)
            {
                try
                {
                    OnSelectedPageChanged();
                }
                catch { OnSelectedPageChanged = null; }
            }
        }

        private static void NotifyCreateNewPage(MagicStonesPage page)
        {
            if (OnCreateNewPage != null)
            {
                try
                {
                    OnCreateNewPage();
                }
                catch { OnCreateNewPage = null; }
            }
        }

        private static void NotifyChangePageCaption(MagicStonesPage page)
        {
            if (OnChangePageCaption != null)
            {
                try
                {
                    OnChangePageCaption();
                }
                catch { OnChangePageCaption = null; }
            }
        }

        private static void NotifySaveStonesSuccess(MagicStonesPage page)
        {
            if (OnSaveStonesSuccess != null)
            {
                try
                {
                    OnSaveStonesSuccess();
                }
                catch { OnSaveStonesSuccess = null; }
            }
        }

        /// <summary>
        /// Handlers receive only the stone; the sender argument is not passed to them.
        /// </summary>
        private static void NotifyFillDifferentStone(object sender, MagicStone stone)
        {
            if (OnFillDifferentStone != null)
            {
                try
                {
                    OnFillDifferentStone(stone);
                }
                catch { OnFillDifferentStone = null; }
            }
        }

        private static void NotifyTakeDownFromPage(MagicStoneSlot slot)
        {
            if (OnTakeDownFormPage != null)
            {
                try
                {
                    OnTakeDownFormPage(slot);
                }
                catch
                {
                    OnTakeDownFormPage = null;
                }
            }
        }

        private static void NotifyFillToPage(MagicStoneSlot slot)
        {
            if (OnFillToPage != null)
            {
                try
                {
                    OnFillToPage(slot);
                }
                catch
                {
                    OnFillToPage = null;
                }
            }
        }

        private static void NotifyTakeDownFormSmelter(MagicStone stone)
        {
            if (OnTakeDownFormSmelter != null)
            {
                try
                {
                    OnTakeDownFormSmelter(stone);
                }
                catch
                {
                    OnTakeDownFormSmelter = null;
                }
            }
        }

        private static void NotifyFillToSmelter(MagicStone stone)
        {
            if (OnFillToSmelter != null)
            {
                try
                {
                    OnFillToSmelter(stone);
                }
                catch
                {
                    OnFillToSmelter = null;
                }
            }
        }

        private static void NotifyCanNotSmelt(MagicStone stone)
        {
            if (OnCanNotSmelt != null)
            {
                try
                {
                    OnCanNotSmelt(stone);
                }
                catch
                {
                    OnCanNotSmelt = null;
                }
            }
        }

        private static void NotifySmeltSuccessfully(CountMagicStone countStone)
        {
            if (OnSmeltSuccessfully != null)
            {
                try
                {
                    OnSmeltSuccessfully(countStone);
                }
                catch
                {
                    OnSmeltSuccessfully = null;
                }
            }
        }

        private static void NotifyGetStone(CountMagicStone countStone)
        {
            if (OnGetStone != null)
            {
                try
                {
                    OnGetStone(countStone);
                }
                catch
                {
                    OnGetStone = null;
                }
            }
        }

        private static void NotifyFillIsFull(object sender, MagicStone stone)
        {
            if (OnFillFull != null)
            {
                try
                {
                    OnFillFull(stone);
                }
                catch
                {
                    OnFillFull = null;
                }
            }
        }

        private static void NotifySlotCloseWhenFill(MagicStoneSlot slot)
        {
            if (OnSlotCloseWhenFill != null)
            {
                try
                {
                    OnSlotCloseWhenFill(slot);
                }
                catch
                {
                    OnSlotCloseWhenFill = null;
                }
            }
        }

        /// <summary>
        /// This is the only member declared as a C# event, so code outside the class can only add
        /// or remove handlers for it.
        /// </summary>
        private static void NotifyMagicStoneDescribeLoadFinish()
        {
            if (OnMagicStoneDescribeLoadFinish != null)
            {
                try
                {
                    OnMagicStoneDescribeLoadFinish();
                }
                catch
                {
                    OnMagicStoneDescribeLoadFinish = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// 根据魔法石获取当前玩家持有的相同魔法石实例。
        /// </summary>
        /// <param name="stone">魔法石。</param>
        /// <returns>玩家持有相同魔法石的实例。</returns>
        private static CountMagicStone GetBagMagicStone(MagicStone stone)
        {
            // Matches by reference to the shared MagicStone object from stonesPool and returns the
            // first match. It returns null when the bag has no entry, and callers then create one.
            foreach (CountMagicStone csStone in bagStones)
            {
                if(csStone.Stone == stone)
                {
                    return csStone;
                }
            }
            return null;
        }

        #region 处理公式列表中的魔法石
        /// <summary>
        /// 从公式槽位拿下魔法石。
        /// </summary>
        /// <param name="position">槽位索引。</param>
        public static void TakeDownStoneFromPage(int position)
        {
            // Out-of-range positions are ignored, and taking down from an empty slot does nothing.
            if (position < 0 || position >= magicStoneSlots.Length) return;

            if (magicStoneSlots[position].Stone != null)
            {
                // The event is raised before the slot is cleared, so handlers can still read the
                // stone from the slot.
                NotifyTakeDownFromPage(magicStoneSlots[position]);
                MagicStone stone = magicStoneSlots[position].Stone;
                magicStoneSlots[position].Stone = null;
                // The stone joins its existing bag entry; if none exists, a new entry is added and
                // then incremented.
                CountMagicStone countStone = GetBagMagicStone(stone);
                if (countStone == null)
                {
                    countStone = new CountMagicStone();
                    countStone.Stone = stone;
                    bagStones.Add(countStone);
                }
                countStone.Count++;
                // Slot views are raised before bag views, the same order every move method uses.
                NotifySlotsChanged();
                NotifyBagStonesChanged();
            }
        }

        /// <summary>
        /// 替换公式槽位中的魔法石。
        /// </summary>
        /// <param name="countStone">魔法石。</param>
        /// <param name="position">替换槽位。</param>
        public static void ReplaceStoneFromPage(CountMagicStone countStone, int position)
        {
            // Stops with no event on a null or used-up bag entry or a position outside the slot
            // array.
            if (countStone == null || countStone.Count <= 0 || position < 0 || position >= magicStoneSlots.Length)return;
            MagicStone stone = magicStoneSlots[position].Stone;
            // Dropping a stone onto a slot that already holds the same stone does nothing and
            // raises no event.
            if (stone == countStone.Stone)//相同石头
            {
            }
            else if (position < currentPage.BaseSlotsCount && countStone.Stone.Quality > 3)//否则，如果为基本槽，类型不符合
            {
                // Base slots, those below BaseSlotsCount, accept only quality 3 or lower. Example:
                // a quality 5 stone dropped on slot 0 raises OnFillDifferentStone and nothing
                // moves.
                NotifyFillDifferentStone(magicStoneSlots, countStone.Stone);
            }
            else if (position >= currentPage.BaseSlotsCount && countStone.Stone.Quality < 11)//否则，如果为扩展槽，类型不符合
            {
                // Extended slots, from BaseSlotsCount on, accept only quality 11 or higher.
                NotifyFillDifferentStone(magicStoneSlots, countStone.Stone);
            }
            else if (!magicStoneSlots[position].IsOpen)//否则，如果已关闭
            {
                // The type checks come first, so a closed slot is reported only for a stone that
                // would fit it.
                NotifySlotCloseWhenFill(magicStoneSlots[position]);
            }
            else
            {
                // Swap: one stone leaves the bag entry, which is removed when it reaches 0, and
                // the stone that was in the slot goes back to the bag. Example: bag A×1 dropped on
                // a slot holding B leaves the slot with A, no A entry, and B's count up by 1.
                magicStoneSlots[position].Stone = countStone.Stone;
                countStone.Count--;
                if (countStone.Count <= 0)
                {
                    bagStones.Remove(countStone);
                }
                if (stone != null)
                {
                    CountMagicStone countTemp = GetBagMagicStone(stone);
                    if (countTemp == null)
                    {
                        countTemp = new CountMagicStone();
                        countTemp.Stone = stone;
                        bagStones.Add(countTemp);
                    }
                    countTemp.Count++;
                }
                NotifyFillToPage(magicStoneSlots[position]);
                NotifySlotsChanged();
                NotifyBagStonesChanged();
            }
        }

        /// <summary>
        /// 替换公式槽位中的魔法石。
        /// </summary>
        /// <param name="countStone">魔法石。</param>
        public static void ReplaceStoneFromPage(CountMagicStone countStone)
        {
            if(countStone == null || countStone.Count <= 0) return;
            int begin;
            int end;
            // Quality below 11 searches the base range [0, BaseSlotsCount); anything else searches
            // the extended range [BaseSlotsCount, MaxSlotsCount). Unlike the positional overload,
            // no quality-above-3 check is made here.
            if(countStone.Stone.Quality < 11)
            {
                begin = 0;
                end = currentPage.BaseSlotsCount;
            }
            else
            {
                begin = currentPage.BaseSlotsCount;
                end = currentPage.MaxSlotsCount;
            }

            for(int i = begin; i < end; i++)
            {
                // Only the first empty slot in the range is tried. If it is closed, that is
                // reported and the search stops, even when a later empty slot is open.
                if(magicStoneSlots[i].Stone == null)
                {
                    if (magicStoneSlots[i].IsOpen)
                    {
                        magicStoneSlots[i].Stone = countStone.Stone;
                        countStone.Count--;
                        if (countStone.Count <= 0)
                        {
                            bagStones.Remove(countStone);
                        }
                        NotifyFillToPage(magicStoneSlots[i]);
                        NotifySlotsChanged();
                        NotifyBagStonesChanged();
                        return;
                    }
                    else
                    {
                        NotifySlotCloseWhenFill(magicStoneSlots[i]);
                        return;
                    }
                    
                }
            }

            // Reached only when every slot in the range already holds a stone.
            NotifyFillIsFull(magicStoneSlots, countStone.Stone);
        }

        /// <summary>
        /// 恢复页面中的石头到收到服务器修改的状态。
        /// </summary>
        public static void RecoverPageStones()
        {
            // Returns the live slots to UsedStones, the last state the server confirmed, and
            // settles the bag to match.
            MagicStone[] usedStones = currentPage.UsedStones;
            MagicStone stoneCurrent = null;
            MagicStone stoneUsed = null;
            CountMagicStone countStone = null;
            // Pass 1 puts each stone that differs from the saved one back in the bag.
            for (int i = 0; i < magicStoneSlots.Length; i++)
            {
                stoneCurrent = magicStoneSlots[i].Stone;
                stoneUsed = usedStones[i];
                if (stoneCurrent != stoneUsed)
                {
                    if (stoneCurrent != null)
                    {
                        countStone = GetBagMagicStone(stoneCurrent);
                        if (countStone == null)
                        {
                            countStone = new CountMagicStone();
                            countStone.Stone = stoneCurrent;
                            bagStones.Add(countStone);
                        }
                        countStone.Count++;
                    }
                }
            }
            // Pass 2 restores the saved stones and takes each one out of the bag. It runs after
            // pass 1 so a stone only moved between slots is back in the bag first. Example: saved
            // [A,B], live [B,A]: pass 1 adds B and A, pass 2 removes A and B, so the net change is
            // 0. A saved stone with no bag entry is restored without a decrement.
            for (int i = 0; i < magicStoneSlots.Length; i++)
            {
                stoneCurrent = magicStoneSlots[i].Stone;
                stoneUsed = usedStones[i];
                if (stoneCurrent != stoneUsed)
                {
                    magicStoneSlots[i].Stone = stoneUsed;
                    if (stoneUsed != null)
                    {
                        countStone = GetBagMagicStone(stoneUsed);
                        if (countStone != null)
                        {
                            countStone.Count--;
                            if (countStone.Count <= 0)
                            {
                                bagStones.Remove(countStone);
                            }
                        }
                    }
                }
                
            }
            NotifySlotsChanged();
            NotifyBagStonesChanged();
        }

        /// <summary>
        /// 创建一个新的公式页面。
        /// </summary>
        public static void AddPage()
        {
            // Sends the request only; the page appears when HandleServerCreateNewPage runs.
            Game.GameGloble.myNetwork.SendPlayerAddMagicSlate();
        }

        /// <summary>
        /// 切换到指定公式页面。
        /// </summary>
        /// <param name="pageIndex">页面索引。</param>
        public static void ChangePage(int pageIndex)
        {
            // Unsaved edits on the page being left are reverted first. This happens even when
            // pageIndex names no page.
            RecoverPageStones();
            MagicStonesPage page = null;
            if (pagePool.TryGetValue((byte)pageIndex, out page))
            {
                currentPage = page;
                // Keeps the slot alias on the same page as currentPage.
                magicStoneSlots = page.MagicStoneSlots;
                NotifySlotsChanged();
            }
        }

        /// <summary>
        /// 设定公式被玩家选中
        /// </summary>
        /// <param name="pageIndex">公式页索引。</param>
        public static void SelectPage(int pageIndex)
        {
            MagicStonesPage page = null;
            if (pagePool.TryGetValue((byte)pageIndex, out page))
            {
                // Only sends the request for an existing page; selectedPage changes when
                // HandleServerSelectedPage arrives.
                Game.GameGloble.myNetwork.SendPlayerSelectMagicSlate((byte)pageIndex);
            }
        }

        /// <summary>
        /// 保存页面中所镶嵌魔法石。
        /// </summary>
        public static void SavePage()
        {
            if (currentPage != null)
            {
                // Sends the current page's stones from GetStones. UsedStones is updated only by
                // HandleServerSavePage, so until then RecoverPageStones or ChangePage still revert
                // to the old state.
                byte[] stones = currentPage.GetStones();
                Game.GameGloble.myNetwork.SendPlayerSetMagicSlate(currentPage.PageIndex, stones);
            }
        }

        /// <summary>
        /// 设置页面名称。
        /// </summary>
        /// <param name="pageIndex">页面索引。</param>
        /// <param name="caption">页面名称。</param>
        public static void SetPageCaption(int pageIndex, string caption)
        {
            MagicStonesPage page = null;
            if (pagePool.TryGetValue((byte)pageIndex, out page))
            {
                // The caption changes locally only in HandleServerSetPageCaption.
                Game.GameGloble.myNetwork.SendPlayerMagicSlateLabel(page.PageIndex, caption);
            }
        }
        #endregion

        #region 处理冶炼列表中的魔法石
        /// <summary>
        /// 从冶炼槽位拿下魔法石。
        /// </summary>
        /// <param name="position">槽位索引。</param>
        public static void TakeDownStoneFromSmelter(int position)
        {
            // Out-of-range positions and empty slots do nothing.
            if(position < 0 || position >= smelterStones.Length)return;
            
            if (smelterStones[position] != null)
            {
                NotifyTakeDownFormSmelter(smelterStones[position]);
                MagicStone stone = smelterStones[position];
                smelterStones[position] = null;
                // The output slot's stone is not added back to the bag, because
                // HandleServerSmeltStones already counted it there. Clearing that slot only hides
                // it.
                if (position < smelterStones.Length - 1)
                {
                    CountMagicStone countStone = GetBagMagicStone(stone);
                    if (countStone == null)
                    {
                        countStone = new CountMagicStone();
                        countStone.Stone = stone;
                        bagStones.Add(countStone);
                    }
                    countStone.Count++;
                }
                NotifySmelterStonesChanged();
                NotifyBagStonesChanged();
            }
        }

        /// <summary>
        /// Returns true when the smelter has no input, or every filled input slot has the same
        /// Quality as the stone. The output slot is not checked, and neither is a null stone.
        /// </summary>
        private static bool IsSameSmelterStone(MagicStone stone)
        {
            if (stone == null) return true;
            for (int i = 0; i < smelterStones.Length - 1; i++)
            {
                if (smelterStones[i] != null)
                {
                    if (smelterStones[i].Quality != stone.Quality)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 替换冶炼槽位中的魔法石。
        /// </summary>
        /// <param name="countStone">魔法石。</param>
        /// <param name="position">替换槽位。</param>
        public static void ReplaceStoneFromSmelter(CountMagicStone countStone, int position)
        {
            // Only input positions 0 to Length - 2 are accepted, so nothing can be dropped on the
            // output slot.
            if(countStone == null || countStone.Count <= 0 || position < 0 || position >= smelterStones.Length-1)return;
            MagicStone stone = smelterStones[position];
            if (stone == countStone.Stone)//相同石头
            {
            }
            else if (countStone.Stone.Quality == 12 || countStone.Stone.Quality == 3)
            {
                // Qualities 3 and 12 are rejected for smelting before any other check.
                NotifyCanNotSmelt(countStone.Stone);
            }
            else if (!IsSameSmelterStone(countStone.Stone))//否则，如果品质不一致
            {
                // The check includes the stone being replaced. Example: the only filled input
                // holds quality 2; dropping quality 4 onto that same slot is still rejected.
                NotifyFillDifferentStone(smelterStones, countStone.Stone);
            }
            else
            {
                // Same swap as ReplaceStoneFromPage: the bag entry loses one and the displaced
                // input goes back to the bag.
                smelterStones[position] = countStone.Stone;
                countStone.Count--;
                if (countStone.Count <= 0)
                {
                    bagStones.Remove(countStone);
                }
                if (stone != null)
                {
                    CountMagicStone countTemp = GetBagMagicStone(stone);
                    if (countTemp == null)
                    {
                        countTemp = new CountMagicStone();
                        countTemp.Stone = stone;
                        bagStones.Add(countTemp);
                    }
                    countTemp.Count++;
                }
                NotifyFillToSmelter(smelterStones[position]);
                NotifySmelterStonesChanged();
                NotifyBagStonesChanged();
            }
        }

        /// <summary>
        /// 替换冶炼槽位中的魔法石。
        /// </summary>
        /// <param name="countStone">魔法石。</param>
        public static void ReplaceStoneFromSmelter(CountMagicStone countStone)
        {
            if(countStone == null || countStone.Count <= 0)return;

            if (countStone.Stone.Quality == 3 || countStone.Stone.Quality == 12)
            {
                NotifyCanNotSmelt(countStone.Stone);
            }
            else
            {
                // Fills the first empty input slot, after the quality check. If all five inputs
                // are filled, OnFillFull is raised.
                for (int i = 0; i < maxSmelterStonesCount - 1; i++)
                {
                    if (smelterStones[i] == null)
                    {
                        if (!IsSameSmelterStone(countStone.Stone))
                        {
                            NotifyFillDifferentStone(smelterStones, countStone.Stone);
                            return;
                        }
                        smelterStones[i] = countStone.Stone;
                        countStone.Count--;
                        if (countStone.Count <= 0)
                        {
                            bagStones.Remove(countStone);
                        }
                        NotifyFillToSmelter(smelterStones[i]);
                        NotifySmelterStonesChanged();
                        NotifyBagStonesChanged();
                        return;
                    }

                }

                NotifyFillIsFull(smelterStones, countStone.Stone);
            }
        }

        /// <summary>
        /// 清空冶炼槽位。
        /// </summary>
        public static void ClearSmelterStones()
        {
            // The output slot is cleared without touching the bag; the input stones are returned
            // to it.
            smelterStones[smelterStones.Length - 1] = null;
            MagicStone stone = null;
            CountMagicStone countStone = null;
            for (int i = 0; i < smelterStones.Length - 1; i++)
            {
                stone = smelterStones[i];
                if (stone != null)
                {
                    smelterStones[i] = null;
                    countStone = GetBagMagicStone(stone);
                    if (countStone == null)
                    {
                        countStone = new CountMagicStone();
                        countStone.Stone = stone;
                        bagStones.Add(countStone);
                    }
                    countStone.Count++;
                }
            }
            NotifySmelterStonesChanged();
            NotifyBagStonesChanged();
        }

        /// <summary>
        /// 冶炼魔法石。
        /// </summary>
        public static void SmeltStones()
        {
            // The output slot is cleared first so the result of a previous smelt stops showing.
            // The request is sent only when all five inputs are filled; otherwise the method
            // returns silently.
            int index = maxSmelterStonesCount - 1;
            MagicStone stone = smelterStones[index];
            if(stone != null)
                smelterStones[index] = null;
            byte count = maxSmelterStonesCount - 1;
            byte[] stoneIDs = new byte[count];
            for (int i = 0; i < count; i++)
            {
                if (smelterStones[i] == null) return;
                // Each ID is sent as a single byte, matching the byte stone IDs the server
                // handlers receive.
                stoneIDs[i] = (byte)smelterStones[i].ID;
            }
            // The inputs stay in their slots, already out of the bag, until
            // HandleServerSmeltStones clears them.
            Game.GameGloble.myNetwork.SendPlayerComposeMagicStone(stoneIDs);
        }
        #endregion

        /// <summary>
        /// 设定当前选中的页面，不向服务器发送请求。
        /// </summary>
        /// <param name="pageIndex">选择的公式页面。</param>
        private static void SetSelectedPage(int pageIndex)
        {
            // Sets the selection locally without a network request; an unknown index is ignored.
            MagicStonesPage page = null;
            if (pagePool.TryGetValue((byte)pageIndex, out page))
            {
                selectedPage = page;
                NotifySelectedPageChanged(page);
            }
        }

        #region 处理服务器消息
        /// <summary>
        /// 处理服务器发来的玩家魔法石背包消息。
        /// </summary>
        public static void HandleServerBagStones()
        {
            int count = Game.GameGloble.PlayerInfo.MagicStoneCount;
            byte stoneID = 0;
            byte countStone = 0;
            MagicStone stone = null;
            CountMagicStone csStone = null;
            // The bag is rebuilt from the server's list. Entries with an ID missing from
            // stonesPool, or with a count of 0, are skipped.
            bagStones.Clear();
            for (int i = 0; i < count; i++)
            {
                stoneID = Game.GameGloble.PlayerInfo.MagicStoneBag[i].StoneID;
                countStone = Game.GameGloble.PlayerInfo.MagicStoneBag[i].Count;
                stone = FindStone(stoneID);
                if(stone != null && countStone > 0)
                {
                    csStone = new CountMagicStone();
                    csStone.Stone = stone;
                    csStone.Count = countStone;
                    bagStones.Add(csStone);
                }
            }
            NotifyBagStonesChanged();

            // Because the bag was just rebuilt from the server list, any stones in the smelter are
            // dropped rather than added back.
            for (int i = 0; i < smelterStones.Length; i++)
            {
                smelterStones[i] = null;
            }
            NotifySmelterStonesChanged();
        }

        /// <summary>
        /// 处理服务器发来的玩家魔法石公式页面消息。
        /// </summary>
        public static void HandleServerMagicStonesPage()
        {
            byte selectedIndex = Game.GameGloble.PlayerInfo.MagicSlateSeleted;
            byte count = Game.GameGloble.PlayerInfo.MagicSlateCount;
            MagicStonesPage page = null;
            MagicStone stone = null;
            byte stoneID = 0;
            for (int i = 0; i < count; i++)
            {
                // Missing pages 0 to count - 1 are created. Existing page objects are reused, so
                // references already held elsewhere keep pointing at live pages.
                if (!pagePool.TryGetValue((byte)i, out page))
                {
                    page = new MagicStonesPage();
                    page.PageIndex = (byte)i;
                    pagePool.Add(page.PageIndex, page);
                }
                page.PageCaption = Game.GameGloble.PlayerInfo.MagicSlates[i].Label;
                for (int j = 0; j < page.MaxSlotsCount; j++)
                {
                    stoneID = Game.GameGloble.PlayerInfo.MagicSlates[i].Stone[j];
                    stone = FindStone(stoneID);
                    // UsedStones takes the server state. For the current page the live slots are
                    // overwritten too, without any change to the bag.
                    page.UsedStones[j] = stone;
                    if (i == currentPage.PageIndex)
                    {
                        magicStoneSlots[j].Stone = stone;
                    }
                }
            }
            NotifySlotsChanged();
            // The selection is applied after the loop so the selected index already has a page.
            SetSelectedPage(selectedIndex);
        }

        /// <summary>
        /// 处理服务器冶炼魔法石完成消息。
        /// </summary>
        /// <param name="newStoneID">冶炼后魔法石ID。</param>
        public static void HandleServerSmeltStones(byte newStoneID)
        {
            MagicStone newStone = FindStone(newStoneID);
            // All six slots are emptied. The consumed inputs are just discarded, since they left
            // the bag when they were placed.
            for (int i = 0; i < smelterStones.Length; i++)
            {
                smelterStones[i] = null;
            }
            if (newStone != null)
            {
                // The new stone is shown in the output slot, added to the bag and marked new.
                smelterStones[smelterStones.Length - 1] = newStone;
                CountMagicStone countStone = GetBagMagicStone(newStone);
                if (countStone == null)
                {
                    countStone = new CountMagicStone();
                    countStone.Stone = newStone;
                    bagStones.Add(countStone);
                }
                countStone.IsNew = true;
                countStone.Count++;

                // Handlers get a separate object with Count 1, not the bag entry, so they see what
                // was produced rather than the bag total.
                countStone = new CountMagicStone();
                countStone.Stone = newStone;
                countStone.Count = 1;
                NotifySmeltSuccessfully(countStone);

                // The hall control is refreshed only when it exists.
                if (GUIGlobal.UIGlobal.theHallControl != null)
                {
                    GUIGlobal.UIGlobal.theHallControl.SetAbilityMessageActive(GUIGlobal.AbilityGlobal.IsAbilityTip);
                }
            }
            NotifySmelterStonesChanged();
            NotifyBagStonesChanged();
        }

        /// <summary>
        /// 处理服务器发来的玩家增加魔法石背包消息。
        /// </summary>
        public static void HandleServerGetStones(byte stoneID, byte stoneCount)
        {
            // An ID missing from stonesPool is ignored entirely, with no event.
            MagicStone newStone = FindStone(stoneID);
            if (newStone != null)
            {
                CountMagicStone countStone = GetBagMagicStone(newStone);
                if (countStone == null)
                {
                    countStone = new CountMagicStone();
                    countStone.Stone = newStone;
                    bagStones.Add(countStone);
                }
                countStone.Count += stoneCount;
                countStone.IsNew = true;

                // The event copy is built apart from the bag entry, so handlers see the amount
                // received. Example: an entry of 4 plus 2 received leaves the bag at 6, while the
                // event carries the 2.
                countStone = new CountMagicStone();
                countStone.Stone = newStone;
                countStone.Count += stoneCount;
                NotifyGetStone(countStone);

                NotifyBagStonesChanged();

                if (GUIGlobal.UIGlobal.theHallControl != null)
                {
                    GUIGlobal.UIGlobal.theHallControl.SetAbilityMessageActive(GUIGlobal.AbilityGlobal.IsAbilityTip);
                }
            }
        }

        /// <summary>
        /// 处理服务器发来的玩家成功修改魔法石公式页面消息。
        /// </summary>
        /// <param name="pageIndex">页面索引。</param>
        public static void HandleServerSavePage(byte pageIndex)
        {
            // Only UsedStones is updated, not the live slots; this is now the state
            // RecoverPageStones returns to. An unknown index is ignored.
            MagicStonesPage page = null;
            if (pagePool.TryGetValue(pageIndex, out page))
            {
                byte stoneID = 0;
                MagicStone stone = null;
                for (int i = 0; i < page.MaxSlotsCount; i++)
                {
                    stoneID = Game.GameGloble.PlayerInfo.MagicSlates[pageIndex].Stone[i];
                    stone = FindStone(stoneID);
                    page.UsedStones[i] = stone;
                }
                NotifySaveStonesSuccess(page);
            }
        }

        /// <summary>
        /// 处理服务器发来的玩家修改魔法石公式页面被玩家选中消息。
        /// </summary>
        /// <param name="pageIndex">页面索引。</param>
        public static void HandleServerSelectedPage(byte pageIndex)
        {
            // The server has confirmed the selection, so it is applied locally without sending
            // anything.
            SetSelectedPage(pageIndex);
        }

        /// <summary>
        /// 处理服务器发来的玩家成功添加魔法石公式页消息。
        /// </summary>
        /// <param name="pageCount">公式页数量。</param>
        public static void HandleServerCreateNewPage(byte pageCount)
        {
            // pageCount is the new total, so the new page's index is pageCount - 1. Example: 3
            // gives index 2. A count of 0 is ignored, and no event is raised when that index
            // already exists.
            if (pageCount > 0)
            {
                byte newIndex = (byte)(pageCount - 1);
                MagicStonesPage page = null;
                if (!pagePool.TryGetValue(newIndex, out page))
                {
                    page = new MagicStonesPage();
                    page.PageIndex = newIndex;
                    page.PageCaption = string.Empty;
                    pagePool.Add(page.PageIndex, page);
                    NotifyCreateNewPage(page);
                }
            }
        }

        /// <summary>
        /// 处理服务器发来的玩家成功修改魔法石公式页名称消息。
        /// </summary>
        /// <param name="pageIndex">公式页索引。</param>
        /// <param name="caption">公式页名称。</param>
        public static void HandleServerSetPageCaption(byte pageIndex, string caption)
        {
            MagicStonesPage page = null;
            if (pagePool.TryGetValue(pageIndex, out page))
            {
                // The caption sent by the server is applied as received.
                page.PageCaption = caption;
                NotifyChangePageCaption(page);
            }
        }
        #endregion

        /// <summary>
        /// 事件委托。
        /// </summary>
        /// <param name="countStone">带数量的魔法石。</param>
        public delegate void CountMagicStoneEventHandler(CountMagicStone countStone);

        /// <summary>
        /// 事件委托。
        /// </summary>
        /// <param name="stone">魔法石。</param>
        public delegate void MagicStoneEventHandler(MagicStone stone);

        /// <summary>
        /// 事件委托。
        /// </summary>
        /// <param name="slot">魔法石槽位。</param>
        public delegate void MagicStoneSlotEventHandler(MagicStoneSlot slot);
    }
}
