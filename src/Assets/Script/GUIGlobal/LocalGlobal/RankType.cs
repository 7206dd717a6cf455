namespace GUIGlobal
{
    /// <summary>
    /// 排名类型
    /// </summary>
    public enum RankType
    {
        /// <summary>
        /// Values start at 1, so default(RankType) is 0 and matches no member.
        /// </summary>
        FightingScore_5v5 = 1,  //战力排名(5v5)
        FightingScore_3v3 = 2, //战力排行(3v3 3v3是指死斗地图的排名）  
        HonerRank = 3,     //荣耀排行（开放前12名)
        Match_Personal=4,   //个人联赛排行
        Match_Guild=5,      //公会联赛排行
        v5MvpRank = 6,  //5打5 单局Mvp排行(前3名)
    }

    /// <summary>
    /// 自己排名信息数据结构体
    /// </summary>
    public struct SelfRankInfo
    {
        /// <summary>
        /// The rank numbers are bytes, so they hold only 0 to 255.
        /// </summary>
        public byte Fight3V3RankNum; //战力3v3排名
        public byte Fight5V5RankNum; //战力5v5排名
        public byte HonerRankNum;    //荣耀分排名
        public byte PersonalRankNum;    //个人排位排名
        public byte GuildRankNum;       //公会排位排名

        public string PlayerName;    //玩家昵称
        public byte IDLv;    //玩家id等级
        public string GuildName;    //公会名称
        public string GuildLeaderName;    //公会长昵称
        public int GuildScore;    //公会积分
        public string RankLv;    //个人联赛段位
        public int HonerPoint;    //荣耀分
    }
       
    /// <summary>
    /// 装备排名列表数据结构
    /// </summary>
    public struct TopPanelInfo
    {
         /// <summary>
         /// RankingNum is a byte, so the list can number positions only up to 255.
         /// </summary>
         public byte RankingNum;
         public string PlayerName;
         public int Capacity;
         public string GuildName;
         public string GuildLeaderName;
         public int GuildScore;
         public string RankLv;
         public int HonerPoint;
    }
}
