/// <summary>
/// 新手引导枚举
/// 一定要与ef服务器端进行一对一的映射
/// </summary>
namespace GUIGlobal
{
    /// <summary>
    /// Members after GUIDER_NONE take implicit values 1 to 8 in declaration order (FORCEN_ROOM 1
    /// through ADVANCED_FIGHT 8). Inserting or reordering a stage shifts every later value and
    /// breaks the one-to-one server mapping.
    /// </summary>
    public enum GuiderProgress
    {
        /// <summary>
        /// 无新手引导
        /// </summary>
        GUIDER_NONE = 0,
        /// <summary>
        /// 强制教学
        /// 大厅
        /// </summary>
        GUIDER_FORCEN_ROOM,
        /// <summary>
        /// 强制教学
        /// 场景
        /// </summary>
        GUIDER_FORCE_HALL,
        /// <summary>
        /// 初级引导
        /// 大厅
        /// </summary>
        GUIDER_PRIMARY_ROOM,
        /// <summary>
        /// 初级引导
        /// 场景
        /// </summary>
        GUIDER_PRIMARY_FIGHT,
        /// <summary>
        /// 中级引导
        /// 大厅
        /// </summary>
        GUIDER_MIDDLE_ROOM,
        /// <summary>
        /// 中级引导
        /// 场景
        /// </summary>
        GUIDER_MIDDLE_FIGHT,
        /// <summary>
        /// 高级引导
        /// 大厅
        /// </summary>
        GUIDER_ADVANCED_ROOM,
        /// <summary>
        /// 高级引导
        /// 场景
        /// </summary>
        GUIDER_ADVANCED_FIGHT,
        /// <summary>
        /// 无新手引导(同 GUIDER_NONE)
        /// </summary>
        GUIDER_NOT = GUIDER_NONE,
        /// <summary>
        /// GUIDER_NOT, GUIDER_PRIMARY_NONE and GUIDER_FUNCTION_MAIL all equal 0, so they compare
        /// equal to GUIDER_NONE and cannot be separate case labels in one switch.
        /// </summary>
        GUIDER_PRIMARY_NONE = GUIDER_NONE,
        /// <summary>
        /// 功能引导 邮件: 不在新手引导中时, 新邮件的提示就是它的引导 (服务器没有它的值)
        /// </summary>
        GUIDER_FUNCTION_MAIL = GUIDER_NONE,
        /// <summary>
        /// 第一场新手战斗 (强制教学的战斗)
        /// </summary>
        NoviceFight1 = GUIDER_PRIMARY_FIGHT,
    }
    /// <summary>
    /// The forced-teaching steps take implicit values 0 to 20 in this order, so moving one
    /// renumbers every step after it.
    /// </summary>
    public enum GuiderMessage
    {


        #region 强制引导 MESSAGE_ONE - MESSAGE_MOVEBASEPOS
        /// <summary>
        /// 引导1 强制教学
        /// </summary>
        MESSAGE_ONE,
        /// <summary>
        /// 引导2 强制教学
        /// </summary>
        MESSAGE_MOVEPOSONE,
        /// <summary>
        /// 引导3 强制教学
        /// </summary>
        MESSAGE_SHOWONESOLIDER,
        /// <summary>
        /// 引导4 强制教学
        /// </summary>
        MESSAGE_KILLTARGETONE,
        /// <summary>
        /// 引导5 强制教学
        /// </summary>
        MESSAGE_MOVEPOSTWO,
        /// <summary>
        /// 引导6 强制教学
        /// </summary>
        MESSAGE_SHOWFOURSOLIDER,
        /// <summary>
        /// 引导7 强制教学
        /// </summary>
        MESSAGE_KILLTARGETTWO,
        /// <summary>
        /// 引导8 强制教学
        /// </summary>
        MESSAGE_MOVEPOSTHREE,
        /// <summary>
        /// 引导9 强制教学
        /// </summary>
        MESSAGE_SHOWTOWER,
        /// <summary>
        /// 引导10 强制教学
        /// </summary>
        MESSAGE_BACK,
        /// <summary>
        /// 引导1 大厅教学 强制教学
        /// </summary>
        MESSAGE_ADDMYTEAM,
        /// <summary>
        /// 引导2 大厅教学
        /// </summary>
        MESSAGE_ONETOWERDES,
        /// <summary>
        /// 引导3 大厅教学
        /// </summary>
        MESSAGE_BACKHOME,
        /// <summary>
        /// 引导4 大厅教学
        /// </summary>
        MESSAGE_BUYEQUIP,
        /// <summary>
        /// 引导5 大厅教学
        /// </summary>
        MESSAGE_STARTFIGHT,
        /// <summary>
        /// 引导6 大厅教学
        /// </summary>
        MESSAGE_MAINBASEDES,
        /// <summary>
        /// 引导7 大厅教学
        /// </summary>
        MESSAGE_BACKOUTTOWER,
        /// <summary>
        /// 引导8 大厅教学
        /// </summary>
        MESSAGE_MOVEOUTMYBASE,
        /// <summary>
        /// 引导 1 高级 大厅
        /// </summary>
        MESSAGE_SHOWFOURTEAMSOLIDER,
        /// <summary>
        /// 引导 2 高级 大厅
        /// </summary>
        MESSAGE_KILLFOURTEAMSOLIDER,
        /// <summary>
        /// 引导 3 高级 大厅
        /// </summary>
        MESSAGE_MOVEBASEPOS,

        #endregion
        /// <summary>
        /// 野怪教学
        /// </summary>
        MESSAGE_TASK_KILLSOLIDER = 30,
        /// <summary>
        /// The task steps continue from 30 as 31, 32 and 33. The unused range 21 to 29 leaves room
        /// for nine more forced steps before MESSAGE_TASK_KILLSOLIDER without shifting these
        /// values.
        /// </summary>
        MESSAGE_TASK_KILLNATURE,
        MESSAGE_TASK_GETBUFF,
        MESSAGE_TASK_DESBUILD
    }
    /// <summary>
    /// 指示精灵初始化结构
    /// </summary>
    public struct GuiderSpriteInfo
    {
        public string SpriteName;
        public string AtlasName;
        public UnityEngine.Vector2 Pos;
        public UnityEngine.Vector2 Scale;
        public float Delay;
    }
    
}

/// <summary>
/// 新手引导的状态名 (FightingSkill): 第一场新手战斗
/// </summary>
public static class GUIGuideStaus
{
    /// <summary>
    /// Same value as GuiderProgress.NoviceFight1 (4). Because it is a const, other assemblies
    /// compile the value in and must be rebuilt if it changes.
    /// </summary>
    public const GUIGlobal.GuiderProgress FirstPlayGame = GUIGlobal.GuiderProgress.GUIDER_PRIMARY_FIGHT;
}
