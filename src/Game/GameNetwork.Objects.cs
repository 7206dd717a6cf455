/*
 * Decodes incoming game packets about skills, scores, world objects, magic, effects, fog-of-war
 * viewers and movement. Each handler reads the packet in netMessage, either by fixed byte offsets
 * or by mapping mBuffer onto a packet struct with MyCommon.BytesToStruct. The results go into
 * GameGloble's actor and magic registries and into the GUIGlobal and GameUI state. Skill handlers
 * keep UI slots 0 to 3 for regular skills and 4 and 5 for selected skills. Show handlers create
 * objects, reading older packet layouts while old recordings play. When a target object is not
 * present yet, the pending action is recorded with ActionCacheManager, which is also told when
 * objects appear and disappear.
 */
namespace Game
{
    public partial class GameNetwork
    {
        /// <summary>
        /// The payload starts at offset 4 and holds four 16-bit skill IDs, four current cooldowns,
        /// four full cooldowns and four one-byte learn flags. Slot i therefore reads offsets 4+2i,
        /// 12+2i, 20+2i and 28+i; slot 2 reads 8, 16, 24 and 30.
        /// </summary>
        void HandleActorSkills()
        {
            ushort id;
            ushort cd;
            ushort cdt;
            byte canLevelUp;

            for (int i = 0; i < 4; ++i)
            {
                // Casting to ushort keeps IDs and times above 32767 positive.
                id = (ushort)netMessage.GetInt16(4 + i * 2);
                cd = (ushort)netMessage.GetInt16(4 + 4 * 2 + i * 2);
                cdt = (ushort)netMessage.GetInt16(4 + 2 * 4 * 2 + i * 2);
                canLevelUp = netMessage.GetInt8(4 + 3 * 4 * 2 + i);

                GameUI.UIGloble.heroSkills[i] = id;
                // Cost info is queried even for an empty slot with ID 0.
                GUIGlobal.UIGlobal.UISkills[i].ExpendInfo = GameUI.UIService.QuerySkillExpend(id);

                // State ends up 0 for an empty or unknown slot, 1 when the skill's DoType is above
                // zero, and 2 otherwise.
                if (id > 0)
                {
                    TySkill _skill = SkillList.FindSkill(id);
                    if (_skill != null)
                    {
                        if (_skill.DoType > 0)
                        {
                            if(_skill.DoType == 5 || _skill.DoType == 12)
                            {
                                // This check runs before State is overwritten below, so the rotate
                                // effect starts only for a slot that was 0 before this packet.
                                if(GUIGlobal.UIGlobal.UISkills[i].State == 0)
                                {
                                    GUIGlobal.UIGlobal.ActiveSkillRotateEffect(i, true, false);
                                }
                            }
                            GUIGlobal.UIGlobal.UISkills[i].State = 1;
                        }
                        else
                        {
                            GUIGlobal.UIGlobal.UISkills[i].State = 2;
                        }
                        // Times arrive scaled by ten: a cd of 35 becomes 3.5.
                        GUIGlobal.UIGlobal.UISkills[i].CD.CurrCDTime = cd * 0.1f;
                        GUIGlobal.UIGlobal.UISkills[i].CD.MaxCDTime = cdt * 0.1f;
                        string _idText = id.ToString();
                        // The level is the last decimal digit of the skill ID, so ID 1023 gives
                        // level 3.
                        GUIGlobal.UIGlobal.UISkills[i].SkillLv = byte.Parse(_idText.Remove(0, _idText.Length - 1));
                    }
                    else
                    {
                        GUIGlobal.UIGlobal.UISkills[i].State = 0;
                        UnityEngine.Debug.LogWarning("Not find skill. ID:" + id.ToString());
                    }
                }
                else
                {
                    GUIGlobal.UIGlobal.UISkills[i].State = 0;
                }

                GUIGlobal.UIGlobal.UISkills[i].CanLearn = canLevelUp > 0;
            }
            // The UI refresh runs once, after all four slots are updated.
            GUIGlobal.UIGlobal.GameRefurbishSkillInfo();
            GUIGlobal.UIGlobal.GameUpdateSkillLv();
            GameUI.UIService.CheckSkillExpend();
        }

        /// <summary>
        /// The packet carries a slot index byte and a 16-bit cooldown. Indexes at or beyond
        /// maxConnectCount are only logged.
        /// </summary>
        void HandleSkillCDTime()
        {
            MessagePacket.PktByteWord pktCooldown = new MessagePacket.PktByteWord();
            // BytesToStruct maps the whole receive buffer onto the struct, so field positions
            // follow the struct layout rather than explicit offsets.
            pktCooldown = (MessagePacket.PktByteWord)MyCommon.BytesToStruct(netMessage.mBuffer, pktCooldown.GetType());

            if (pktCooldown.Byte < maxConnectCount)
            {
                byte index = pktCooldown.Byte;
                switch(index)
                {
                    default:
                    {
                        // Indexes from 7 up are matched against the Index stored on UISkills slots
                        // 7 and above. A matching slot's position replaces the packet index; with
                        // no match, the packet index is used as it is.
                        if (index >= 7)
                        {
                            for (int i = 7; i < maxConnectCount; ++i)
                            {
                                if (GUIGlobal.UIGlobal.UISkills[i].Index == index)
                                {
                                    index = (byte)i;
                                    break;
                                }
                            }
                        }
                        GUIGlobal.CDTime _cdTime = null;
                        // Cooldowns are found by the key Skill plus the slot number, such as
                        // Skill5. A missing or null entry is ignored.
                        if (GUIGlobal.UIGlobal.CDTimes.TryGetValue("Skill" + index.ToString(), out _cdTime) && _cdTime != null)
                        {
                            _cdTime.CurrCDTime = pktCooldown.Word * 0.1f;
                            // MaxCDTime is raised to the new current time so the current value
                            // never exceeds it. A max of 3.0 and a packet word of 45 leave both at
                            // 4.5.
                            if (_cdTime.MaxCDTime < _cdTime.CurrCDTime)
                            {
                                _cdTime.MaxCDTime = _cdTime.CurrCDTime;
                            }
                        }
                    }
                    break;
                }
            }
            else
            {
                UnityEngine.Debug.LogWarning("Skill index  is wrong, In HandleSkillCDTime. Index:" + pktCooldown.Byte.ToString());
            }
        }

