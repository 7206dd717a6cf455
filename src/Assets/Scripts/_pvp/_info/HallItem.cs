/*
 * Describes one shop or bag entry: prices, counts, time limits and a lazily resolved BaseObject,
 * found through LinkID in HallItemsCache or MagicStoneCache depending on UIType. Derived
 * properties report which currencies the entry can be bought with and whether it is blocked from
 * use, either by what the player already owns or by page limits. Another property reports whether
 * the entry is used automatically. CompareTo orders entries by UIType and then ID, which the shop
 * list relies on when sorting.
 */
using UnityEngine;
using System;
using UICache;

namespace UICache
{
    /// <summary>
    /// 大厅物品信息
    /// </summary>
    public class HallItem : IComparable<HallItem>
    {
        /// <summary>
        /// Backing field for Item. It stays null until Item is first read or assigned, and
        /// CannotUse and AutoUse read this field directly rather than going through Item.
        /// </summary>
        private BaseObject mItem;

        public bool IsOpen;                 // 开放
        public Int32 ID;                    // 商品ID = HallConsum.ID
		public HallItemUIType UIType;		// 物品类型
		public Int32 GameCoin;              // 游戏币价格
        public Int32 VirtualCoin;           // 魔贝价格
		public Int32 RecyclingPrice;		// 回收价格
        public Int32 Count;                 // 数量
        public byte Source;                 // 获取方式
        public Int32 LinkID;                // 与消耗品建立联系
        public uint MakeID;                 // 制造ID
        public bool IsNew;                  // 是否为新物品

        public ushort limitType;            // 受限时间类型
        public ushort LimitCount;           // 受限时长
        public ushort GiftKey;              // 遴选码
        public bool InShop;                 // 是否在商店销售

        public string limitUnit
        {
            get
            {
                // A limitType of 0 means no time limit and yields an empty unit. Otherwise the
                // unit text is message 1200 + limitType, so limitType 2 reads message 1202.
                if (limitType == 0)
                {
                    return string.Empty;
                }
                return GUIGlobal.UIGlobal.GetMessageStr((UInt16)(1200 + limitType));
            }
        }

        public BaseObject Item
        {
            get
            {
                if (mItem == null)
                {
                    // Only MagicStone entries go to MagicStoneCache. Every other UIType, including
                    // unlisted ones, looks up LinkID as a HallConsum. A failed lookup leaves mItem
                    // null, so the next read tries again.
                    switch (UIType)
                    {
                        case HallItemUIType.HallConsum:
                        default:
                            mItem = UICache.HallItemsCache.FindHallConsum((UInt16)LinkID);
                            break;
                        case HallItemUIType.MagicStone:
                            mItem = MagicStoneCache.FindStone(LinkID);
                            break;
                    }
                }

                return mItem;
            }
            set
            {
                mItem = value;
            }
        }


        public bool UseGameCoin
        {
            get { return GameCoin > 0; }
        }

        public bool UseVirtualCoin
        {
            get { return VirtualCoin > 0; }
        }

        public bool CannotUse
        {
            get
            {
                // If the item was never resolved, or is not a HallConsum, the entry counts as
                // unusable before any type check runs.
                HallConsum consum = mItem as HallConsum;
                if (consum == null) {
                    return true;
				}

				if (UIType == HallItemUIType.HallHero) {
					GUIGlobal.HeroInfo info = null;
                    // Hero entries are keyed in AllTYHeroInfo by ID minus 10000, so ID 10005 looks
                    // up key 5. A hero missing from the table is treated as usable.
                    if (GUIGlobal.UIGlobal.AllTYHeroInfo.TryGetValue(ID - 10000, out info)) {
						return info.IfHave;
                    }
					return false;
				}

                if (UIType == HallItemUIType.HallSkin)
                {
                    GUIGlobal.HeroSkinInfo skinInfo = null;
                    if (GUIGlobal.UIGlobal.AllTYHeroSkins.TryGetValue(ID, out skinInfo))
                    {
                        return skinInfo.IsOwn;
                    }
                    return false;
                }

                if (UIType == HallItemUIType.HallCoin)
                {
                    return true;
				}

                // For Class 99, a Type 0 entry is blocked once 10 magic stone pages exist, and a
                // Type 3 entry is blocked once the player has 6 talent pages. Other Class 99 types
                // and all other classes are usable.
                if (consum.Class == 99)
                {
                    if (consum.Type == 0) //魔晶
                    {
                        if (MagicStoneCache.Pages.Count >= 10)
                        {
                            return true;
                        }
                        return false;
                    }
                    else if (consum.Type == 3) //天赋页
                    {
                        if (GUIGlobal.AbilityGlobal.PlayerTalentPageCount >= 6)
                        {
                            return true;
                        }
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        public bool AutoUse
        {
            get
            {
                HallConsum consum = mItem as HallConsum;
                if (consum == null) { return false; }

                if (consum.Class == 99)
                {
                    if (consum.Type == 2 || consum.Type == 1) { return true; } else { return false; } //喇叭和名片
                }
                else
                {
                    return false;
                }
            }
        }

        public int CompareTo(HallItem other)
        {
            // Reading Item here triggers the lazy lookup. An entry whose item can't be resolved
            // returns -1 even when other is null.
            if (Item == null)
            {
                return -1;
            }
            else if (other == null)
            {
                return 1;
            }

            // Equal UIType falls through to ascending ID. Only matching UIType and ID return 0.
            if (this.UIType < other.UIType)
            {
                return -1;
            }
            else if (this.UIType > other.UIType)
            {
                return 1;
            }

            if (this.ID > other.ID)
            {
                return 1;
            }
            else if (this.ID < other.ID)
            {
                return -1;
            }

            return 0;
        }



    }
}
