// Stands in for the game's server (not part of this project, not rebuilt): a hero's way home in a fight, plain: the
// skill of index 6 (skill 99, GameGloble.InitMainPlayer) takes the hero back to where it started, at once.
using Game;
using Game.MessagePacket;

namespace GameServer
{
    partial class Session
    {
        /// <summary>The index of the way home among a hero's skills (UIGloble.heroSkills[6] = 99).</summary>
        const int BackHomeIndex = 6;

        /// <summary>1212 PktDoSkill of index 6: the hero stops and stands at its home; to all 1121 (HandleActorBackHome)
        /// PktObjectPos [object][x][y].</summary>
        void BackHome(Fight fight, Unit me)
        {
            if (me.Dead)
                return;
            me.TargetID = 0;
            me.X = me.ToX = me.HomeX;
            me.Y = me.ToY = me.HomeY;
            Say(Player.NickName + " goes home: " + (int)me.X + "," + (int)me.Y);
            ToFight(fight, Pkt(MsgType.MSG_GAME_SERVER_OBJ_BACK_HOME, new PktObjectPos { objID = me.ID, X = me.X, Y = me.Y }));
        }
    }
}
