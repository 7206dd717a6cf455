// Stands in for the game's server (not part of this project, not rebuilt): the tutorial's guided fight (maps 3-5,
// Fight.Guided), plain: the soldiers that the guide's events (1022, UITutorialsFeedBack) ask for, where the hero can
// reach them by the game's own rules (skill one finds a target within its tb_skills DoRange and 5 more,
// GameGloble.PlayerDoSkill), ahead of the hero toward the enemy's main tower.
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using MyNetwork;

namespace GameServer
{
    partial class Fight
    {
        /// <summary>The teams of soldiers of the guide's event 6 that are still to come.</summary>
        public int GuideTeamsLeft;
    }

    partial class Session
    {
        /// <summary>The roles of the tutorial's soldiers (UITutorialsFeedBack.EnemySoldierRoleID, FriendSoldierRoleID).</summary>
        const ushort GuideSoldierRole = 3, GuideFriendRole = 1;

        /// <summary>Event 6 brings four teams, one after the other (the guide waits for 16 enemy soldiers' deaths).</summary>
        const int GuideTeams = 4;

        /// <summary>
        /// 1022 (SendNotifyEvent) [byte event], the guide's events in a tutorial fight, each shown to all (1101): event 1
        /// brings one enemy soldier, event 2 four (the soldiers of MESSAGE_SHOWONESOLIDER and MESSAGE_SHOWFOURSOLIDER);
        /// event 6 the first of four teams of four enemy soldiers, each met by four of the player's soldiers, the next
        /// team when a team has died (MESSAGE_SHOWFOURTEAMSOLIDER, MESSAGE_KILLFOURTEAMSOLIDER); event 7 four of the
        /// player's soldiers beside the hero near the enemy's base (MESSAGE_MOVEBASEPOS). Other events bring nothing.
        /// </summary>
        [Request(MsgType.MSG_GAME_CLIENT_NOTIFY_EVENT)]
        void HandleGuideEvent(PacketBuffer msg)
        {
            byte guideEvent = msg.GetInt8(4);
            lock (Store.Locker)
            {
                Unit me = Hero;
                if (me == null || !Fight.Guided(Player.Fight.Room.Map))
                    return;
                Fight fight = Player.Fight;
                int enemies = guideEvent == 1 ? 1 : guideEvent == 2 || guideEvent == 6 ? 4 : 0;
                int friends = guideEvent == 6 || guideEvent == 7 ? 4 : 0;
                Say(Player.NickName + " reaches the guide's event " + guideEvent + ": " + enemies + " enemy soldiers, " + friends + " of the player's");
                if (guideEvent == 6)
                    fight.GuideTeamsLeft = GuideTeams - 1;
                GuideSoldiers(fight, me, enemies, friends);
            }
        }

        /// <summary>A soldier of the guide's that died: when the last enemy soldier of a team of event 6 dies, the next
        /// team comes.</summary>
        static void GuideSoldierDead(Fight fight, Unit dead)
        {
            if (dead.Role != GuideSoldierRole || fight.GuideTeamsLeft == 0 || fight.Units.Any(u => u.Role == GuideSoldierRole && !u.Dead))
                return;
            Unit hero = fight.Units.Find(u => u.Player != null && u.Camp != dead.Camp);
            if (hero == null)
                return;
            fight.GuideTeamsLeft--;
            Log.Write("fight of room " + fight.Room.ID + ": the guide's next team of soldiers, " + fight.GuideTeamsLeft + " more to come");
            GuideSoldiers(fight, hero, 4, 4);
        }

        /// <summary>
        /// Enemy soldiers in a row across the way from the hero toward the enemy's main tower, as far as the hero's skill
        /// one reaches (its DoRange) and 25 apart, so that one fights the hero at a time; the player's soldiers each 10
        /// in front of an enemy soldier, within a soldier's range of it.
        /// </summary>
        static void GuideSoldiers(Fight fight, Unit hero, int enemies, int friends)
        {
            Unit enemy = fight.Units.Find(u => Fight.MainTower(u) && u.Camp != hero.Camp);
            float dx = (enemy != null ? enemy.X : hero.X + 1) - hero.X, dy = (enemy != null ? enemy.Y : hero.Y + 1) - hero.Y;
            float length = Math.Max(1f, (float)Math.Sqrt(dx * dx + dy * dy));
            dx /= length;
            dy /= length;
            SkillValues skillOne = Fight.Skill(hero.Skills[0]);
            float reach = skillOne != null && skillOne.Range > 0 ? skillOne.Range : hero.Range;
            List<Unit> shown = new List<Unit>();
            for (int i = 0; i < Math.Max(enemies, friends); i++)
            {
                float across = (i - (Math.Max(enemies, friends) - 1) / 2f) * 25;
                if (i < enemies)
                    shown.Add(GuideSoldier(GuideSoldierRole, (byte)(3 - hero.Camp), hero.X + dx * reach - dy * across, hero.Y + dy * reach + dx * across));
                if (i < friends)
                    shown.Add(GuideSoldier(GuideFriendRole, hero.Camp, hero.X + dx * (reach - 10) - dy * across, hero.Y + dy * (reach - 10) + dx * across));
            }
            foreach (Unit soldier in shown)
            {
                fight.Units.Add(soldier);
                ToFight(fight, Show(soldier));
            }
        }

        static Unit GuideSoldier(ushort role, byte camp, float x, float y)
        {
            return new Unit
            {
                ID = ++Fights.LastObjectID, Role = role, Camp = camp, HP = Unit.SoldierHP, MaxHP = Unit.SoldierHP, Attack = Unit.SoldierAttack,
                Range = Unit.SoldierRange, Speed = 0, Name = role == GuideSoldierRole ? "soldier" : "our soldier", X = x, ToX = x, Y = y, ToY = y,
            };
        }
    }
}