        /// <summary>
        /// Handles one of the four regular slots; an Index outside 0 to 3 is only logged.
        /// </summary>
        void HandleSkillLevelUp()
        {
            MessagePacket.PktSkillLevelUp pktSkillLevelUp = new MessagePacket.PktSkillLevelUp();
            pktSkillLevelUp = (MessagePacket.PktSkillLevelUp)MyCommon.BytesToStruct(netMessage.mBuffer, pktSkillLevelUp.GetType());
            if (pktSkillLevelUp.Index >= 0 && pktSkillLevelUp.Index < 4)
            {
                // ID, full cooldown, cost info and level are replaced on every level-up. The
                // current cooldown is left as it was.
                GameUI.UIGloble.heroSkills[pktSkillLevelUp.Index] = pktSkillLevelUp.SkillID;
                GUIGlobal.UIGlobal.UISkills[pktSkillLevelUp.Index].CD.MaxCDTime = pktSkillLevelUp.MaxCDTime * 0.1f;
                GUIGlobal.UIGlobal.UISkills[pktSkillLevelUp.Index].ExpendInfo = GameUI.UIService.QuerySkillExpend(pktSkillLevelUp.SkillID);
                string _idText = pktSkillLevelUp.SkillID.ToString();
                GUIGlobal.UIGlobal.UISkills[pktSkillLevelUp.Index].SkillLv = byte.Parse(_idText.Remove(0, _idText.Length - 1));
                // Only a slot whose State is 0 gets a new State: 1 or 2 by DoType, as in
                // HandleActorSkills, plus the rotate effect for DoType 5 or 12. An unknown skill
                // leaves it at 0.
                if (GUIGlobal.UIGlobal.UISkills[pktSkillLevelUp.Index].State == 0)
                {
                    TySkill _skill = SkillList.FindSkill(pktSkillLevelUp.SkillID);
                    if (_skill != null && _skill.DoType > 0)
                    {
                        GUIGlobal.UIGlobal.UISkills[pktSkillLevelUp.Index].State = 1;
                        if (_skill.DoType == 5 || _skill.DoType == 12)
                        {
                            GUIGlobal.UIGlobal.ActiveSkillRotateEffect(pktSkillLevelUp.Index, true, false);
                        }
                    }
                    else if (_skill != null)
                    {
                        GUIGlobal.UIGlobal.UISkills[pktSkillLevelUp.Index].State = 2;
                    }
                }
                // Every regular slot loses its learn flag, not only the one just raised.
                for (int i = 0; i < 4; i++)
                {
                    GUIGlobal.UIGlobal.UISkills[i].CanLearn = false;
                }
                GUIGlobal.UIGlobal.GameRefurbishSkillInfo();
                GUIGlobal.UIGlobal.GameUpdateSkillLv();
                GameUI.UIService.CheckSkillExpend();
            }
            else
            {
                UnityEngine.Debug.LogWarning("Skill index is wrong, In HandleSkillLevelUp. Index:" + pktSkillLevelUp.Index.ToString());
            }
        }

        /// <summary>
        /// Not applied in JudgMode. The payload from offset 4 is two entries of three 16-bit values
        /// (ID, current cooldown, full cooldown), so entry 1 starts at offset 10. The two entries
        /// fill slots 4 and 5.
        /// </summary>
        void HandleSelectedSkills()
        {
            if (GameGloble.JudgMode)
            {
                return;
            }
            
            TySkill _skill;
            ushort id;
            ushort cd;
            ushort cdt;

            int pos = 4;
            // The list is rebuilt from scratch, so an entry whose skill is not found leaves its
            // slot untouched but absent from CallHeroSkill.
            GUIGlobal.UIGlobal.CallHeroSkill.Clear();
            for (int i = 0; i < 2; ++i)
            {
                id = (ushort)netMessage.GetInt16(pos);
                pos += 2;
                cd = (ushort)netMessage.GetInt16(pos);
                pos += 2;
                cdt = (ushort)netMessage.GetInt16(pos);
                pos += 2;

                _skill = SkillList.FindSkill(id);
                if (_skill != null)
                {
                    int index = 4 + i;
                    GameUI.UIGloble.heroSkills[index] = _skill.SkillID;
                    GUIGlobal.UIGlobal.UISkills[index].CanLearn = false;
                    GUIGlobal.UIGlobal.UISkills[index].Count = 0;
                    GUIGlobal.UIGlobal.UISkills[index].IconID = _skill.SkillID;
                    GUIGlobal.UIGlobal.UISkills[index].Index = (byte)index;
                    GUIGlobal.UIGlobal.UISkills[index].CD.CurrCDTime = cd * 0.1f;
                    GUIGlobal.UIGlobal.UISkills[index].CD.MaxCDTime = cdt * 0.1f;
                    GUIGlobal.UIGlobal.UISkills[index].ExpendInfo = GameUI.UIService.QuerySkillExpend(_skill.SkillID);

                    // State is 1 for a DoType above zero and 2 otherwise. Selected skills never
                    // get 0 here because unknown IDs are skipped.
                    if (_skill.DoType > 0)
                    {
                        GUIGlobal.UIGlobal.UISkills[index].State = 1;
                    }
                    else
                    {
                        GUIGlobal.UIGlobal.UISkills[index].State = 2;
                    }

                    GUIGlobal.UIGlobal.CallHeroSkill.Add(GUIGlobal.UIGlobal.UISkills[index]);
                }
                else
                {
                    UnityEngine.Debug.LogError("Not found skill. ID:" + id.ToString());
                }
            }

            GUIGlobal.UIGlobal.GameRefreshCallHeroSkill();
            GUIGlobal.UIGlobal.GameRefreshConsumebles();
        }

