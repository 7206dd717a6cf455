/*
 * Declares enums and a struct that describe effect setup. They cover the actor bone an effect
 * attaches to, how it moves and rotates, whether it may repeat, when it is destroyed, which space
 * offsets use, and special behaviours. EffectTargetInfo bundles a target kind, a bone, an offset
 * space and an offset vector into one value.
 */
namespace EffectSpace
{
    public enum ActorBoneType
    {
        Center = 0,
        Top = 1,
        Position = 2,
        Weapon = 3,
        Head = 4,
        Body = 5,
        RightHand = 6,
        LeftHand = 7,
        RightFoot = 8,
        LeftFoot = 9,
        Weapon2 = 10,
    }

    /// <summary>
    /// Members after None take the next values implicitly: Ring 1, Block 2, TopPlace 3.
    /// </summary>
    public enum EffecOverlayType
    {
        None = 0,
        Ring,
        Block,
        TopPlace,
    }

    /// <summary>
    /// Each value is a distinct power of two, so conditions combine as bits; SourceDead |
    /// ObjectADead is 1 + 4 = 5, and (value &amp; ObjectADead) != 0 tests one condition.
    /// </summary>
    public enum EffectDestroyType
    {
        SourceDead = 1,
        SourceDeactive = 1 << 1,
        ObjectADead = 1 << 2,
        ObjectADeactive = 1 << 3,
        ObjectBDead = 1 << 4,
        ObjectBDeactive = 1 << 5,

        MoveToPosition = 1 << 6,
    }

    public enum EffectMoveType
    {
        Default = 0,
        Follow = 1,
        MoveTo = 2,
        MoveTowards = 3,
        LinkTo = 4,
        Rotate = 5,
    }

    /// <summary>
    /// No explicit values, so ActorLocal is 0 and is what a default EffectTargetInfo holds in
    /// OffsetType.
    /// </summary>
    public enum EffectOffsetType
    {
        ActorLocal,
        BoneLocal,
        World,
        EffectLocal,
    }

    public enum EffectRepeatType
    {
        AllowRepeat = 0,
        AddRepeatCount,
        Uniqueness,
    }
    
    /// <summary>
    /// Default is member 0, so a zero-initialized field of this type means Default.
    /// </summary>
    public enum EffectRotationType
    {
        Default,

        LookatA,
        LookatB,
        UseA,
        UseABone,
        UseB,
        UseBBone,
    }

    public enum EffectRotationUseType
    {
        Once,
        Always,
    }

    public enum EffectSpecialType
    {
        None = 0,
        ExtraEffectWhenPrepare = 1,
        NewEffectWhenPrepare = 2,
        NewEffectWhenEnd = 3,
        NewEffectWhenDestroy = 4,

        ReplaceAttackEffect = 6,
        HideActorWeapon = 7,
        MaxMoveLength = 8,
        DamageRange = 9,
        ShakeScreen = 10,
        ChangeSpeedByTime = 11,
        ExtraDelayBySpeed = 12,
        Parabola = 13,
        Hook = 14,

        OnlyForSpecialHero = 15,
        ExceptSpecialHero = 16,
        ChangeTargetType = 17,
        OnlyMainActor = 18,
        OnlySameCamp = 19,
        OnlyOtherCamp = 20,
        Expand = 21,
        Invisible = 22,
        HideModel = 23,
        CreateCircleDynamicBarrier = 24,
        CreateRingDynamicBarrier = 25,
        WhetherChoose = 26,
        ReplaceModel = 27,
        RaplaceAttackAction = 28,
        EffectAgain = 29,
        HideHealthBar = 30,
        ChangeHPBarColor = 31,
        EffectOverlay = 32,
    }

    /// <summary>
    /// A default instance has Type None, Bone Center, OffsetType ActorLocal and a zero Offset,
    /// because each enum's zero member sits there.
    /// </summary>
    public struct EffectTargetInfo
    {
        public EffectTargetType Type;
        public ActorBoneType Bone;
        public EffectOffsetType OffsetType;
        public UnityEngine.Vector3 Offset;
    }

    public enum EffectTargetType
    {
        None = 0,
        Source = 1,
        Target = 2,
        Position = 3,
        SourcePos = 4,
        TargetPos = 5,
    }
}
