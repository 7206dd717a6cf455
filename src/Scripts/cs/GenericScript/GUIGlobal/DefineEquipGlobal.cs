/*
 * Drives the screen where a player sets custom equipment for a hero, with six equipment slots.
 * QueryHeroListByTypeAndIsOwn filters the known heroes into NowList. GetHeroDefineEquips loads the
 * hero's fixed set, or its saved custom set, into the slot arrays. ChangeNowEquipArray edits one
 * slot, and OnSaveEquipChange stores a full set. Each step that changes data ends by asking
 * defineEquip, when it is set, to redraw.
 */
using System.Collections.Generic;
using UnityEngine;

using Game;

namespace GUIGlobal
{
    public static class  UIDefineEquipGlobal
    {

        public static Hall_DefineEquip defineEquip = null;

        public static List<HeroBriefInfo> NowList = new List<HeroBriefInfo>();//!<存储当前查询出来的英雄列表

        /// <summary>
        /// Slot entries are new TyItem objects that carry only ID and IconID, built from the item
        /// list; a null entry means an empty slot.
        /// </summary>
        public static TyItem[] EquipArray = new TyItem[6];

        /// <summary>
        /// IDs shown in the editor; GetHeroDefineEquips keeps these equal to SetedBagArray, and 0
        /// marks an empty slot.
        /// </summary>
        public static ushort[] NowBagArray = new ushort[6];//!<当前设置的装备信息

        public static ushort[] SetedBagArray = new ushort[6];//!<已经设置好的装备列表

        public static void OnGUIGotoDefineEquip()
        {
            if (OnDefineEquip != null)
            {
                OnDefineEquip();
            } 
        }

        public static event OnNormalEvent OnDefineEquip;

        public static void NormalOpen()
        {
            if (defineEquip != null)
            {
                defineEquip.NormalOpen();
            }
        }

        public static void ExOpen(int heroID)
        {
            if (UIDefineEquipGlobal.defineEquip != null)
            {
                defineEquip.OnExOpenDefineEquip(heroID);
            }
        }

        /// <summary>
        /// ID 0 empties the slot, and an ID not found in the item list leaves the slot unchanged.
        /// Only EquipArray changes here, not the ID arrays.
        /// </summary>
        public static void ChangeNowEquipArray(int i, ushort ID)
        {
            if (ID == 0) { EquipArray[i] = null; }
            else
            {
                Game.TyItem item = Game.ItemList.FindItem(ID);
                if (item != null)
                {
                    TyItem _item = new TyItem();
                    _item.ID = item.ID;
                    _item.IconID = item.IconID;

                    EquipArray[i] = (_item);

                }
            }
            if (defineEquip != null)
            {
                // Redraws using the hero the view already has open, cast to ushort.
                defineEquip.UpdateHeroAndEquips((ushort)defineEquip.NowHeroID);
            }

        }

        /// <summary>
        /// Type 0 matches every hero; otherwise bit type-1 of HeroType must be set. For example,
        /// type 3 tests mask 4, so a HeroType of 6 (binary 110) matches.
        /// </summary>
        public static void QueryHeroListByTypeAndIsOwn(byte type, bool isOwn)
        {
            NowList.Clear();

            foreach (HeroBriefInfo hbi in UIPlayerGlobal.AllTYHeroList.Values)
            {
                if (type == 0 || (1 << (type - 1) & hbi.HeroType) > 0)
                {
                    if (isOwn)
                    {
                        if (hbi.IsOwn)
                        {
                            NowList.Add(hbi);
                        }
                    }
                    else
                    {
                        NowList.Add(hbi);
                    }
                }
            }

            if (defineEquip != null)
            {
                defineEquip.UpdateHeroList(NowList);
            }
        }

        public static void GetHeroDefineEquips(ushort HeroID, bool isDefault)
        {
            // Starts from the hero's fixed set; a saved custom set replaces it unless isDefault
            // asks for the fixed one.
            ushort[] _equipArray = Game.FixedEquipments.GetFixedEquipments(HeroID);

            if (!isDefault && IsHeroDefinedEquip(HeroID))
            {
                _equipArray = Game.GameUserDefinedEquip.GetHeroEquipArray(HeroID);
            }

            Game.TyItem item = new Game.TyItem();

            // Always fills all six slots; a slot past the end of the set, or with an ID the item
            // list lacks, is cleared in all three arrays.
            for (int i = 0; i < 6; i++)
            {
                if (i < _equipArray.Length)
                {
                    item = Game.ItemList.FindItem(_equipArray[i]);

                    if (item != null)
                    {
                        TyItem _item = new TyItem();
                        _item.ID = item.ID;
                        _item.IconID = item.IconID;

                        UIDefineEquipGlobal.EquipArray[i] = _item;
                        NowBagArray[i] = _item.ID;
                        SetedBagArray[i] = _item.ID;
                    }
                    else
                    {
                        EquipArray[i] = null;
                        NowBagArray[i] = 0;
                        SetedBagArray[i] = 0;
                    }
                }
                else
                {
                    EquipArray[i] = null;
                    NowBagArray[i] = 0;
                    SetedBagArray[i] = 0;
                }
            }
            if (defineEquip != null)
            {
                defineEquip.UpdateHeroAndEquips(HeroID);
            }
        }

        public static bool IsHeroDefinedEquip(ushort id)
        {
            Game.TyUserDefEquip userEquipItem = Game.GameUserDefinedEquip.FindHeroEquip(id);

            return (userEquipItem != null);
        }

        /// <summary>
        /// Passes a record that carries only the hero ID to DelHeroEquipSets.
        /// </summary>
        public static void SetHeroDefault(ushort HeroID)
        {
            Game.TyUserDefEquip userEquipItem = new Game.TyUserDefEquip();

            userEquipItem.HeroID = HeroID;

            Game.GameUserDefinedEquip.DelHeroEquipSets(userEquipItem);
        }

        /// <summary>
        /// Reads exactly the first six entries of EquipArray, so a shorter array throws before
        /// anything is saved.
        /// </summary>
        public static void OnSaveEquipChange(ushort heroId, ushort[] EquipArray)
        {
            Game.TyUserDefEquip defEquip = new Game.TyUserDefEquip();
            defEquip.HeroID = heroId;

            for (int i = 0; i < 6; ++i)
            {
                defEquip.EquipList.Add(EquipArray[i]);
            }

            Game.GameUserDefinedEquip.SaveHeroEquipSets(defEquip);

            UIGlobal.CloseRoundLoad();
        }
    }
}