        void HandleMagicEffect()
        {
            // The 32-bit value at offset 4 is reinterpreted as unsigned, so a value with the top
            // bit set stays a large positive number.
            GameGloble.MainActorMagicEffect = (uint)netMessage.GetInt32(4);
        }

        void HandleCopyCampScore()
        {
            MessagePacket.PktByte2 pktCampScore = new MessagePacket.PktByte2();
            pktCampScore = (MessagePacket.PktByte2)MyCommon.BytesToStruct(netMessage.mBuffer, pktCampScore.GetType());

            // Byte1 is camp 1's score and Byte2 the other camp's. A player in any camp other than
            // 1 sees them swapped into MyScore and OtherScore.
            if (GameGloble.ActorData.Camp == 1)
            {
                GUIGlobal.UIGlobal.MyScore = pktCampScore.Byte1;
                GUIGlobal.UIGlobal.OtherScore = pktCampScore.Byte2;
            }
            else
            {
                GUIGlobal.UIGlobal.MyScore = pktCampScore.Byte2;
                GUIGlobal.UIGlobal.OtherScore = pktCampScore.Byte1;
            }
            GUIGlobal.UIGlobal.GameRefreshScoreInfo();
            GUIGlobal.UIWatchGlobal.OnUpdateKill();
            GUIGlobal.UIGlobal.GameRefreshFightingStatistics();
        }

