/*
 * Holds fixed sizes, limits, prices and two lookup tables as shared values. The byte-typed
 * constants cap each value at 255 and the ushort ones at 65535.
 */
namespace Game
{
    public static class DataConst
    {
        public const byte ActorNameLen = 19;
        public const byte RoomNameLen = 25;
        public const byte PasswordLen = 17;
        public const byte MailCaptionLen = 31;
        public const byte MailCharsLen = 181;
        public const byte GuildPageLen = 10;
        public const byte GuildNoteLen = 101;
        public const byte ChatLen = 200;

        public const byte DayTaskMaxCount = 7;				//每日任务最大数量

        public const byte ItemIDLen = 20;

        public const byte ClientTokenLen = 32;

        public const byte TelLen = 25;
        public const byte TelCountryCodeLen = 2;
        public const byte TelVerifyCodeLen = 4;
        public const byte TelVerifyCodeCount = 3;

        public const ushort GuildPrice = 10000;
        public const ushort NamePrice = 5000;
        public const ushort RiskPrice = 500;
        public const byte BagItemSpace = 64;
        public const byte MaxTalentPage = 6;

        public const byte LOTTERY_TYPE_NORMAL = 0;
        public const byte LOTTERY_TYPE_GOLD = 1;

        public const byte LotteryMaxCount = 10;
        public const byte LotteryItemCount = 18;

        public const byte MaxAchievementCount = 36;
        public const byte MaxAchievementLevel = 5;
        public const byte MaxTitleCount = 32;

        public const byte MaxMagicStoneCount = 40;
        public const byte MaxMagicSlateCount = 10;

        public const byte MaxPromotedGames = 10;

        /// <summary>
        /// Thirty entries: twenty-nine rising values and then a final 0. The field is public,
        /// static and not readonly, so any code can replace the array or edit its contents at
        /// runtime.
        /// </summary>
        public static ushort[] LevelExps = new ushort[]{
            90,98,102,113,448,476,504,532,560,1050,1100,1150,1200,1250,1300,1350,1400,1450,1500,2131,2200,2269,2338,2406,2475,2544,2613,2681,2750,
            0
        };

        /// <summary>
        /// Thirty-one entries. The value doubles every three steps, from 10 up to 640 at index 18,
        /// and then stays at 640; for example, index 9 gives 80.
        /// </summary>
        public static ushort[] AwardMonthsRepairCost = new ushort[]{
            10,10,10,20,20,20,40,40,40,80,80,80,160,160,160,320,320,320,640,640,640,640,640,640,640,640,640,640,640,640,640
        };

    }

}
