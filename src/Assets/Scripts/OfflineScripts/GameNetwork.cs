/*
 * Handles the in-match traffic for items, skills, stats, kills and announcements. The Send methods
 * fill a fixed-layout packet struct, stamp its marshaled size and protocol type, turn it into
 * bytes with MyCommon.StructToBytesArray and push it through tcpClient. The Handle methods read
 * the message currently held in the shared netMessage buffer. They either marshal the whole buffer
 * into a packet struct or read fields at fixed byte offsets, then write the values into global UI
 * and game state and call the matching refresh methods. Bag slots 0 to 5 hold equipment and 6 to 8
 * hold consumables, which are mapped onto skill slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Runtime.InteropServices;
using MyNetwork;
using Game.MessagePacket;
using BeldeTo;

namespace Game
{
    public partial class GameNetwork
    {
        public void SendLevelUpSkill(int skillIndex)
        {
            PktByte pkt = new PktByte();
            // pktSize is part of the serialized bytes, so it must be set before conversion;
            // Marshal.SizeOf gives the marshaled struct size, not a managed size.
            pkt.pktSize = (ushort)Marshal.SizeOf(pkt);
            pkt.pktType = (ushort)ProtocolType.ProtocolType_CopyLevelUpSkill_CS;
            // Only the low 8 bits of skillIndex survive the cast, so an index of 260 would be sent
            // as 4.
            pkt.Byte = (byte)skillIndex;
            byte[] protocol = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(protocol);
        }

        public void SendTestObjAI(int obj)
        {
            PktObjectNotify pkt = new PktObjectNotify();
            pkt.pktSize = (ushort)Marshal.SizeOf(pkt);
            pkt.pktType = (ushort)ProtocolType.ProtocolType_DEBUG_TestObjAI;
            pkt.objID = obj;
            byte[] protocol = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(protocol);
            // testObject is recorded only after Send returns, so an exception from Send leaves the
            // previous value in place.
            testObject = obj;
        }

        public void SendBuyItem(ushort ItemID, byte BuyCount)
        {
            PktBuyItem pkt = new PktBuyItem();
            pkt.pktSize = (ushort)Marshal.SizeOf(pkt);
            pkt.pktType = (ushort)ProtocolType.ProtocolType_CopyBuyItem_CS;
            pkt.ItemID = ItemID;
            // The count is a single byte, so a purchase quantity is limited to 0–255 by the
            // signature itself.
            pkt.Count = BuyCount;
            byte[] protocol = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(protocol);
        }

        public void SendSellItem(byte BagIndex)
        {
            PktSellItem pkt = new PktSellItem();
            pkt.pktSize = (ushort)Marshal.SizeOf(pkt);
            pkt.pktType = (ushort)ProtocolType.ProtocolType_CopySellItem_CS;
            // The server is told which bag slot to sell, not which item; the slot-to-item mapping
            // on the client is in playerBagItem.
            pkt.bagIndex = BagIndex;
            byte[] protocol = MyCommon.StructToBytesArray(pkt);
            tcpClient.Send(protocol);
        }

        void HandleAddItem()
        {
            PktWord2 pkt = new PktWord2();
            // The struct passed in only supplies the target type; its fields are replaced by the
            // ones decoded from netMessage.mBuffer.
            pkt = (PktWord2)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
            TyItem item = ItemList.FindItem(pkt.value1);
            // An item ID unknown to ItemList leaves every piece of UI state unchanged.
            if (item != null)
            {
                // value2 packs two values: the bits above the low byte give the bag slot and the
                // low byte gives a count. For example, 0x0703 yields slot 7 and count 3.
                int bagIndex = pkt.value2 >> 8;
                // Slots 0–5 are equipment, slots 6–8 are consumables, and any higher slot is
                // ignored by this handler.
                if (bagIndex < 6)
                {
                    GUIGlobal.UIGlobal.playerBagItem[bagIndex].ID = pkt.value1;
                    GUIGlobal.UIGlobal.playerBagItem[bagIndex].IconID = item.IconID;
                    GUIGlobal.UIGlobal.playerBagItem[bagIndex].ShoeSort = item.Sort;
                    // The local player's own seat entry is kept in step with the bag so that the
                    // statistics panel shows the same icons and sorts.
                    GUIGlobal.AllPlayersInfo playerInfo = GUIGlobal.UIGlobal.GetAllPlayersInfo(GameGloble.RoomSeatID);
                    if (playerInfo != null)
                    {
                        playerInfo.Equips[bagIndex] = item.IconID;
                        playerInfo.EquipSort[bagIndex] = item.Sort;
                    }
                    GUIGlobal.UIGlobal.GameRefreshFightingShop(GUIGlobal.UIGlobal.UpdateShopType.Update_Shop_PlayerBagItem);
                    GameUI.UIService.UpdateEquipPrice();
                    GUIGlobal.UIGlobal.GameRefreshFightingStatistics();
                }
                else if (bagIndex < 9)
                {
                    int sillIndex = GameUI.UIGloble.GetSkillIndexByBagIndex(bagIndex);
                    GameUI.UIGloble.heroSkills[sillIndex] = item.SkillID;
                    // For consumables, the low byte of value2 is the number of units added on top
                    // of the current count.
                    int n = pkt.value2 & 0xff;
                    // The consumable entries are looked up by icon, starting at UISkills index 7.
                    // Only the first entry with a matching icon is updated, because the loop
                    // breaks.
                    for (int i = 7; i < maxConnectCount; i++)
                    {
                        if (GUIGlobal.UIGlobal.UISkills[i].IconID == item.IconID)
                        {
                            // The count is incremented rather than replaced, and the byte cast
                            // means a quantity above 255 wraps.
                            GUIGlobal.UIGlobal.UISkills[i].Count += (byte)n;
                            GUIGlobal.UIGlobal.UISkills[i].Index = (byte)sillIndex;
                            GUIGlobal.UIGlobal.UISkills[i].ExpendInfo = GameUI.UIService.QuerySkillExpend(item.SkillID);
                            var skill = SkillList.FindSkill(item.SkillID);
                            if (skill != null)
                            {
                                // A positive DoType marks the entry as state 1 and anything else
                                // as state 2. If SkillList has no such skill, the previous state
                                // is kept.
                                if (skill.DoType > 0)
                                {
                                    GUIGlobal.UIGlobal.UISkills[i].State = 1;
                                }
                                else
                                {
                                    GUIGlobal.UIGlobal.UISkills[i].State = 2;
                                }
                            }
                            break;
                        }
                    }
                    // The consumable bar is refreshed whether or not a matching icon entry was
                    // found.
                    GUIGlobal.UIGlobal.GameRefreshConsumebles();
                }
            }
        }

        void HandleTakeItem()
        {
            PktWord2 pkt = new PktWord2();
            pkt = (PktWord2)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
            // Uses the same value2 packing as HandleAddItem: the slot is above the low byte and
            // the count is in the low byte.
            int bagIndex = pkt.value2 >> 8;
            if (bagIndex < 6)
            {
                // An equipment slot is cleared only if it still holds the item named in the
                // packet, so a removal for a different item has no effect.
                if (GUIGlobal.UIGlobal.playerBagItem[bagIndex].ID == pkt.value1)
                {
                    GUIGlobal.UIGlobal.playerBagItem[bagIndex].ID = 0;
                    GUIGlobal.UIGlobal.playerBagItem[bagIndex].IconID = 0;
                    GUIGlobal.UIGlobal.playerBagItem[bagIndex].ShoeSort = 0;
                    GUIGlobal.AllPlayersInfo playerInfo = GUIGlobal.UIGlobal.GetAllPlayersInfo(GameGloble.RoomSeatID);
                    if (playerInfo != null)
                    {
                        playerInfo.Equips[bagIndex] = 0;
                    }
                    GUIGlobal.UIGlobal.GameRefreshFightingShop(GUIGlobal.UIGlobal.UpdateShopType.Update_Shop_PlayerBagItem);
                    GameUI.UIService.UpdateEquipPrice();
                    GUIGlobal.UIGlobal.GameRefreshFightingStatistics();
                }
            }
            else
            {
                // Every slot index of 6 or more reaches this branch, and the skill index is looked
                // up before the item is validated.
                int sillIndex = GameUI.UIGloble.GetSkillIndexByBagIndex(bagIndex);
                TyItem item = ItemList.FindItem(pkt.value1);
                if (item != null)
                {
                    int n = pkt.value2 & 0xff;
                    // Unlike the add path, this loop does not break, so every entry from index 7
                    // onward with the same icon has its count reduced.
                    for (int i = 7; i < maxConnectCount; i++)
                    {
                        if (GUIGlobal.UIGlobal.UISkills[i].IconID == item.IconID)
                        {
                            GUIGlobal.UIGlobal.UISkills[i].Count -= (byte)n;
                            // Once the count drops to zero or below, the entry is detached from
                            // its skill slot (index 0xff) and the hero skill slot is cleared.
                            if (GUIGlobal.UIGlobal.UISkills[i].Count <= 0)
                            {
                                GUIGlobal.UIGlobal.UISkills[i].Count = 0;
                                GUIGlobal.UIGlobal.UISkills[i].Index = 0xff;
                                GameUI.UIGloble.heroSkills[sillIndex] = 0;
                            }
                        }
                    }
                }
                // The consumable bar is refreshed even when the item ID was not found.
                GUIGlobal.UIGlobal.GameRefreshConsumebles();

            }
        }

        void HandleHitGold()
        {
            PktObjectWord pkt = new PktObjectWord();
            pkt = (PktObjectWord)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
            // The hint, the sound and the OnGetMoney event all depend on the actor existing
            // locally; otherwise the packet is dropped.
            GameEngine.ActorController actor = GameGloble.FindActor(pkt.objID);
            if (actor != null)
            {
                // tmpPos is a shared field that is reused as scratch space. The hint is placed
                // above the head: a foot y of 0 and a height of 180 give a y of 200.
                tmpPos = actor.GetPos(GameEngine.ActorController.PosType.Foot);
                tmpPos.y = tmpPos.y + actor.Height + 20;
                GUIGlobal.UIGlobal.HintManager.ShowHintNumber(pkt.objID, pkt.word, tmpPos, 5);
                AudioManager.PlaySE(true, 42, tmpPos);

                // Subscribers receive the object ID of the actor that gained gold, not the amount.
                if (OnGetMoney != null) OnGetMoney.Invoke(pkt.objID);
            }
        }

        void HandleActorAbility()
        {
            PktActorAbility pkt = new PktActorAbility();
            pkt = (PktActorAbility)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());

            // ActorData is updated unconditionally, so the stats survive even before the main
            // actor object exists.
            GameGloble.ActorData.HP = pkt.HP;
            GameGloble.ActorData.MaxHP = pkt.MaxHP;
            GameGloble.ActorData.MP = pkt.MP;
            GameGloble.ActorData.MaxMP = pkt.MaxMP;

            if (GameGloble.MainActor != null)
            {
                // This refresh runs before the MainActor fields below are overwritten. Anything it
                // reads from MainActor still holds the old values, while ActorData already holds
                // the new ones.
                GameGloble.RefreshUIHeroAllInfo();
            }
            if (GameGloble.MainActor != null)
            {
                GameGloble.MainActor.HP = pkt.HP;
                GameGloble.MainActor.MaxHP = pkt.MaxHP;
                GameGloble.MainActor.MP = pkt.MP;
                GameGloble.MainActor.MaxMP = pkt.MaxMP;
            }

            GUIGlobal.UIGlobal.shopPlayerInfo.PhyAp = pkt.Attack;
            GUIGlobal.UIGlobal.shopPlayerInfo.MagAp = pkt.MagicAttack;
            GUIGlobal.UIGlobal.shopPlayerInfo.PhyAttactHp = pkt.AttackAddHP;
            GUIGlobal.UIGlobal.shopPlayerInfo.MagAttactHp = pkt.MagicAddHP;
            GUIGlobal.UIGlobal.shopPlayerInfo.PhyDefense = pkt.Defense;
            GUIGlobal.UIGlobal.shopPlayerInfo.MagDefense = pkt.MagicDefense;
            GUIGlobal.UIGlobal.shopPlayerInfo.RecoverHp = pkt.IncHP;
            GUIGlobal.UIGlobal.shopPlayerInfo.RecoverMp = pkt.IncMP;
            // The shop panel's HP and MP fields take the maximum values from the packet, not the
            // current ones.
            GUIGlobal.UIGlobal.shopPlayerInfo.Hp = pkt.MaxHP;
            GUIGlobal.UIGlobal.shopPlayerInfo.Mp = pkt.MaxMP;
            GUIGlobal.UIGlobal.shopPlayerInfo.Explode = pkt.Critical;
            GUIGlobal.UIGlobal.shopPlayerInfo.ApSpeed = pkt.AttackSpeed;
            GUIGlobal.UIGlobal.shopPlayerInfo.MoveSpeed = pkt.MoveSpeed;
            GUIGlobal.UIGlobal.shopPlayerInfo.Dodge = pkt.Dodge;
            // Attack range arrives scaled by 10000, so 15000 becomes 1.5. Skill cooldown arrives
            // in tenths, so 25 becomes 2.5.
            GUIGlobal.UIGlobal.shopPlayerInfo.AttackRange = pkt.AttackRange / 10000.0f;
            GUIGlobal.UIGlobal.shopPlayerInfo.SkillCool = pkt.SkillCool / 10.0f;
            GUIGlobal.UIGlobal.shopPlayerInfo.SkillCoolP = pkt.SkillCoolP;
            GUIGlobal.UIGlobal.shopPlayerInfo.IgnoreDef = pkt.IgnoreDef;
            GUIGlobal.UIGlobal.shopPlayerInfo.IgnoreDefP = pkt.IgnoreDefP;
            GUIGlobal.UIGlobal.shopPlayerInfo.IgnoreMagDef = pkt.IgnoreMagDef;
            GUIGlobal.UIGlobal.shopPlayerInfo.IgnoreMagDefP = pkt.IgnoreMagDefP;

            // Only the player-info part of the shop panel is refreshed, not the bag part.
            GUIGlobal.UIGlobal.GameRefreshFightingShop(GUIGlobal.UIGlobal.UpdateShopType.Update_Shop_PlayerInfo);
        }

        /// <summary>
        /// Applies one slot of a full bag snapshot. Unlike HandleAddItem, the consumable count here
        /// replaces the old value instead of adding to it.
        /// </summary>
        void SetBagInfo(ushort itemID, byte itemCount, int bagIndex)
        {
            // An item ID of 0 means an empty slot, but only equipment slots 0–5 are cleared for
            // it. An empty consumable slot leaves its UI entry as it was.
            if (itemID > 0)
            {
                TyItem item = ItemList.FindItem(itemID);
                if (item != null)
                {
                    if (bagIndex < 6)
                    {
                        GUIGlobal.UIGlobal.playerBagItem[bagIndex].ID = item.ID;
                        GUIGlobal.UIGlobal.playerBagItem[bagIndex].IconID = item.IconID;
                        GUIGlobal.UIGlobal.playerBagItem[bagIndex].ShoeSort = item.Sort;
                    }
                    else
                    {
                        int sillIndex = GameUI.UIGloble.GetSkillIndexByBagIndex(bagIndex);
                        // A skill index of -1 means the bag slot has no skill slot mapping, so the
                        // consumable is not shown.
                        if (sillIndex != -1)
                        {
                            GameUI.UIGloble.heroSkills[sillIndex] = item.SkillID;
                            for (int i = 7; i < maxConnectCount; i++)
                            {
                                if (GUIGlobal.UIGlobal.UISkills[i].IconID == item.IconID)
                                {
                                    // As in HandleAddItem, only the first UISkills entry from
                                    // index 7 with a matching icon is bound to the slot.
                                    GUIGlobal.UIGlobal.UISkills[i].Count = itemCount;
                                    GUIGlobal.UIGlobal.UISkills[i].Index = (byte)sillIndex;
                                    GUIGlobal.UIGlobal.UISkills[i].ExpendInfo = GameUI.UIService.QuerySkillExpend(item.SkillID);
                                    var skill = SkillList.FindSkill(item.SkillID);
                                    if (skill != null)
                                    {
                                        if (skill.DoType > 0)
                                        {
                                            GUIGlobal.UIGlobal.UISkills[i].State = 1;
                                        }
                                        else
                                        {
                                            GUIGlobal.UIGlobal.UISkills[i].State = 2;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (bagIndex < 6)
                {
                    GUIGlobal.UIGlobal.playerBagItem[bagIndex].ID = 0;
                    GUIGlobal.UIGlobal.playerBagItem[bagIndex].IconID = 0;
                    GUIGlobal.UIGlobal.playerBagItem[bagIndex].ShoeSort = 0;
                }
            }
        }


        void HandleActorBag()
        {
            // The payload holds nine 16-bit item IDs starting at byte 4 (offsets 4, 6, … 20),
            // followed by nine one-byte counts starting at byte 22. Slot 8, for example, reads its
            // ID at 20 and its count at 30.
            for (int i = 0; i < 9; ++i)
            {
                ushort itemID = (ushort)netMessage.GetInt16(4 + i * 2);
                byte itemCount = netMessage.GetInt8(22 + i);

                SetBagInfo(itemID, itemCount, i);
                // The shop and price refreshes run once per slot, nine times for each snapshot.
                GUIGlobal.UIGlobal.GameRefreshFightingShop(GUIGlobal.UIGlobal.UpdateShopType.Update_Shop_PlayerBagItem);
                GameUI.UIService.UpdateEquipPrice();

            }
            // skill refresh
            GUIGlobal.UIGlobal.GameRefreshConsumebles();
            // Setting CanRecommNext here means HandleActorBuyFlag will not repeat the
            // recommendation while the flag stays true.
            GUIGlobal.UIGlobal.CanRecommNext = true;
            GameUI.UIService.RecommendEquipment(GameGloble.ActorData.Gold);
            GUIGlobal.AllPlayersInfo playerInfo = GUIGlobal.UIGlobal.GetAllPlayersInfo(GameGloble.RoomSeatID);
            if (playerInfo != null)
            {
                // The seat summary is copied from playerBagItem for as many entries as Equips
                // holds, so playerBagItem must be at least that long.
                for (int i = 0; i < playerInfo.Equips.Length; ++i)
                {
                    playerInfo.Equips[i] = GUIGlobal.UIGlobal.playerBagItem[i].IconID;
                    playerInfo.EquipSort[i] = GUIGlobal.UIGlobal.playerBagItem[i].ShoeSort;
                }
                GUIGlobal.UIGlobal.GameRefreshFightingStatistics();
            }
        }

        void HandleActorBuyFlag()
        {
            // A nonzero byte at offset 4 allows purchases and zero forbids them.
            byte CanBuy = netMessage.GetInt8(4);
            GameUI.UIEvent.SetCanBuyEquipment(CanBuy > 0);
            // The check reads back the global flag that SetCanBuyEquipment maintains. It
            // recommends only when buying is allowed and no recommendation is pending, then sets
            // CanRecommNext so that repeated flags do not trigger it again.
            if (GUIGlobal.UIGlobal.CanBuyEquipment && !GUIGlobal.UIGlobal.CanRecommNext)
            {
                GUIGlobal.UIGlobal.CanRecommNext = true;
                GameUI.UIService.RecommendEquipment(GameGloble.ActorData.Gold);
            }
        }

        void HandleActorSkillChange()
        {
            // The payload carries four 16-bit skill IDs at offsets 4, 6, 8 and 10 for skill slots
            // 0–3. An ID of 0 leaves that slot untouched.
            for (int i = 0; i < 4; ++i)
            {
                ushort skillID = (ushort)netMessage.GetInt16(4 + i * 2);
                if (skillID > 0)
                {
                    TySkill skill = SkillList.FindSkill(skillID);
                    if (skill != null)
                    {
                        GameUI.UIGloble.heroSkills[i] = skillID;
                        GUIGlobal.UIGlobal.UISkills[i].IconID = skill.IocnID;
                        GUIGlobal.UIGlobal.UISkills[i].ExpendInfo = GameUI.UIService.QuerySkillExpend(skillID);
                        // The skill level is taken as the last decimal digit of the skill ID. For
                        // ID 1023, the string "1023" with its first three characters removed gives
                        // "3", so the level is 3.
                        GUIGlobal.UIGlobal.UISkills[i].SkillLv = byte.Parse(skillID.ToString().Remove(0, skillID.ToString().Length - 1));
                        GUIGlobal.UIGlobal.SetSkillSprite(i, skill.IocnID);
                    }
                    else
                    {
                        // An unknown skill ID only logs a warning; the slot keeps its previous
                        // skill and icon.
                        Debug.LogWarning("Skill is null, ID:" + skillID + ", Index:" + i + " On SkillChange");
                    }
                }
            }
            // The skill info, levels and cost checks are refreshed once after all four slots have
            // been processed.
            GUIGlobal.UIGlobal.GameRefurbishSkillInfo();
            GUIGlobal.UIGlobal.GameUpdateSkillLv();
            GameUI.UIService.CheckSkillExpend();
        }

        public void SendQueryAbility()
        {
            // Sends a header-only packet; the request carries no fields beyond the protocol type.
            SendBasePacket(ProtocolType.ProtocolType_CopyQueryAbility_CS);
        }

        void HandleObjectLevelUp()
        {
            PktObjectLevelUp pkt = new PktObjectLevelUp();
            pkt = (PktObjectLevelUp)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
            GameEngine.ActorController actor = GameGloble.FindActor(pkt.ObjID);
            if (actor != null)
            {
                // A level-up changes only the level and the maximums; current HP and MP are left
                // as they were.
                actor.Level = pkt.Level;
                actor.MaxHP = (int)pkt.MaxHP;
                actor.MaxMP = (int)pkt.MaxMP;
                // The target panel is updated only when the levelled actor is the one currently
                // selected.
                if (actor == GameGloble.SelectedActor)
                {
                    GUIGlobal.UIGlobal.targetProperty.MaxHP = pkt.MaxHP;
                    GUIGlobal.UIGlobal.targetProperty.MaxMP = pkt.MaxMP;
                    GUIGlobal.UIGlobal.GameRefreshTargetInfo();
                }
                GUIGlobal.UIGlobal.UpdateActorLevel(actor.ObjectID, actor.Level);
                // Null is passed for current HP and MP, so only the maximums and the level are
                // supplied to the status column.
                GameUI.UIService.UpdateStateColumnProperty(actor.ObjectID, null, (int)pkt.MaxHP, null, (int)pkt.MaxMP, (int)pkt.Level);

                // The level-up effect is attached to the actor at a zero offset.
                GameEngine.EffectManager.CreateEffectByGroupID(GameEngine.EffectManager.EffectGroupID_OtherActorLevelup, actor, null, Vector3.zero);
            }
        }

        void HandleObjectMaxHealth()
        {
            PktObjectMaxHealth pkt = new PktObjectMaxHealth();
            pkt = (PktObjectMaxHealth)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
            GameEngine.ActorController actor = GameGloble.FindActor(pkt.ObjID);
            if (actor != null)
            {
                // Unlike HandleObjectLevelUp, this handler sets both current and maximum HP and
                // MP.
                actor.MaxHP = pkt.MaxHP;
                actor.HP = pkt.HP;
                actor.MaxMP = pkt.MaxMP;
                actor.MP = pkt.MP;
                if (actor == GameGloble.SelectedActor)
                {
                    GUIGlobal.UIGlobal.targetProperty.MaxHP = pkt.MaxHP;
                    GUIGlobal.UIGlobal.targetProperty.HP = pkt.HP;
                    GUIGlobal.UIGlobal.targetProperty.MaxMP = pkt.MaxMP;
                    GUIGlobal.UIGlobal.targetProperty.MP = pkt.MP;
                    GUIGlobal.UIGlobal.GameRefreshTargetInfo();
                }
                // The level argument is null because this packet carries no level.
                GameUI.UIService.UpdateStateColumnProperty(actor.ObjectID, (int)pkt.HP, (int)pkt.MaxHP, (int)pkt.MP, (int)pkt.MaxMP, null);
            }
        }

        void HandleFightInfo()
        {
            PktFightInfo pkt = new PktFightInfo();
            pkt = (PktFightInfo)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
            // Each order byte packs the camp in the high nibble and the seat in the low nibble.
            // For example, 0x23 means seat 3 of camp 2.
            int deadPosID = pkt.DeadOrder & 0x0f;
            int killPosID = pkt.KillerOrder & 0x0f;
            int deadCampID = pkt.DeadOrder >> 4;
            int killCampID = pkt.KillerOrder >> 4;

            GUIGlobal.KillInfo killInfo = new GUIGlobal.KillInfo();
            string deadString = string.Empty;


            GUIGlobal.AllPlayersInfo beKillPlayerInfo = GUIGlobal.UIGlobal.GetAllPlayersInfo(deadPosID);
            if (beKillPlayerInfo != null)
            {
                // The death is counted only when the seat belongs to a known player.
                beKillPlayerInfo.DieNum++;
                killInfo.BeKillID = beKillPlayerInfo.HeroID;
                killInfo.BeKillFaceID = beKillPlayerInfo.FaceID;
                // Names are written as hero name followed by player name in parentheses, and the
                // order is swapped for AI players.
                deadString = beKillPlayerInfo.HeroName + "(" + beKillPlayerInfo.FaceName + ")";
                if (beKillPlayerInfo.IsAI)
                {
                    deadString = beKillPlayerInfo.FaceName + "(" + beKillPlayerInfo.HeroName + ")";
                }
            }

            string killString = string.Empty;

            GUIGlobal.AllPlayersInfo killPlayerInfo = GUIGlobal.UIGlobal.GetAllPlayersInfo(killPosID);
            if (killPlayerInfo != null)
            {
                killPlayerInfo.KillNum++;
                killInfo.KillID = killPlayerInfo.HeroID;
                killInfo.KillFaceID = killPlayerInfo.FaceID;
                killString = killPlayerInfo.HeroName + "(" + killPlayerInfo.FaceName + ")";
                if (killPlayerInfo.IsAI)
                {
                    killString = killPlayerInfo.FaceName + "(" + killPlayerInfo.HeroName + ")";
                }
            }
            else
            {
                // A killer that is not a player seat is given a face taken from ExtraValue, and
                // its text depends on the camp: 0 gives the tower text, 1 and 2 give camp texts,
                // and anything else gives a default text.
                killInfo.KillID = RoleList.GetFaceID(pkt.ExtraValue);
                killInfo.KillFaceID = RoleList.GetFaceID(pkt.ExtraValue);
                switch (killCampID)
                {
                    case 0:
                        killString = GameUI.UIService.GetUITxt((int)GUIGlobal.UIGlobal.UITxt.Txt_Tower);
                        break;
                    case 1:
                        killString = GameUI.UIService.GetUITxt((int)GUIGlobal.UIGlobal.UITxt.Txt_GodRed);
                        break;
                    case 2:
                        killString = GameUI.UIService.GetUITxt((int)GUIGlobal.UIGlobal.UITxt.Txt_HumanBlue);
                        break;
                    default:
                        killString = GameUI.UIService.GetUITxt((int)GUIGlobal.UIGlobal.UITxt.Txt_Default);
                        break;
                }
            }

           
            // HeroSide is 1 when the victim is on the viewer's camp. A judge has no ActorData camp
            // of its own, so the camp of the followed main actor is used instead.
            if (GUIGlobal.UIGlobal.IsJudge)
            {
                if (deadCampID == GameGloble.MainActor.Camp)
                {
                    killInfo.HeroSide = 1;
                }
                else
                {
                    killInfo.HeroSide = 0;
                }
            }
            else
            {
                if (deadCampID == GameGloble.ActorData.Camp)
                {
                    killInfo.HeroSide = 1;
                }
                else
                {
                    killInfo.HeroSide = 0;
                }
            }

            // MultiKillCount also packs two nibbles: the low nibble goes to killNum and the high
            // nibble to deadNum.
            int killNum = pkt.MultiKillCount & 0xf;
            int deadNum = pkt.MultiKillCount >> 4;
            killInfo.KillInfoType = GUIGlobal.FightKillInfoType.Fight_BothHeroKillInfo;
            // The third argument is true only when a player seat made the kill and ExtraValue is
            // positive.
            killInfo.killNumType = (GUIGlobal.FightKillNum)GameUI.UIService.GetKillLinkText(killNum, deadNum, killPlayerInfo != null && pkt.ExtraValue>0);
            killInfo.InfoDescribe = GameUI.UIService.TxtAddChannel(
                GameUI.UIService.GetFightText(killString, killInfo.killNumType, killCampID, deadString, deadCampID), 
                GUIGlobal.SCType.SC_Map);
            
            GUIGlobal.KillInfo tempKillInfo = null;
            GUIGlobal.KillInfo killInfo2 = null;
            // Looks for a pending entry from the same killer in the temporary list. The first
            // match is taken out of that list so that it can be queued after the new entry.
            for (int i = 0; i < GUIGlobal.UIGlobal.FightingKillInfoTempList.Count; i++)
            {
                killInfo2 = GUIGlobal.UIGlobal.FightingKillInfoTempList.ElementAt<GUIGlobal.KillInfo>(i);
                if (killInfo2 != null && killInfo2.KillID == killInfo.KillID)
                {
                    tempKillInfo = killInfo2;
                    break;
                }
            }
            if (tempKillInfo != null)
            {
                GUIGlobal.UIGlobal.FightingKillInfoTempList.Remove(tempKillInfo);
            }

            GUIGlobal.KillInfo shutDown = null;
            // A high nibble above 2 (3 or more) adds a separate shutdown entry that copies the
            // participants and side of the ordinary kill entry.
            if (deadNum > 2)
            {
                shutDown = new GUIGlobal.KillInfo();
                shutDown.BeKillFaceID = killInfo.BeKillFaceID;
                shutDown.BeKillID = killInfo.BeKillID;
                shutDown.HeroSide = killInfo.HeroSide;
                shutDown.KillFaceID = killInfo.KillFaceID;
                shutDown.KillID = killInfo.KillID;
                shutDown.KillInfoType = GUIGlobal.FightKillInfoType.Fight_BothHeroKillInfo;
                shutDown.killNumType = GUIGlobal.FightKillNum.Fight_ShutDownKill;
                shutDown.InfoDescribe = GameUI.UIService.TxtAddChannel(
                    GameUI.UIService.GetFightText(killString, killCampID, deadString, deadNum, deadCampID), 
                    GUIGlobal.SCType.SC_Map);

            }
            // Sound is suppressed only when a pending or shutdown entry accompanies a kill whose
            // killNum is below 2; in every other case it plays.
            if (tempKillInfo != null || shutDown != null)
            {
                if (killNum < 2)
                {
                    killInfo.PlaySound = false;
                }
                else
                {
                    killInfo.PlaySound = true;
                }
            }
            else
            {
                killInfo.PlaySound = true;
            }

            // make sure the shutdown info displace ahead.
            if (shutDown != null && killNum < 2)
            {
                GUIGlobal.UIGlobal.FightingKillInfoList.Add(shutDown);
                if (tempKillInfo != null)
                {
                    GUIGlobal.UIGlobal.FightingKillInfoList.Add(tempKillInfo);
                }
            }
            else
            {
                GUIGlobal.UIGlobal.FightingKillInfoList.Add(killInfo);
                if (shutDown != null)
                {
                    GUIGlobal.UIGlobal.FightingKillInfoList.Add(shutDown);
                }
                if (tempKillInfo != null)
                {
                    GUIGlobal.UIGlobal.FightingKillInfoList.Add(tempKillInfo);
                }
            }

            // Up to four assisting seats are credited, and each ID that maps to a known player
            // gets one assist.
            GUIGlobal.AllPlayersInfo helpPlayer = GUIGlobal.UIGlobal.GetAllPlayersInfo(pkt.Assist1);
            if (helpPlayer != null)
            {
                helpPlayer.HelpAttack++;
            }
            helpPlayer = GUIGlobal.UIGlobal.GetAllPlayersInfo(pkt.Assist2);
            if (helpPlayer != null)
            {
                helpPlayer.HelpAttack++;
            }
            helpPlayer = GUIGlobal.UIGlobal.GetAllPlayersInfo(pkt.Assist3);
            if (helpPlayer != null)
            {
                helpPlayer.HelpAttack++;
            }
            helpPlayer = GUIGlobal.UIGlobal.GetAllPlayersInfo(pkt.Assist4);
            if (helpPlayer != null)
            {
                helpPlayer.HelpAttack++;
            }
            GUIGlobal.UIGlobal.GameRefreshFightingStatistics();

        }

        void HandleActorEquipments()
        {
            PktEquipments pkt = new PktEquipments();
            pkt = (PktEquipments)MyCommon.BytesToStruct(netMessage.mBuffer, pkt.GetType());
            // Equipment of an unknown seat is ignored and no refresh happens.
            GUIGlobal.AllPlayersInfo player = GUIGlobal.UIGlobal.GetAllPlayersInfo(pkt.ActorSeatID);
            if (player == null)
            {
                return;
            }
            // The six equipment IDs are turned into icon and sort values through ItemList for the
            // statistics panel.
            player.Equips[0] = ItemList.GetItemIcon(pkt.Equipment1);
            player.Equips[1] = ItemList.GetItemIcon(pkt.Equipment2);
            player.Equips[2] = ItemList.GetItemIcon(pkt.Equipment3);
            player.Equips[3] = ItemList.GetItemIcon(pkt.Equipment4);
            player.Equips[4] = ItemList.GetItemIcon(pkt.Equipment5);
            player.Equips[5] = ItemList.GetItemIcon(pkt.Equipment6);

            player.EquipSort[0] = ItemList.GetItemSort(pkt.Equipment1);
            player.EquipSort[1] = ItemList.GetItemSort(pkt.Equipment2);
            player.EquipSort[2] = ItemList.GetItemSort(pkt.Equipment3);
            player.EquipSort[3] = ItemList.GetItemSort(pkt.Equipment4);
            player.EquipSort[4] = ItemList.GetItemSort(pkt.Equipment5);
            player.EquipSort[5] = ItemList.GetItemSort(pkt.Equipment6);

            GUIGlobal.UIGlobal.GameRefreshFightingStatistics();
        }

        void HandleCopyEndValues()
        {
            // A count byte at offset 4 is followed by that many 7-byte records: a seat byte, a
            // 32-bit money value and a 16-bit kill count. With a count of 2, the records sit at
            // bytes 5–11 and 12–18.
            byte size = netMessage.GetInt8(4);
            int offset = 5;
            for (int i = 0; i < size; ++i)
            {
                // The seat byte on the wire is 1-based, so seat 1 becomes index 0. A seat byte of
                // 0 would give index -1.
                int roomID = netMessage.GetInt8(offset++) - 1;
                int money = netMessage.GetInt32(offset);
                offset += 4;
                int killSoldiers = netMessage.GetInt16(offset);
                offset += 2;
                if (GUIGlobal.UIGlobal.allPlayerInfo[roomID] != null)
                {
                    GUIGlobal.UIGlobal.allPlayerInfo[roomID].Money = money;
                    GUIGlobal.UIGlobal.allPlayerInfo[roomID].KillSoldiers = killSoldiers;
                }
            }
            // The end-of-match statistics are refreshed once after every record has been applied.
            GUIGlobal.UIGlobal.GameUpdateEndStatistics();
        }

        void HandleCopyNotifyMessage()
        {
            // The byte at offset 4 holds the streak level in its low nibble and the camp in its
            // high nibble, and p keeps the camp after the shift.
            int p = netMessage.GetInt8(4);
            int killLink = p & 0xf;
            p >>= 4;
            byte messageID = netMessage.GetInt8(5);
            string msgString = string.Empty;
            switch (messageID)
            {
                case (int)SC_CopyNotifyMessageID.CNMID_FirstBlood:
                    msgString = GUIGlobal.UIGlobal.GetMessageStr(3001);
                    GUIGlobal.UIGlobal.PlaySE(37);
                    break;
                case (int)SC_CopyNotifyMessageID.CNMID_MultiKill:
                    // Each announcement has a variant for the player's own camp and one for the
                    // other camp; the other camp's message ID is 10 higher. For example, streak
                    // level 2 gives 3004 for the own camp and 3014 for the other.
                    if (p == GameGloble.ActorData.Camp)
                    {
                        switch (killLink)
                        {
                            case 1:
                                msgString = GUIGlobal.UIGlobal.GetMessageStr(3003);
                                break;
                            case 2:
                                msgString = GUIGlobal.UIGlobal.GetMessageStr(3004);
                                break;
                            case 3:
                                msgString = GUIGlobal.UIGlobal.GetMessageStr(3005);
                                break;
                            default:
                                msgString = GUIGlobal.UIGlobal.GetMessageStr(3002);
                                break;
                        }
                    }
                    else
                    {
                        switch (killLink)
                        {
                            case 1:
                                msgString = GUIGlobal.UIGlobal.GetMessageStr(3013);
                                break;
                            case 2:
                                msgString = GUIGlobal.UIGlobal.GetMessageStr(3014);
                                break;
                            case 3:
                                msgString = GUIGlobal.UIGlobal.GetMessageStr(3015);
                                break;
                            default:
                                msgString = GUIGlobal.UIGlobal.GetMessageStr(3012);
                                break;
                        }
                    }
                    break;
                case (int)SC_CopyNotifyMessageID.CNMID_SuperSoldier:
                    switch (killLink)
                    {
                        case 1:
                            if (p == GameGloble.ActorData.Camp)
                            {
                                msgString = GUIGlobal.UIGlobal.GetMessageStr(3007);
                            }
                            else
                            {
                                msgString = GUIGlobal.UIGlobal.GetMessageStr(3017);
                            }
                            break;
                        case 2:
                            if (p == GameGloble.ActorData.Camp)
                            {
                                msgString = GUIGlobal.UIGlobal.GetMessageStr(3008);
                            }
                            else
                            {
                                msgString = GUIGlobal.UIGlobal.GetMessageStr(3018);
                            }
                            break;
                        case 3:
                            if (p == GameGloble.ActorData.Camp)
                            {
                                msgString = GUIGlobal.UIGlobal.GetMessageStr(3009);
                            }
                            else
                            {
                                msgString = GUIGlobal.UIGlobal.GetMessageStr(3019);
                            }
                            break;
                        default:
                            if (p == GameGloble.ActorData.Camp)
                            {
                                msgString = GUIGlobal.UIGlobal.GetMessageStr(3006);
                            }
                            else
                            {
                                msgString = GUIGlobal.UIGlobal.GetMessageStr(3016);
                            }
                            break;
                    }
                    // The super-soldier sound is throttled to at most once every 3 seconds, with
                    // separate timers for the own camp and the other camp.
                    if (p == GameGloble.ActorData.Camp)
                    {
                        if (Time.time - GUIGlobal.UIGlobal.LastSuperSoldierTime >= 3)
                        {
                            GUIGlobal.UIGlobal.LastSuperSoldierTime = Time.time;
                            GUIGlobal.UIGlobal.PlaySE(33);
                        }
                    }
                    else
                    {
                        if (Time.time - GUIGlobal.UIGlobal.LastOtherSuperSoldierTime >= 3)
                        {
                            GUIGlobal.UIGlobal.LastOtherSuperSoldierTime = Time.time;
                            GUIGlobal.UIGlobal.PlaySE(34);
                        }
                    }
                    break;
                case (int)SC_CopyNotifyMessageID.CNMID_MagicalSoldier:
                    if (p == GameGloble.ActorData.Camp)
                    {
                        msgString = GUIGlobal.UIGlobal.GetMessageStr(3011);
                    }
                    else
                    {
                        msgString = GUIGlobal.UIGlobal.GetMessageStr(3021);
                    }
                    break;
                case (int)SC_CopyNotifyMessageID.CNMID_Juggernaut:
                    if (p == GameGloble.ActorData.Camp)
                    {
                        msgString = GUIGlobal.UIGlobal.GetMessageStr(3010);
                    }
                    else
                    {
                        msgString = GUIGlobal.UIGlobal.GetMessageStr(3020);
                    }
                    break;
                case (int)SC_CopyNotifyMessageID.CNMID_Intercept:
                    if (p == GameGloble.ActorData.Camp)
                    {
                        msgString = GUIGlobal.UIGlobal.GetMessageStr(3022);
                    }
                    else
                    {
                        msgString = GUIGlobal.UIGlobal.GetMessageStr(3023);
                    }
                    break;
                case (int)SC_CopyNotifyMessageID.CNMID_AllDead:
                    msgString = GUIGlobal.UIGlobal.GetMessageStr(3024);
                    break;
                // An unknown message ID leaves msgString empty, yet it is still passed to
                // TxtAddChannel and appended to the chat.
                default:
                    break;
            }
            msgString = GameUI.UIService.TxtAddChannel(msgString, GUIGlobal.SCType.SC_Map);
            GUIGlobal.UIRoomGlobal.ChatInfo.Add(msgString);

            // The chat refresh runs after the message has been added to ChatInfo.
            GUIGlobal.UIGlobal.GameRefreshFightingChatInfo();
        }
        
        void HandleCopyCampAce()
        {
            // The byte at offset 4 is the camp whose members are all dead.
            byte camp = netMessage.GetInt8(4);
            GUIGlobal.KillInfo killInfo = new GUIGlobal.KillInfo();
            killInfo.KillInfoType = GUIGlobal.FightKillInfoType.Fight_SingleHeroKillInfo;
            killInfo.killNumType = GUIGlobal.FightKillNum.Fight_AllDead;
            // As in HandleFightInfo, a judge compares against the main actor's camp, while a
            // player compares against their own ActorData camp.
            if (GUIGlobal.UIGlobal.IsJudge)
            {
                if (camp == GameGloble.MainActor.Camp)
                {
                    killInfo.HeroSide = 1;
                }
                else
                {
                    killInfo.HeroSide = 0;
                }
            }
            else
            {
                if (camp == GameGloble.ActorData.Camp)
                {
                    killInfo.HeroSide = 1;
                }
                else
                {
                    killInfo.HeroSide = 0;
                }
            }

            string campString;
            // Camp 1 selects the first camp's text and icon ID, and every other value falls
            // through to the second camp's text and icon ID.
            if (camp == 1)
            {
                campString = GameUI.UIService.GetUITxt((int)GUIGlobal.UIGlobal.UITxt.Txt_GodRed);
                killInfo.KillFaceID = 1019;
                killInfo.KillID = 1019;
            }
            else
            {
                campString = GameUI.UIService.GetUITxt((int)GUIGlobal.UIGlobal.UITxt.Txt_HumanBlue);
                killInfo.KillFaceID = 1018;
                killInfo.KillID = 1018;
            }
            killInfo.InfoDescribe = GameUI.UIService.TxtAddChannel(
                GameUI.UIService.GetAllDeadText(campString, camp),
                GUIGlobal.SCType.SC_Map);
            // This entry goes straight into FightingKillInfoList with PlayCenter set and without
            // the pending-entry merging that HandleFightInfo performs.
            killInfo.PlayCenter = true;
            GUIGlobal.UIGlobal.FightingKillInfoList.Add(killInfo);
        }
    }
}