        /// <summary>
        /// Creates a non-hero object (building, neutral or soldier), places it, sets its health
        /// bar, minimap entry and first action. Nothing is created when the role is unknown, or
        /// when MainActor is missing outside JudgMode.
        /// </summary>
        void HandleObjectShow()
        {
            MessagePacket.PktObjectShow pktServerAdd = new MessagePacket.PktObjectShow();

            // Recordings of video version 2 or lower use the old layout, which has no weapon
            // index. It is copied field by field into the current struct with WeaponIndex 0.
            if (GameRecorder.Playing && GameRecorder.NowVideoVersion <= 2)
            {
                MessagePacket.PktOldObjectShow pktOldServerAdd = new MessagePacket.PktOldObjectShow();
                pktOldServerAdd = (MessagePacket.PktOldObjectShow)MyCommon.BytesToStruct(netMessage.mBuffer, pktOldServerAdd.GetType());
                pktServerAdd.pktSize = pktOldServerAdd.pktSize;
                pktServerAdd.pktType = pktOldServerAdd.pktType;
                pktServerAdd.objID = pktOldServerAdd.objID;
                pktServerAdd.objType = pktOldServerAdd.objType;
                pktServerAdd.ID = pktOldServerAdd.ID;
                pktServerAdd.WeaponIndex = 0;
                pktServerAdd.Camp = pktOldServerAdd.Camp;
                pktServerAdd.X = pktOldServerAdd.X;
                pktServerAdd.Y = pktOldServerAdd.Y;
                pktServerAdd.Direction = pktOldServerAdd.Direction;
                pktServerAdd.HP = pktOldServerAdd.HP;
                pktServerAdd.maxHP = pktOldServerAdd.maxHP;
                pktServerAdd.MP = pktOldServerAdd.MP;
                pktServerAdd.maxMP = pktOldServerAdd.maxMP;
                pktServerAdd.Speed = pktOldServerAdd.Speed;
                pktServerAdd.AttackSpeed = pktOldServerAdd.AttackSpeed;
                pktServerAdd.AttackRange = pktOldServerAdd.AttackRange;
                pktServerAdd.Action = pktOldServerAdd.Action;
                pktServerAdd.targetX = pktOldServerAdd.targetX;
                pktServerAdd.targetY = pktOldServerAdd.targetY;
                pktServerAdd.targetID = pktOldServerAdd.targetID;
                pktServerAdd.DefaultRotationY = pktOldServerAdd.DefaultRotationY;
            }
            else
            {
                pktServerAdd = (MessagePacket.PktObjectShow)MyCommon.BytesToStruct(netMessage.mBuffer, pktServerAdd.GetType());
            }

            // ID 100 becomes ID 99 when the object is not in MainActor's camp, and the role lookup
            // below then uses 99.
            if (pktServerAdd.ID == 100 && GameGloble.MainActor != null && pktServerAdd.Camp != GameGloble.MainActor.Camp)
            {
                pktServerAdd.ID = 99;
            }

            TyRole _role = RoleList.FindRole(pktServerAdd.ID);
            if (_role == null)
            {
                return;
            }

            if (!GameGloble.JudgMode && GameGloble.MainActor == null)
            {
                UnityEngine.Debug.LogWarning("MainActor is null when HandleObjectShow.");
                return;
            }
            
            // The last argument is true only for objType 6, which also makes the actor a Building
            // below.
            GameEngine.ActorController _actor = GameGloble.AddActor(pktServerAdd.objID, _role.Model, pktServerAdd.Camp, pktServerAdd.objType == 6);
            if (_actor != null)
            {
                if (pktServerAdd.objType == 6)
                {
                    _actor.Type = GameEngine.ActorController.ActorType.Building;
                    if (GameGloble.JudgMode)
                    {
                        if (pktServerAdd.Camp == 1)
                        {
                            _actor.HealthBar.SetType(6);
                        }
                        else
                        {
                            _actor.HealthBar.SetType(7);
                        }
                    }
                    else
                    {
                        if (pktServerAdd.Camp == GameGloble.MainActor.Camp)
                        {
                            _actor.HealthBar.SetType(6);
                        }
                        else
                        {
                            _actor.HealthBar.SetType(7);
                        }
                    }
                }
                else if (_role.ActorType == 3)
                {
                    _actor.Type = GameEngine.ActorController.ActorType.Neutral;
                }
                else
                {
                    _actor.Type = GameEngine.ActorController.ActorType.soldier;
                }
                _actor.role = _role;
                // Neutral actors also get OnNeutralShow once their role is set.
                if (_actor.Type == GameEngine.ActorController.ActorType.Neutral)
                {
                    _actor.OnNeutralShow();
                }

                // In JudgMode there is no MainActor, so camp 1 takes the health bar type and
                // minimap kind 2 that the player's own camp gets otherwise. Every other camp gets
                // 3.
                if (GameGloble.JudgMode)
                {
                    if (pktServerAdd.Camp == 1)
                    {
                        _actor.HealthBar.SetType(2);
                        GUIGlobal.UIGlobal.GameAddMinMap(pktServerAdd.objID, _actor.ShowType, 2, _actor.transform, _actor.role.HeroID);
                    }
                    else
                    {
                        _actor.HealthBar.SetType(3);
                        GUIGlobal.UIGlobal.GameAddMinMap(pktServerAdd.objID, _actor.ShowType, 3, _actor.transform, _actor.role.HeroID);
                    }
                }
                else
                {
                    if (pktServerAdd.Camp == GameGloble.MainActor.Camp)
                    {
                        _actor.HealthBar.SetType(2);
                        GUIGlobal.UIGlobal.GameAddMinMap(pktServerAdd.objID, _actor.ShowType, 2, _actor.transform, _actor.role.HeroID);
                    }
                    else
                    {
                        _actor.HealthBar.SetType(3);
                        GUIGlobal.UIGlobal.GameAddMinMap(pktServerAdd.objID, _actor.ShowType, 3, _actor.transform, _actor.role.HeroID);
                    }
                }

                // For ID 100 the DefaultRotationY field carries EyeCount instead, which is why it
                // is not applied as a rotation further down.
                if (pktServerAdd.ID == 100)
                {
                    _actor.HealthBar.EyeCount = pktServerAdd.DefaultRotationY;
                    _actor.HealthBar.SetType(15);
                }
                else if (pktServerAdd.ID == 99)
                {
                    _actor.HealthBar.SetType(16);
                }

                _actor.ObjectID = pktServerAdd.objID;
                // Speed and AttackSpeed are scaled by 0.1 here, so 35 becomes 3.5, while
                // AttackRange is used as sent.
                _actor.speed = pktServerAdd.Speed * 0.1f;
                _actor.SetPosition(new UnityEngine.Vector3(pktServerAdd.X, 0, pktServerAdd.Y));
                _actor.ReSetTargetPos();
                _actor.SetHP(pktServerAdd.HP, pktServerAdd.maxHP);
                _actor.SetMP(pktServerAdd.MP, pktServerAdd.maxMP);
                _actor.Camp = pktServerAdd.Camp;
                _actor.AttackSpeed = pktServerAdd.AttackSpeed * 0.1f;
                _actor.AttackRange = pktServerAdd.AttackRange;

                if (pktServerAdd.ID != 100 && pktServerAdd.ID != 99)
                {
                    _actor.DefaultRotationY = pktServerAdd.DefaultRotationY;
                }

                // Reset runs on every shown object before its action is applied.
                _actor.Reset();

                // Actions 1 and 2 walk to the target point; 3 chases, 4 catches and 11 attacks the
                // target object. For 3 and 4, when the target is not present yet, the actor walks
                // to the target point and the action is recorded with ActionCacheManager: code 2
                // for a chase, 1 for a catch. Action 11 is dropped when the target is missing.
                switch (pktServerAdd.Action)
                {
                    case 1:
                    case 2:
                        _actor.MoveToTarget(new UnityEngine.Vector3(pktServerAdd.targetX, 0, pktServerAdd.targetY));
                        break;
                    case 3:
                        {
                            GameEngine.ActorController _targetActor = GameGloble.FindActor(pktServerAdd.targetID);
                            if (_targetActor != null)
                            {
                                _actor.ChaseTarget(_targetActor);
                            }
                            else
                            {
                                _actor.MoveToTarget(new UnityEngine.Vector3(pktServerAdd.targetX, 0, pktServerAdd.targetY));
                                ActionCacheManager.CacheObjAction(pktServerAdd.objID, 2, pktServerAdd.targetID);
                            }
                        }
                        break;
                    case 4:
                        {
                            GameEngine.ActorController _targetActor = GameGloble.FindActor(pktServerAdd.targetID);
                            if (_targetActor != null)
                            {
                                _actor.CatchTarget(_targetActor);
                            }
                            else
                            {
                                _actor.MoveToTarget(new UnityEngine.Vector3(pktServerAdd.targetX, 0, pktServerAdd.targetY));
                                ActionCacheManager.CacheObjAction(pktServerAdd.objID, 1, pktServerAdd.targetID);
                            }
                        }
                        break;
                    case 11:
                        {
                            GameEngine.ActorController _targetActor = GameGloble.FindActor(pktServerAdd.targetID);
                            if (_targetActor != null)
                            {
                                _actor.DoAttack(_targetActor);
                            }
                        }
                        break;
                    default:
                        break;
                }

                // Tells ActionCacheManager the object now exists, after the actor and its own
                // action are set up.
                ActionCacheManager.OnObjectShow(pktServerAdd.objID);

                if (GameGloble.MainActor != null && !GameGloble.JudgMode)
                {
                    // Outside JudgMode, colliders are on only for objects in a camp other than
                    // MainActor's.
                    _actor.SetColliderEnabled(_actor.Camp != GameGloble.MainActor.Camp);
                }
            }

            // The event fires only when an actor was created, and it passes the role's ID rather
            // than the object ID.
            if (OnObjectShow != null && _actor != null)
                OnObjectShow.Invoke(_actor.role.ID);
        }

