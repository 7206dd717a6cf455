/*
 * Shared engine enums, actor and vector callback delegates, and RecoverNode, which pairs a role
 * model name with a GameObject.
 */
using UnityEngine;

/// <summary>
/// 对象状态
/// </summary>
namespace GameEngine
{
    public enum TSkillMoveType
    {
        CantMove,
        FreeMove,
        MoveBreak,
        FreeMoveAndRotaion,
        WaitMove,
    }

    public enum ActionType
    {
        Action_None,
        Action_Move,				// 移动
        Action_Attack,				// 普通攻击
        Action_Catch_Target,		// 追到目标
        Action_Chase_Target,		// 开始追目标
        /// <summary>
        /// The explicit 10 leaves 5 to 9 unnamed, and Action_Skill follows as 11, while Action_None
        /// to Action_Chase_Target are 0 to 4.
        /// </summary>
        Action_ForceChangePos = 10, // 强制改位置!
        Action_Skill,				// 使用技能
    }

    public enum WeaponState
    {
        None,
        Idle,
        Attack,
    }

    public enum TInputResult
    {
        Succeed,
        Failed,
        Busyed,
    }

    public delegate void ActorEvent(ActorController Actor);

    public delegate void Vector3Event(Vector3 Vector);

    public struct RecoverNode
    {
        public string RoleModel;
        public GameObject Actor;
    }
}
