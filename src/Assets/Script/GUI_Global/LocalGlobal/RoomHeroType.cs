using System;

namespace GUIGlobal
{
    /// <summary>
    /// 房间里面的英雄类型
    /// </summary>
    public enum RoomHeroType
    {
        /// <summary>
        /// The members from 1 to 3 equal the TalentType value plus one (PHY 0 becomes 1, DEF 2
        /// becomes 3). 0 stands for all heroes.
        /// </summary>
        Room_AllTypeHero=0,  //所有英雄
        Room_PHYHero=1,   //物理英雄
        Room_MAGHero=2,  //法师英雄
        Room_DEFHero=3,   //辅助英雄
    }

    /// <summary>
    /// 房间列表的数据结构
    /// </summary>
    public struct RoomListNode
    {
        public ushort RoomID;    //房间ID
        public string Map;     //地图
        public string RoomName;   //房间名称
        public string Owner;      //房主名称
        /// <summary>
        /// Both counts are bytes, so they hold 0 to 255.
        /// </summary>
        public byte PlayerCount;   //当前玩家数量
        public byte PlayerMaxCount;  //玩家最大数量
        public bool IsLock;      //是否有秘密
        public bool IsCompetition;  //是否开启竞技场匹配
    }

    /// <summary>
    /// 房间里面玩家信息
    /// </summary>
    public struct RoomPlayerInfo
    {
        public bool Active;			//玩家是否激活
        public string Name;			//玩家名字            
        public int HeroID;       //英雄ID
        public int SkinID;       //皮肤ID
        public bool IsAI;
        public byte State;       //玩家状态
        public byte Skill1;           //私聊技能1       
        public byte Skill2;           //私聊技能2
    }

    /// <summary>
    /// 房间里面英雄类型相关的数据结构
    /// </summary>
    public struct Room_HeroType
    {
        public string HeroName;               //英雄种族名称
        /// <summary>
        /// Per its comment, 0 is physical and 1 magic. This differs from RoomHeroType, where
        /// physical is 1 and magic is 2.
        /// </summary>
        public byte HeroType;             //英雄类型 0物理、1魔法（Enum）
        public string HeroDes;            //描述
        public string HeroTrick;          //特性   
        public string HeroCope;          //应对
    }
}