        /// <summary>
        /// Creates a hero. Like HandleObjectShow, it reads the old layout for recordings of version
        /// 2 or lower, skips unknown roles and needs MainActor outside JudgMode.
        /// </summary>
        void HandleActorShow()
        {
            MessagePacket.PktActorShow pktGameActor = new MessagePacket.PktActorShow();
            if (GameRecorder.Playing && GameRecorder.NowVideoVersion <= 2)
            {
                MessagePacket.PktOldActorShow pktOldGameActor = new MessagePacket.PktOldActorShow();
                pktOldGameActor = (MessagePacket.PktOldActorShow)MyCommon.BytesToStruct(netMessage.mBuffer, pktOldGameActor.GetType());
                pktGameActor.pktSize = pktOldGameActor.pktSize;
                pktGameActor.pktType = pktOldGameActor.pktType;
                pktGameActor.objID = pktOldGameActor.objID;
                pktGameActor.temp1 = pktOldGameActor.temp1;
                pktGameActor.temp2 = pktOldGameActor.temp2;
                pktGameActor.temp3 = pktOldGameActor.temp3;
                pktGameActor.temp4 = pktOldGameActor.temp4;
                pktGameActor.temp5 = pktOldGameActor.temp5;
                pktGameActor.temp6 = pktOldGameActor.temp6;
                pktGameActor.temp7 = pktOldGameActor.temp7;
                pktGameActor.RoleID = pktOldGameActor.RoleID;
                pktGameActor.WeaponIndex = 0;
                pktGameActor.Camp = pktOldGameActor.Camp;
                pktGameActor.X = pktOldGameActor.X;
                pktGameActor.Y = pktOldGameActor.Y;
                pktGameActor.Direction = pktOldGameActor.Direction;
                pktGameActor.HP = pktOldGameActor.HP;
                pktGameActor.maxHP = pktOldGameActor.maxHP;
                pktGameActor.MP = pktOldGameActor.MP;
                pktGameActor.maxMP = pktOldGameActor.maxMP;
                pktGameActor.Speed = pktOldGameActor.Speed;
                pktGameActor.AttackSpeed = pktOldGameActor.AttackSpeed;
                pktGameActor.AttackRange = pktOldGameActor.AttackRange;
                pktGameActor.Level = pktOldGameActor.Level;
                pktGameActor.Action = pktOldGameActor.Action;
                pktGameActor.targetX = pktOldGameActor.targetX;
                pktGameActor.targetY = pktOldGameActor.targetY;
                pktGameActor.targetID = pktOldGameActor.targetID;
            }
            else
            {
                pktGameActor = (MessagePacket.PktActorShow)MyCommon.BytesToStruct(netMessage.mBuffer, pktGameActor.GetType());
            }

            TyRole _role = RoleList.FindRole(pktGameActor.RoleID);
            if (_role == null)
            {
                return;
            }

            if (!GameGloble.JudgMode && GameGloble.MainActor == null)
            {
                UnityEngine.Debug.LogWarning("MainActor is null when HandleActorShow.");
                return;
            }

            GameEngine.ActorController _actor = GameGloble.AddActor(pktGameActor.objID, _role.Model, pktGameActor.Camp, false);
            if (_actor != null)
            {
                _actor.Type = GameEngine.ActorController.ActorType.Hero;
                _actor.role = _role;
                // The weapon is chosen by hero, skin and WeaponIndex; old recordings always use
                // index 0.
                _actor.WeaponInfo = GameWeapon.FindWeaponItem(_role.HeroID, _role.SkinID, (ushort)pktGameActor.WeaponIndex);
                _actor.SetWeapon();
                // Heroes use health bar types 0 and 1, with the same camp rule as other objects:
                // camp 1 in JudgMode, MainActor's camp otherwise.
                if (GameGloble.JudgMode)
                {
                    if (pktGameActor.Camp == 1)
                    {
                        _actor.HealthBar.SetType(0);
                        GUIGlobal.UIGlobal.GameAddMinMap(pktGameActor.objID, _actor.ShowType, 2, _actor.transform, _actor.role.HeroID);
                    }
                    else
                    {
                        _actor.HealthBar.SetType(1);
                        GUIGlobal.UIGlobal.GameAddMinMap(pktGameActor.objID, _actor.ShowType, 3, _actor.transform, _actor.role.HeroID);
                    }
                }
                else
                {
                    if (pktGameActor.Camp == GameGloble.MainActor.Camp)
                    {
                        _actor.HealthBar.SetType(0);
                        GUIGlobal.UIGlobal.GameAddMinMap(pktGameActor.objID, _actor.ShowType, 2, _actor.transform, _actor.role.HeroID);
                    }
                    else
                    {
                        _actor.HealthBar.SetType(1);
                        GUIGlobal.UIGlobal.GameAddMinMap(pktGameActor.objID, _actor.ShowType, 3, _actor.transform, _actor.role.HeroID);
                    }
                }
                
                // The name is read from offset 8. An empty name is shown as the hero's name
                // followed by (AI).
                _actor.name = netMessage.GetDelphiStringByUTF8(8);
                if (_actor.name == string.Empty)
                {
                    _actor.name = HeroList.GetHeroName(_role.HeroID) + "(AI)";
                }
                _actor.ActorName = _actor.name;
                _actor.ObjectID = pktGameActor.objID;
                // Heroes scale Speed and AttackSpeed by 0.01 and AttackRange by 0.1, so a Speed of
                // 350 becomes 3.5.
                _actor.speed = pktGameActor.Speed * 0.01f;
                _actor.SetPosition(new UnityEngine.Vector3(pktGameActor.X, 0, pktGameActor.Y));
                _actor.ReSetTargetPos();
                _actor.SetHP(pktGameActor.HP, pktGameActor.maxHP);
                _actor.SetMP(pktGameActor.MP, pktGameActor.maxMP);
                _actor.Camp = pktGameActor.Camp;
                _actor.Level = pktGameActor.Level;
                _actor.AttackSpeed = pktGameActor.AttackSpeed * 0.01f;
                _actor.AttackRange = pktGameActor.AttackRange * 0.1f;
                // Only a hero marked dead is reset before its action. Unlike HandleObjectShow, an
                // unrecognised action resets the hero in the switch below.
                if (_actor.Deaded)
                {
                    _actor.Reset();
                }

                switch (pktGameActor.Action)
                {
                    case 1:
                    case 2:
                        _actor.MoveToTarget(new UnityEngine.Vector3(pktGameActor.targetX, 0, pktGameActor.targetY));
                        break;
                    case 3:
                        {
                            GameEngine.ActorController _targetActor = GameGloble.FindActor(pktGameActor.targetID);
                            if (_targetActor != null)
                            {
                                _actor.ChaseTarget(_targetActor);
                            }
                            else
                            {
                                _actor.MoveToTarget(new UnityEngine.Vector3(pktGameActor.targetX, 0, pktGameActor.targetY));
                                ActionCacheManager.CacheObjAction(pktGameActor.objID, 2, pktGameActor.targetID);
                            }
                        }
                        break;
                    case 4:
                        {
                            GameEngine.ActorController _targetActor = GameGloble.FindActor(pktGameActor.targetID);
                            if (_targetActor != null)
                            {
                                _actor.CatchTarget(_targetActor);
                            }
                            else
                            {
                                _actor.MoveToTarget(new UnityEngine.Vector3(pktGameActor.targetX, 0, pktGameActor.targetY));
                                ActionCacheManager.CacheObjAction(pktGameActor.objID, 1, pktGameActor.targetID);
                            }
                        }
                        break;
                    case 11:
                        {
                            GameEngine.ActorController _targetActor = GameGloble.FindActor(pktGameActor.targetID);
                            if (_targetActor != null)
                            {
                                _actor.DoAttack(_targetActor);
                            }
                        }
                        break;
                    default:
                        _actor.Reset();
                        break;
                }

                ActionCacheManager.OnObjectShow(pktGameActor.objID);

                // Level, HP and MP are pushed to the level display and the state column, which is
                // made visible; HandleObjectHide hides it again.
                GUIGlobal.UIGlobal.UpdateActorLevel(_actor.ObjectID, _actor.Level);
                GameUI.UIService.UpdateStateColumnProperty(_actor.ObjectID, pktGameActor.HP, pktGameActor.maxHP, pktGameActor.MP, pktGameActor.maxMP, pktGameActor.Level);
                GameUI.UIService.UpdateStateColumnView(_actor.ObjectID, true);
            }
        }

