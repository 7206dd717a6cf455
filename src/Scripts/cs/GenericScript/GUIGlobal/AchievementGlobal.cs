/*
 * Defines the achievement and title records and a static hub that connects the achievement view
 * with the handlers behind it. The GUI calls GUIOnClickAchievement and GUIOnUseTitle, which
 * forward to delegate fields, and Update* methods refresh hall_Achievement when it is set. These
 * hooks are plain delegate fields rather than events, so assigning one replaces any handler set
 * before.
 */
namespace GUIGlobal
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class AchievementType
    {
        public ushort ID;
        public byte Type;
        public ushort IconID;
        public string Name;
        public bool IsFinished;
        public ushort SingleScore;
        public string FinishedTime;
        public byte FactorCount;
        public List<string> FactorList = new List<string>();
        public List<ushort> FactorNumList = new List<ushort>();
        public List<int> GoodsValue = new List<int>();
        public int Progress;
        public int PregressCount;
        public byte AwardType;
        public ushort TitleID;
        public string Title;
        public AchievementType()
        {
        }
    }

    public class TitleInfo
    {
        public ushort ID;
        public string TitleName;
        public string AchievementName;
        public string AchievementMinute;
        public int LastStepReward;
        public int LastStepScore;
        public TitleInfo()
        {
        }
    }

    public static class UIAchievementGlobal
    {
        public static Hall_Achievement hall_Achievement = null;
        /// <summary>
        /// Keyed by a byte value; SetAchievementListPregressCount uses the same key.
        /// </summary>
        public static Dictionary<byte, AchievementType> AchievementList = new Dictionary<byte, AchievementType>();
        public static List<TitleInfo> PlayerOwnTitle = new List<TitleInfo>();
        /// <summary>
        /// Holds a byte title ID, which matches the byte passed to OnUseTitle.
        /// </summary>
        public static byte CurUseTitle = 0;
        public static OnOneIntOneByteEvent OnGetAchievementMinute;
        public static OnByteEvent OnUseTitle;
        /// <summary>
        /// Does nothing while hall_Achievement is null, so it is safe to call before the view
        /// exists.
        /// </summary>
        public static void UpdateAchievement()
        {
            if (UIAchievementGlobal.hall_Achievement != null)
            {
                UIAchievementGlobal.hall_Achievement.UpdateAchievement();
            }
        }

        public static void UpdatAchievementMinute()
        {
            if (UIAchievementGlobal.hall_Achievement != null)
            {
                UIAchievementGlobal.hall_Achievement.UpdateMinuteInfo();
            }
        }

        public static void GUIOnClickAchievement(int ID, byte Type)
        {
            if (UIAchievementGlobal.OnGetAchievementMinute != null)
            {
                UIAchievementGlobal.OnGetAchievementMinute(ID, Type);
            }
        }

        public static void GUIOnUseTitle(byte ID)
        {
            if (OnUseTitle != null)
            {
                OnUseTitle(ID);
            }
        }

        /// <summary>
        /// Updates PregressCount for an existing entry only; an unknown key is ignored, and no
        /// entry is added.
        /// </summary>
        public static void SetAchievementListPregressCount(byte key, int count)
        {
            AchievementType achieve;
            if (AchievementList.TryGetValue(key, out achieve))
            {
                achieve.PregressCount = count;
            }
        }
    }
}