        /// <summary>
        /// A magic object gets position, camp and speed, scaled by 0.01. A null result from
        /// AddMagic is logged and ends the handler.
        /// </summary>
        void HandleMagicShow()
        {
            MessagePacket.PktMagicShow pktMagic = new MessagePacket.PktMagicShow();
            pktMagic = (MessagePacket.PktMagicShow)MyCommon.BytesToStruct(netMessage.mBuffer, pktMagic.GetType());

            GameEngine.MagicController _magic = GameGloble.AddMagic(pktMagic.objID);
            if (_magic == null)
            {
                UnityEngine.Debug.LogWarning("Magic Object is null! ID:" + pktMagic.objID.ToString());
                return;
            }
            _magic.Position = new UnityEngine.Vector3(pktMagic.X, 0, pktMagic.Y);
            _magic.Camp = pktMagic.Camp;
            _magic.speed = pktMagic.Speed * 0.01f;
            switch (pktMagic.Action)
            {
                case 1:
                case 2:
                    _magic.MoveToPoint(new UnityEngine.Vector3(pktMagic.targetX, 0, pktMagic.targetY), _magic.speed);
                    break;
                // Actions 3 and 4 follow the target actor's GameObject when it exists and
                // otherwise move to the target point; nothing is cached for magic.
                case 3:
                case 4:
                    GameEngine.ActorController _targetActor = GameGloble.FindActor(pktMagic.targetID);
                    if (_targetActor != null)
                    {
                        _magic.FollowTarget(_targetActor.gameObject, _magic.speed, 0f);
                    }
                    else
                    {
                        _magic.MoveToPoint(new UnityEngine.Vector3(pktMagic.targetX, 0, pktMagic.targetY), _magic.speed);
                    }
                    break;
                default:
                    break;
            }

            // An EffectID of 0 means no effect follows the magic.
            if (pktMagic.EffectID > 0)
            {
                GameGloble.CreateEffectFollowMagic(pktMagic.EffectID, pktMagic.WeaponID, _magic);
            }
        }

        void HandleViewerShow()
        {
            // X and Y are single bytes at offsets 4 and 5. Y is flipped against
            // BlockManager.CellHeight, so with a CellHeight of 100 a packet y of 30 becomes 70.
            int _x = netMessage.GetInt8(4);
            int _y = netMessage.GetInt8(5);
            _y = BlockManager.CellHeight - _y;
            // Ignored while no fog manager exists.
            if (FogOfWarManager.ShardManager != null)
            {
                FogOfWarManager.ShardManager.ViewerShow(_x, _y);
            }
        }

        void HandleViewerHide()
        {
            int _x = netMessage.GetInt8(4);
            int _y = netMessage.GetInt8(5);
            // Same flip as HandleViewerShow, so a hide reaches the same cell the matching show
            // reached.
            _y = BlockManager.CellHeight - _y;
            if (FogOfWarManager.ShardManager != null)
            {
                FogOfWarManager.ShardManager.ViewerHide(_x, _y);
            }
        }

        void HandleChangeEffect()
        {
            // Offsets: the 32-bit actor ID at 4, then 16-bit new effect ID at 8, buff ID at 10 and
            // weapon ID at 12, then a lock flag byte at 14.
            int _actorID = netMessage.GetInt32(4);
            int _newEffectID = netMessage.GetInt16(8);
            int _buffID = netMessage.GetInt16(4 + 4 + 2);
            ushort _weaponID = (ushort)netMessage.GetInt16(4 + 4 + 2 + 2);
            int _lockWeapon = netMessage.GetInt8(4 + 4 + 2 + 2 + 2);

            TyWeapon _weapon = GameWeapon.FindWeaponItem(_weaponID);
            // An unknown weapon passes effect 0 instead of a weapon effect.
            int _effectID = 0;
            if (_weapon != null)
            {
                _effectID = _weapon.EffectIndex;
            }
            GameEngine.EffectManager.HandleChangeEffect(_actorID, _newEffectID, _buffID, _effectID, _lockWeapon);
        }

        /// <summary>
        /// The source actor must exist. When the end object is not an actor, a magic object with
        /// that ID is used instead; if neither exists, the effect is only logged.
        /// </summary>
        void HandleActorEffect()
        {
            MessagePacket.PktMagicBounce pktMagicBounce = new MessagePacket.PktMagicBounce();
            pktMagicBounce = (MessagePacket.PktMagicBounce)MyCommon.BytesToStruct(netMessage.mBuffer, pktMagicBounce.GetType());

            GameEngine.ActorController _sourceActor = GameGloble.FindActor(pktMagicBounce.beginObjID);
            if (_sourceActor == null)
            {
                UnityEngine.Debug.LogWarning(string.Format("Can't Find Effect's Source, Effect ID:{0},ObjID:{1}", 
                    pktMagicBounce.EffectID, pktMagicBounce.beginObjID));
                return;
            }

            GameEngine.ActorController _targetActor = GameGloble.FindActor(pktMagicBounce.endObjID);
            if (_targetActor == null)
            {
                GameEngine.MagicController magic = GameGloble.FindMagic(pktMagicBounce.endObjID);
                if(magic != null)
                {
                    GameGloble.CreateEffectWithMagic(pktMagicBounce.EffectID, _sourceActor, magic);
                }
                else
                {
                    UnityEngine.Debug.LogWarning(string.Format("Can't Find Effect's Target, Effect ID:{0},ObjID:{1}", pktMagicBounce.EffectID, pktMagicBounce.endObjID));
                }
                return;
            }

            GameGloble.ActorDoEffect(pktMagicBounce.EffectID, _sourceActor, _targetActor);
        }

        void HandleCreateEffect()
        {
            MessagePacket.PktCreateEffect pktCreateEffect = new MessagePacket.PktCreateEffect();
            pktCreateEffect = (MessagePacket.PktCreateEffect)MyCommon.BytesToStruct(netMessage.mBuffer, pktCreateEffect.GetType());

            // Only the source is required; a missing target object is passed on as null.
            GameEngine.TyGameObject _sourceObj = GameGloble.FindObject(pktCreateEffect.ObjAID);
            GameEngine.TyGameObject _targetObj = GameGloble.FindObject(pktCreateEffect.ObjBID);
            int _effectCount = pktCreateEffect.pktEffectCount;
            if (_sourceObj == null)
            {
                UnityEngine.Debug.LogWarning(string.Format("Can't Find Effect's Source, Effect ID:{0},SourceID:{1}", pktCreateEffect.EffectID, pktCreateEffect.ObjAID));
                return;
            }

            // The packet's effect count is passed through unchanged.
            GameGloble.CreateEffect(pktCreateEffect.EffectID, pktCreateEffect.WeaponID, _sourceObj, _targetObj, _effectCount);
        }

        /// <summary>
        /// For an actor, the health bar is hidden first, then the actor, its minimap entry and its
        /// state column are removed. Otherwise the ID is tried as a magic object.
        /// </summary>
        void HandleObjectHide()
        {
            MessagePacket.PktObjectNotify pktNotify = new MessagePacket.PktObjectNotify();
            pktNotify = (MessagePacket.PktObjectNotify)MyCommon.BytesToStruct(netMessage.mBuffer, pktNotify.GetType());

            GameEngine.ActorController _actor = GameGloble.FindActor(pktNotify.objID);
            if (_actor != null)
            {
                _actor.HealthBar.Visible = false;
                _actor.HealthBar.enabled = false;

                GameGloble.RemoveActor(pktNotify.objID);
                GUIGlobal.UIGlobal.GameRemoveMinMap(pktNotify.objID);
                GameUI.UIService.UpdateStateColumnView(_actor.ObjectID, false);
            }
            else
            {
                GameEngine.MagicController _magic = GameGloble.FindMagic(pktNotify.objID);
                if (_magic != null)
                {
                    GameGloble.RemoveMagic(pktNotify.objID);
                }
            }

            // ActionCacheManager is told of the hide even when no actor or magic with that ID was
            // found.
            ActionCacheManager.OnObjectHide(pktNotify.objID);

            // testObject marks one object ID for extra logging; it is cleared once that object
            // hides.
            if (pktNotify.objID == testObject)
            {
                testObject = 0;
                UnityEngine.Debug.Log("Object hide. ID:" + pktNotify.objID.ToString());
            }
        }

        /// <summary>
        /// Places the actor at the sent position. In live play the current action is cancelled, and
        /// for MainActor the camera looks at it first. During recording playback only the position
        /// changes. OnActorBackHome fires in both cases.
        /// </summary>
        void HandleActorBackHome()
        {
            MessagePacket.PktObjectPos pktMove = new MessagePacket.PktObjectPos();
            pktMove = (MessagePacket.PktObjectPos)MyCommon.BytesToStruct(netMessage.mBuffer, pktMove.GetType());
            GameEngine.ActorController _actor = GameGloble.FindActor(pktMove.objID);
            if (_actor != null)
            {
                _actor.SetPosition(new UnityEngine.Vector3(pktMove.X, 0, pktMove.Y));

                if (_actor == GameGloble.MainActor && !GameRecorder.Playing)
                {
                    GameGloble.mainCamera.LookAtTarget(GameGloble.MainActor.transform.position);
                    _actor.CancelAction(true);
                }
                else if (!GameRecorder.Playing)
                {
                    _actor.CancelAction(true);
                }

                if (OnActorBackHome != null)
                    OnActorBackHome.Invoke(_actor.ObjectID);
            }
        }

        void HandleObjectPos()
        {
            MessagePacket.PktObjectPos pktMove = new MessagePacket.PktObjectPos();
            pktMove = (MessagePacket.PktObjectPos)MyCommon.BytesToStruct(netMessage.mBuffer, pktMove.GetType());
            GameEngine.ActorController _actor = GameGloble.FindActor(pktMove.objID);
            if (_actor != null)
            {
                // The sent X and Y go into the shared tmpPos field and are adjusted by
                // GetTerrainPosition before ForcePositionChange.
                tmpPos.x = pktMove.X;
                tmpPos.z = pktMove.Y;
                tmpPos = _actor.GetTerrainPosition(tmpPos);

                _actor.ForcePositionChange(tmpPos, 100);
            }
            else
            {
                UnityEngine.Debug.LogWarning(string.Format("Object not found. ID:{0}", pktMove.objID));
            }
        }

        /// <summary>
        /// Same decoding as HandleObjectPos, but applied with ChangePosition.
        /// </summary>
        void HandleObjectChangePos()
        {
            MessagePacket.PktObjectPos pktMove = new MessagePacket.PktObjectPos();
            pktMove = (MessagePacket.PktObjectPos)MyCommon.BytesToStruct(netMessage.mBuffer, pktMove.GetType());
            GameEngine.ActorController _actor = GameGloble.FindActor(pktMove.objID);
            if (_actor != null)
            {
                tmpPos.x = pktMove.X;
                tmpPos.z = pktMove.Y;
                tmpPos = _actor.GetTerrainPosition(tmpPos);

                _actor.ChangePosition(tmpPos);
            }
            else
            {
                UnityEngine.Debug.LogWarning(string.Format("Object not found. ID:{0}", pktMove.objID));
            }
        }

        void HandleObjectMoveNew()
        {
            MessagePacket.PktObjectPos pktMove = new MessagePacket.PktObjectPos();
            pktMove = (MessagePacket.PktObjectPos)MyCommon.BytesToStruct(netMessage.mBuffer, pktMove.GetType());
            GameEngine.ActorController _actor = GameGloble.FindActor(pktMove.objID);
            if (_actor != null)
            {
                // Unlike HandleObjectPos, the height is set to 0 and no terrain adjustment is
                // made.
                tmpPos.x = pktMove.X;
                tmpPos.y = 0;
                tmpPos.z = pktMove.Y;

                _actor.MoveToTarget(tmpPos);

                float distance = UnityEngine.Vector3.Distance(_actor.transform.position, tmpPos);
                // An actor lagging far behind gets a 0.5 boost sized to cover the whole distance
                // in that time. Speed 4 and distance 6 give 6 - 2.8 = 3.2, which is at least 2.5,
                // so 6/0.5 - 4 = 8 is added.
                if (distance - _actor.speed * 0.7f >= 2.5)
                {
                    _actor.AddSpeedSync(distance / 0.5f - _actor.speed, 0.5f);
                }
            }
            else
            {
                // IDs that are not actors are tried as magic objects; unknown IDs are ignored.
                GameEngine.MagicController magic = GameGloble.FindMagic(pktMove.objID);
                if (magic != null)
                {
                    tmpPos.x = pktMove.X;
                    tmpPos.y = 0;
                    tmpPos.z = pktMove.Y;

                    magic.MoveToPoint(tmpPos);
                }
            }
        }

        void HandleObjectMove()
        {
            MessagePacket.PktObjectMove pktMove = new MessagePacket.PktObjectMove();
            pktMove = (MessagePacket.PktObjectMove)MyCommon.BytesToStruct(netMessage.mBuffer, pktMove.GetType());
            GameEngine.ActorController _actor = GameGloble.FindActor(pktMove.objID);
            if (_actor != null)
            {
                // tmpPos is replaced here with the server's current position, and targetPos is
                // where the object is heading.
                tmpPos = new UnityEngine.Vector3(pktMove.X, 0, pktMove.Y);
                UnityEngine.Vector3 targetPos = new UnityEngine.Vector3(pktMove.targetX, 0, pktMove.targetY);
                // Speed sync is skipped during recording playback; the actor just heads for the
                // target.
                if (!GameRecorder.Playing)
                {
                    float distRealTarget = MyGeometry.PosDistanceXZ(tmpPos, targetPos);
                    float distNowTarget = MyGeometry.PosDistanceXZ(_actor.transform.position, targetPos);
                    // syncTimer is the packet's age: the gap between local GameTime and the
                    // packet's GameTime, scaled by 0.001 into seconds.
                    float syncTimer = (GameGloble.GameTime - pktMove.GameTime) * 0.001f;
                    float idealTimer = distRealTarget / _actor.speed;
                    if (syncTimer > 0)
                        idealTimer -= syncTimer;
                    // The actor is sped up to reach the target when the server's object would.
                    // Server position 10 from the target, speed 5 and a packet 200 ms old give 2 -
                    // 0.2 = 1.8 seconds. From 12 away that needs 6.67, so 1.67 is added for 1.8
                    // seconds. A lower ideal speed cancels any running boost.
                    float idealSpeed = distNowTarget / idealTimer;
                    if (idealSpeed > _actor.speed)
                    {
                        _actor.AddSpeedSync(idealSpeed - _actor.speed, idealTimer);
                    }
                    else
                    {
                        _actor.CancelAddSpeedSync();
                    }
                }

                // The move is issued in every case, after any boost is set or cancelled.
                _actor.MoveToTarget(targetPos);
            }
            else
            {
                UnityEngine.Debug.LogWarning(string.Format("Object not found. ID:{0}", pktMove.objID));
            }

            // Logs moves of the object marked by testObject, whether or not it was found.
            if (pktMove.objID == testObject)
            {
                UnityEngine.Debug.Log(string.Format("Object move. Obj:{0} Target:{1:0.0},{2:0.0}", pktMove.objID, pktMove.targetX, pktMove.targetY));
            }
        }
    }

}
