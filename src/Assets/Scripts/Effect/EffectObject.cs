/*
 * Drives one configured visual effect from start to teardown, with its settings read from a
 * TEffect record. Initialize turns the record's A and B endpoint descriptions into EffectTarget
 * objects and places itself at A. It then either spawns the prefab at once or leaves the spawning
 * to Update after a delay. While running, Update handles activation timing, lifetime, repeated
 * spawning, destroy delay, rotation, movement and per-frame special behaviour. Ending goes through
 * PrepareEnd, which honours an optional DestroyDelay, and then End, which hands the object to its
 * parent EffectSourceObject. Destroy undoes whatever the SpecialType changed on actor A, plays the
 * end sound, stops a pooled instance and destroys the GameObject; most special behaviour takes its
 * parameters from the SpecialValue and SpecialValue2 strings.
 */
using UnityEngine;
using Game;
using GameEngine;

namespace EffectSpace
{
    public class EffectObject : MonoBehaviour
    {
        /// <summary>
        /// Taken from effectInfo.ID in Initialize, or 0 when no info was given; used mainly to
        /// identify the effect in warning messages.
        /// </summary>
        public int EffectID;

        /// <summary>
        /// Owner that End reports to through EndEffect. Destroy and DestroyImmediately set it to
        /// null, so any End call after teardown does nothing.
        /// </summary>
        private EffectSourceObject Parent;
        /// <summary>
        /// Only counted down while UseLifeTime is true, which SetLifeTime sets only for a positive
        /// value; the -1 start value is never read on its own.
        /// </summary>
        private float LifeTime = -1f;
        private TEffect EffectInfo;

        /// <summary>
        /// Endpoint the effect spawns at and usually follows. Initialize ends the effect when it
        /// cannot be built, so the running code reads it without null checks.
        /// </summary>
        private EffectTarget TargetA;
        /// <summary>
        /// Optional second endpoint, null when BInfo's type is None. MoveTo, LinkTo, LookatB/UseB
        /// rotation, Parabola and ChangeSpeedByTime all read it.
        /// </summary>
        private EffectTarget TargetB;

        /// <summary>
        /// Seconds left before InstanceEffect runs. When delay is zero but ActiveDelay is positive
        /// it stays at zero, so Update instances on its first frame.
        /// </summary>
        private float Delay;
        /// <summary>
        /// Makes the NewEffectWhenEnd spawn happen once, because PrepareEnd can be called on many
        /// frames while DestroyDelay runs down.
        /// </summary>
        private bool FirstPrepareEnding = true;
        /// <summary>
        /// Sound passed in by the caller. For the Default move type it plays on activation and is
        /// then zeroed, so Destroy does not play it a second time.
        /// </summary>
        private int EndSEID;
        /// <summary>
        /// True while the start of movement is held back. During that time ProcessMove is skipped
        /// and TargetB is rebuilt when the wait ends.
        /// </summary>
        private bool UseMoveDelay;
        private float MoveDelay;
        private float RotationDelay;
        /// <summary>
        /// Seconds the effect keeps existing after PrepareEnd. At zero or below, PrepareEnd calls
        /// End at once.
        /// </summary>
        private float DestroyDelay;
        /// <summary>
        /// Chooses the DamageRange tint: green for the same camp, red otherwise.
        /// </summary>
        private bool SameCamp;
        /// <summary>
        /// False during the delay phase. It is set only when InstanceEffect succeeds and switches
        /// Update to its running branch.
        /// </summary>
        private bool Instanced;
        /// <summary>
        /// Set once the prefab has been shown. If the prefab becomes inactive after that, Update
        /// treats the effect as finished.
        /// </summary>
        private bool InstanceActived;

        /// <summary>
        /// Attack effect values of actor A from before ReplaceAttackEffect overwrote them; Destroy
        /// writes them back.
        /// </summary>
        private int SavedAttackEffect;
        private int SavedAttackEffect2;
        /// <summary>
        /// Skill TargetType from before ChangeTargetType replaced it; Destroy restores it.
        /// </summary>
        private ushort SavedTargetType;

        /// <summary>
        /// Time.time at which an instanced but hidden prefab is shown. It stays 0 when Initialize
        /// instanced directly, so the first Update shows the prefab.
        /// </summary>
        private float ActiveTime;

        //ShakeScreen
        private bool PrepareShakeScreen;
        /// <summary>
        /// Seconds left before a delayed shake. ProcessSpecial counts it down only while
        /// PrepareShakeScreen is true.
        /// </summary>
        private float ShakeScreenDelay;

        //Perbala
        private bool IsParabola;
        /// <summary>
        /// Peak sideways (y) lift of the arc. It equals SpecialValue percent of the A–B distance:
        /// "20" over 50 units gives a peak of 10.
        /// </summary>
        private float TargetAddY;
        private float NowAddY;
        /// <summary>
        /// Peak x offset of the arc, scaled from SpecialValue2 in the same way as TargetAddY.
        /// </summary>
        private float TargetAddX;
        private float NowAddX;
        /// <summary>
        /// A–B distance at instancing. ProcessSpecial divides the remaining distance by it to find
        /// how far along the arc the effect is.
        /// </summary>
        private float SavedDistance;

        //Move
        private float MoveSpeed;
        /// <summary>
        /// Distance travelled so far by MoveTo and MoveTowards. MaxMoveLength compares it with
        /// SpecialValue.
        /// </summary>
        private float MoveLength;
        /// <summary>
        /// Unit vector from A to B taken once at instancing. MoveTowards keeps using it even if B
        /// moves later.
        /// </summary>
        private Vector3 MoveDirection;

        //Hook
        private GameObject HookObject;

        /// <summary>
        /// Enables the LifeTime countdown; Update clears it when the countdown hits zero so that
        /// PrepareEnd is triggered only once from there.
        /// </summary>
        private bool UseLifeTime;
        /// <summary>
        /// Kept together with SavedSource and SavedTarget so targets can be rebuilt and follow-up
        /// effects spawned after Initialize has returned.
        /// </summary>
        private Vector3 SavedTargetPos = Vector3.zero;
        /// <summary>
        /// Once true, Update counts DestroyDelay down toward End, and the parabola offset stops
        /// being updated.
        /// </summary>
        private bool PrepareEnding;
        /// <summary>
        /// The spawned prefab. Position, Rotation and Scale read or write it, and its being
        /// destroyed or deactivated ends the effect.
        /// </summary>
        private GameObject EffectInstance;

        /// <summary>
        /// Passed to every sound call, and required for ShakeScreen to shake the camera.
        /// </summary>
        private bool mIsMainActorEffect;
        private GameObject SavedSource;
        private GameObject SavedTarget;

        //是否使用对象池
        private EffectAutoManager.TEffect RecoverObject;

        public int RepeatCount = 1;

        //Effect 重复控制必备量
        private float EffectStepTime = 0f;
        private bool EffectControlFlag = false;
        /// <summary>
        /// Starts equal to EffectStepTime, so the first repeat spawns on the first running frame
        /// and later ones about every EffectStepTime seconds.
        /// </summary>
        private float CreateStepTime = 0f;

        /// <summary>
        /// Added to A's position each frame in Follow mode.
        /// </summary>
        public Vector3 effectFollowOffset = Vector3.zero;

        private EffecOverlayType mOverlayType;
        private bool mOverlayFlag;
        /// <summary>
        /// Orbit radius for the Rotate move type. EffectOverlay with type 2 sets it from
        /// SpecialValue2, using 5 when that value cannot be parsed.
        /// </summary>
        private float mRotateRadius;
        /// <summary>
        /// When false, a Rotate effect stops orbiting and keeps its last position.
        /// </summary>
        private bool mRotateFlag = true;
        /// <summary>
        /// Orbit angle in radians for Rotate. It is kept inside [0, 2π) by subtracting 2π whenever
        /// it reaches that value.
        /// </summary>
        private float mRadian;
        /// <summary>
        /// Destination for MoveTo. Rotate reuses it as the orbit offset and overwrites only x and
        /// z, so y keeps TargetB's height from instancing, or 0 when there is no B.
        /// </summary>
        private Vector3 MovePos;

        public EffecOverlayType OverlayType
        {
            get { return mOverlayType; }
            set { mOverlayType = value; }
        }

        public float RotateRadius
        {
            get { return mRotateRadius; }
            set { mRotateRadius = value; }
        }

        public bool RotateFlag
        {
            get { return mRotateFlag; }
            set { mRotateFlag = value; }
        }

        public TEffect TEffectInfo
        {
            get { return EffectInfo; }
        }

        public float Radian
        {
            get { return mRadian; }
            set { mRadian = value; }
        }

        public bool OverlayFlag
        {
            get { return mOverlayFlag; }
            set { mOverlayFlag = value; }
        }


        /// <summary>
        /// Relies on Unity's object truth test, so a destroyed instance yields null here rather
        /// than a dead reference.
        /// </summary>
        public Transform InstanceTransform
        {
            get
            {
                if (EffectInstance)
                {
                    return EffectInstance.transform;
                }
                else
                {
                    return null;
                }
            }
        }

        //FunctionList
        #region Function

        //初始化
        public void Initialize(EffectSourceObject parent, TEffect effectInfo,
            GameObject Source, GameObject Target, Vector3 targetPos, float delay, bool sameCamp, int endSEID, bool IsMainActorEffect)
        {
            // Set before the null check so the warning below can still show the ID, which is 0 in
            // that case.
            EffectID = effectInfo != null ? effectInfo.ID : 0;
            Parent = parent;
            EffectInfo = effectInfo;
            EndSEID = endSEID;
            mIsMainActorEffect = IsMainActorEffect;

            // Returns without calling End or instancing anything; the targets stay null.
            if (EffectInfo == null)
            {
                Debug.LogWarning("Can't find EffectInfo ID:" + EffectID);
                return;
            }
            // A is required: without it the effect is ended at once through the parent.
            TargetA = CreateEffectTarget(effectInfo.AInfo, Source, Target, targetPos);
            if (TargetA == null)
            {
                Debug.LogWarning("Can't Create EffectTargetA, ID:" + EffectID);
                End();
                return;
            }
            // A missing B is accepted only when BInfo asks for None; any other type that cannot be
            // built ends the effect.
            TargetB = CreateEffectTarget(effectInfo.BInfo, Source, Target, targetPos);
            if (effectInfo.BInfo.Type != EffectTargetType.None && TargetB == null)
            {
                Debug.LogWarning("Can't Create EffectTargetB, ID:" + EffectID);
                End();
                return;
            }
            SameCamp = sameCamp;
            MoveSpeed = EffectInfo.MoveSpeed;

            switch (EffectInfo.SpecialType)
            {
                // Adds travel time to the start delay. With A and B 12 units apart and
                // SpecialValue "6", the delay grows by 2 seconds. float.Parse throws on text that
                // is not a number.
                case EffectSpecialType.ExtraDelayBySpeed:
                    if (TargetA != null && TargetB != null)
                    {
                        delay += (Vector3.Distance(TargetA.Position, TargetB.Position) / float.Parse(EffectInfo.SpecialValue));
                    }
                    else
                    {
                        Debug.LogWarning("A or B is null! ID:" + EffectID);
                    }
                    break;
            }

            // Kept so that TargetB can be rebuilt after MoveDelay and so that EffectAgain and the
            // end and destroy spawns can reuse the same endpoints.
            SavedSource = Source;
            SavedTarget = Target;
            SavedTargetPos = targetPos;

            // Moves the container directly, because the Position setter needs an EffectInstance,
            // which does not exist yet.
            transform.position = TargetA.Position;
            if (EffectInfo.PrepareSEIndexID > 0)
            {
               AudioManager.PlaySEByIndex(mIsMainActorEffect, EffectInfo.PrepareSEIndexID, gameObject);
            }
            // Instances now only when neither delay applies; otherwise Update instances after
            // Delay. Even here the prefab is shown on the first Update, not in this call.
            if (delay <= 0 && EffectInfo.ActiveDelay <= 0)
            {
                InstanceEffect();
            }
            else
            {
                Delay = delay;
            }
        }
        /// <summary>
        /// Builds the endpoint for one TargetInfo. Objects with an ActorController become
        /// EffectTargetActor, or EffectTargetActorPosition for the *Pos types, and other objects
        /// become EffectTargetMagicObject. Returns null for None, for an unknown type, or when the
        /// needed object is missing.
        /// </summary>
        private EffectTarget CreateEffectTarget(EffectTargetInfo TargetInfo, GameObject Source, GameObject Target, Vector3 targetPos)
        {
            EffectTarget NewEffectTarget = null;
            switch (TargetInfo.Type)
            {
                case EffectTargetType.None:
                    break;
                case EffectTargetType.Position:
                    NewEffectTarget = new EffectTargetPosition(this, targetPos, TargetInfo);
                    break;
                case EffectTargetType.Source:
                    if (Source == null)
                    {
                        Debug.LogWarning(EffectID.ToString() + "'s Source is null");
                        return null;
                    }
                    if (Source.GetComponent<ActorController>())
                    {
                        NewEffectTarget = new EffectTargetActor(this, Source.GetComponent<ActorController>(), TargetInfo);
                    }
                    else
                    {
                        NewEffectTarget = new EffectTargetMagicObject(this, Source, TargetInfo);
                    }
                    break;
                case EffectTargetType.Target:
                    // With no Target, Source stands in, so a targetless skill still has an
                    // endpoint; null is returned only when both are missing.
                    if (Target == null)
                    {
                        if (Source == null)
                        {
                            Debug.LogWarning(EffectID.ToString() + "'s Target is null");
                            return null;
                        }
                        if (Source.GetComponent<ActorController>())
                        {
                            NewEffectTarget = new EffectTargetActor(this, Source.GetComponent<ActorController>(), TargetInfo);
                        }
                        else
                        {
                            NewEffectTarget = new EffectTargetMagicObject(this, Source, TargetInfo);
                        }
                    }
                    else
                    {
                        if (Target.GetComponent<ActorController>())
                        {
                            NewEffectTarget = new EffectTargetActor(this, Target.GetComponent<ActorController>(), TargetInfo);
                        }
                        else
                        {
                            NewEffectTarget = new EffectTargetMagicObject(this, Target, TargetInfo);
                        }
                    }
                    break;
                case EffectTargetType.SourcePos:
                    if (Source == null)
                    {
                        Debug.LogWarning(EffectID.ToString() + "'s Source is null");
                        return null;
                    }
                    if (Source.GetComponent<ActorController>())
                    {
                        NewEffectTarget = new EffectTargetActorPosition(this, Source.GetComponent<ActorController>(), TargetInfo);
                    }
                    else
                    {
                        NewEffectTarget = new EffectTargetMagicObject(this, Source, TargetInfo);
                    }
                    break;
                case EffectTargetType.TargetPos:
                    // Same fallback to Source as the Target case, but actors are wrapped as
                    // EffectTargetActorPosition.
                    if (Target == null)
                    {
                        if (Source == null)
                        {
                            Debug.LogWarning(EffectID.ToString() + "'s Target is null");
                            return null;
                        }
                        if (Source.GetComponent<ActorController>())
                        {
                            NewEffectTarget = new EffectTargetActorPosition(this, Source.GetComponent<ActorController>(), TargetInfo);
                        }
                        else
                        {
                            NewEffectTarget = new EffectTargetMagicObject(this, Source, TargetInfo);
                        }
                    }
                    else
                    {
                        if (Target.GetComponent<ActorController>())
                        {
                            NewEffectTarget = new EffectTargetActorPosition(this, Target.GetComponent<ActorController>(), TargetInfo);
                        }
                        else
                        {
                            NewEffectTarget = new EffectTargetMagicObject(this, Target, TargetInfo);
                        }
                    }
                    break;
                default:
                    Debug.LogWarning("Unkonw EffectTarget Type:" + EffectID);
                    break;
            }
            return NewEffectTarget;

        }
        /// <summary>
        /// Spawns the prefab chosen by the quality setting, keeps it hidden, places and orients it,
        /// loads the timing values and applies the start side of the SpecialType. Returns false
        /// only when no prefab could be made, and Update then ends the effect.
        /// </summary>
        private bool InstanceEffect()
        {
            if (PlayerConfig.EffectQuality == PlayerConfig.TwoQualityLevel.High)
            {
                EffectInstance = EffectManager.InstanceEffect(transform, EffectInfo.PrefabName, out RecoverObject);
            }
            else
            {
                EffectInstance = EffectManager.InstanceEffect(transform, EffectInfo.LowPrefabName, out RecoverObject);
            }

            if (RecoverObject != null)
            {
                // Subscribed so that a pooled effect that finishes playing ends this object
                // through OnInstanceDestroy.
                RecoverObject.OnPlayEnd += OnInstanceDestroy;
            }
            if (EffectInstance == null)
            {
                Debug.LogWarning("Can't Find Effect Prefab. ID:" + EffectInfo.ID);
                return false;
            }
            // Kept hidden until ActiveInstanceEffect. Update uses activeInHierarchy to tell
            // whether activation is still pending or the effect has finished.
            if (EffectInstance.activeSelf) EffectInstance.SetActive(false);        //置为不可见

            EffectInstance.transform.localPosition = Vector3.zero;
            // The Position setter moves both the container and the instance to A.
            Position = TargetA.Position;       //位移(目标物体的位置)
            ProcessRotation();      //旋转(目标物体的方向)
            MoveLength = 0f;
            if (TargetB != null)
            {
                // Direction and destination are taken once here. MoveTo later refreshes MovePos
                // from B while B is active; MoveTowards never does.
                MoveDirection = Vector3.Normalize(TargetB.Position - TargetA.Position);
                MovePos = TargetB.Position;
            }
            MoveDelay = EffectInfo.MoveDelay;
            // With a positive MoveDelay, ProcessMove is skipped until the countdown ends, and
            // TargetB is then rebuilt from the saved objects.
            UseMoveDelay = MoveDelay > 0;
            RotationDelay = EffectInfo.RotationDelay;
            DestroyDelay = EffectInfo.DestroyDelay;
            // A zero or negative LifeTime means the effect does not end by time and needs
            // movement, AutoDestroy or its parent to end it.
            SetLifeTime(EffectInfo.LifeTime);   //生命周期
            switch (EffectInfo.SpecialType)     //猜出一些特殊的类型
            {
                case EffectSpecialType.ReplaceAttackEffect:
                    // Needs A's object to carry an ActorController. The old values are kept so
                    // that Destroy can put them back, and ushort.Parse throws on bad text.
                    SavedAttackEffect = TargetA.TargetObject.GetComponent<ActorController>().AttackEffect;
                    SavedAttackEffect2 = TargetA.TargetObject.GetComponent<ActorController>().AttackEffect2;
                    TargetA.TargetObject.GetComponent<ActorController>().AttackEffect = ushort.Parse(EffectInfo.SpecialValue);
                    TargetA.TargetObject.GetComponent<ActorController>().AttackEffect2 = ushort.Parse(EffectInfo.SpecialValue2);
                    break;
                case EffectSpecialType.DamageRange:
                    // SpecialValue is treated as a radius and doubled to a diameter on x and z:
                    // "3" gives a 6 × 1 × 6 scale.
                    EffectInstance.transform.localScale = new Vector3(float.Parse(EffectInfo.SpecialValue) * 2, 1, float.Parse(EffectInfo.SpecialValue) * 2);
                    Material mt = EffectInstance.transform.GetChild(0).renderer.sharedMaterial;
                    // Copies the material before tinting, so the colour change does not reach
                    // other objects that share the original.
                    mt = new Material(mt);
                    EffectInstance.transform.GetChild(0).renderer.sharedMaterial = mt;
                    if (SameCamp)
                    {
                        mt.SetColor("_TintColor", new Color(0f, 1f, 0f, 1f));
                    }
                    else
                    {
                        mt.SetColor("_TintColor", new Color(1f, 0f, 0f, 1f));
                    }
                    break;
                case EffectSpecialType.ShakeScreen:
                    // Only effects of the main actor shake the camera. A positive SpecialValue
                    // delays the shake and hands it to ProcessSpecial; otherwise it shakes now
                    // with default settings.
                    if (mIsMainActorEffect)
                    {
                        if (float.Parse(EffectInfo.SpecialValue) > 0)
                        {
                            PrepareShakeScreen = true;
                            ShakeScreenDelay = float.Parse(EffectInfo.SpecialValue);
                        }
                        else
                        {
                            if (GameGloble.mainCamera != null)
                            {
                                GameGloble.mainCamera.shake();
                            }
                        }

                    }
                    break;
                case EffectSpecialType.ChangeSpeedByTime:   //子弹修正模式，时间指定，修改速度
                    if (float.Parse(EffectInfo.SpecialValue) > 0)
                    {
                        // Sets the speed so that travel takes SpecialValue seconds: 20 units in
                        // "0.5" seconds gives 40 units per second. It reads TargetB, so it needs a
                        // B endpoint.
                        MoveSpeed = Vector3.Distance(TargetA.Position, TargetB.Position) / float.Parse(EffectInfo.SpecialValue);
                    }
                    break;
                case EffectSpecialType.Parabola:            //抛物线，配合MoveTo使用
                    // Only MoveTo gets an arc. The container moves in a straight line while
                    // ProcessSpecial offsets the instance inside it.
                    if (EffectInfo.MoveType == EffectMoveType.MoveTo)
                    {
                        if (TargetA != null && TargetB != null)
                        {
                            IsParabola = true;
                            SavedDistance = Vector3.Distance(TargetA.Position, TargetB.Position);
                            TargetAddY = float.Parse(EffectInfo.SpecialValue) * (SavedDistance / 100f);
                            TargetAddX = float.Parse(EffectInfo.SpecialValue2) * (SavedDistance / 100f);
                        }
                    }
                    else
                    {
                        Debug.LogWarning("Parabola must be MoveTo, ID:" + EffectInfo.ID);
                        NGUIDebug.Log("Parabola must be MoveTo, ID:" + EffectInfo.ID);
                    }
                    break;
                case EffectSpecialType.Hook:               //锁
                    // SpecialValue names a second effect. It is spawned at the instance facing the
                    // same way, ProcessSpecial keeps it at the tip, and Destroy removes it.
                    TEffect HookEffectInfo = EffectInfoList.FindEffect(int.Parse(EffectInfo.SpecialValue));
                    if (PlayerConfig.EffectQuality == PlayerConfig.TwoQualityLevel.High)
                    {
                        HookObject = EffectManager.InstanceEffect(HookEffectInfo.PrefabName);
                    }
                    else
                    {
                        HookObject = EffectManager.InstanceEffect(HookEffectInfo.LowPrefabName);
                    }
                    HookObject.transform.position = EffectInstance.transform.position;
                    HookObject.transform.LookAt(HookObject.transform.position + EffectInstance.transform.forward);
                    break;
                case EffectSpecialType.HideActorWeapon:    //武器隐藏
                    TargetA.TargetObject.GetComponent<ActorController>().HideWeapon();
                    break;
                case EffectSpecialType.ChangeTargetType:        //改变技能释放类型
                    // Acts only when A is the main actor. SpecialValue2 gives the new TargetType
                    // and falls back to the current one when it cannot be parsed; the old type is
                    // restored in Destroy.
                    if (TargetA.TargetObject == GameGloble.MainActor.gameObject)
                    {
                        TySkill Skill =
                            SkillList.FindSkill((ushort)MyCommon.StringToIntDef(EffectInfo.SpecialValue, 0));
                        if (Skill != null)
                        {
                            SavedTargetType = Skill.TargetType;
                            Skill.TargetType = (ushort)MyCommon.StringToIntDef(EffectInfo.SpecialValue2, Skill.TargetType);
                            SkillList.ModifySkill(Skill);
                        }
                    }
                    break;
                case EffectSpecialType.Invisible:
                    if (TargetA != null && TargetA.TargetObject.GetComponent<ActorController>())
                    {
                        TargetA.TargetObject.GetComponent<ActorController>().EnterInvisibleState();
                    }
                    break;
                case EffectSpecialType.HideModel:
                    if (TargetA != null && TargetA.TargetObject.GetComponent<ActorController>())
                    {
                        TargetA.TargetObject.GetComponent<ActorController>().ShowRoleModel(false);
                    }
                    break;
                case EffectSpecialType.CreateCircleDynamicBarrier:
                case EffectSpecialType.CreateRingDynamicBarrier:
                    // SpecialValue picks mode 0, 1 or 2; each mode only decides whether to
                    // register. All modes register at this object's Position, which was set to A's
                    // position earlier in this method. The entry is keyed by GetInstanceID so
                    // Destroy can remove it.
                    int CreateDynamicBarrierType = int.Parse(EffectInfo.SpecialValue);
                    byte DynamicBarrierType = 0;
                    if (EffectInfo.SpecialType == EffectSpecialType.CreateCircleDynamicBarrier)
                    {
                        DynamicBarrierType = (byte)0;
                    }
                    else if (EffectInfo.SpecialType == EffectSpecialType.CreateRingDynamicBarrier)
                    {
                        DynamicBarrierType = (byte)1;
                    }
                    switch (CreateDynamicBarrierType)
                    {
                        case 0: //自身位置
                            DynamicBarrierManager.AddBarrierPoint(GetInstanceID(), Position, DynamicBarrierType, float.Parse(EffectInfo.SpecialValue2));
                            break;
                        case 1: //目标A位置
                            // Registers only when A belongs to a camp other than the main actor's.
                            // When A has no ActorController, its MagicController camp is checked
                            // instead.
                            ActorController TargetAActorController = TargetA.TargetObject.GetComponent<ActorController>();
                            if (TargetAActorController != null)
                            {
                                if (TargetAActorController.Camp != GameGloble.MainActor.Camp)
                                {
                                    DynamicBarrierManager.AddBarrierPoint(GetInstanceID(), Position, DynamicBarrierType, float.Parse(EffectInfo.SpecialValue2));
                                }
                            }
                            else
                            {
                                MagicController TargetAMagicController = TargetA.TargetObject.GetComponent<MagicController>();
                                if (TargetAMagicController != null && TargetAMagicController.Camp != GameGloble.MainActor.Camp)
                                {
                                    DynamicBarrierManager.AddBarrierPoint(GetInstanceID(), Position, DynamicBarrierType, float.Parse(EffectInfo.SpecialValue2));
                                }
                            }
                            break;
                        case 2: //目标B位置
                            // Registers only when neither endpoint is the main actor; this reads
                            // TargetB, so mode 2 needs a B endpoint.
                            if (TargetA.TargetObject != GameGloble.MainActor.gameObject && TargetB.TargetObject != GameGloble.MainActor.gameObject)
                            {
                                DynamicBarrierManager.AddBarrierPoint(GetInstanceID(), Position, DynamicBarrierType, float.Parse(EffectInfo.SpecialValue2));
                            }
                            break;
                    }
                    break;
                case EffectSpecialType.WhetherChoose:
                    // A value of 1 keeps allies of the main actor selectable; in every other case
                    // A's actor is made unselectable. Destroy sets Selectable back to true.
                    int IsChoose = int.Parse(EffectInfo.SpecialValue);

                    bool IsFull = true;

                    if (IsChoose == 1 && TargetA != null)
                    {
                        ActorController TargetAActorController = TargetA.TargetObject.GetComponent<ActorController>();
                        if (TargetAActorController && GameGloble.MainActor && GameGloble.MainActor.Camp == TargetAActorController.Camp)
                        {
                            IsFull = false;
                        }
                    }
                    if (IsFull && TargetA != null && TargetA.TargetObject.GetComponent<ActorController>())
                    {
                        TargetA.TargetObject.GetComponent<ActorController>().Selectable = false;
                    }
                    break;
                case EffectSpecialType.ReplaceModel:
                    int ModelID = int.Parse(EffectInfo.SpecialValue);
                    if (TargetA != null && TargetA.TargetObject.GetComponent<ActorController>())
                    {
                        TargetA.TargetObject.GetComponent<ActorController>().ReplaceModel(ModelID);
                    }
                    break;
                case EffectSpecialType.RaplaceAttackAction:
                    string AnimName1 = EffectInfo.SpecialValue;
                    string AnimName2 = EffectInfo.SpecialValue2;
                    if (TargetA != null && TargetA.TargetObject.GetComponent<ActorController>())
                    {
                        TargetA.TargetObject.GetComponent<ActorController>().RaplaceAttackAction(AnimName1, AnimName2);
                    }
                    break;
                case EffectSpecialType.EffectAgain:
                    // Sets up repeats of the effect named by SpecialValue every SpecialValue2
                    // seconds. A zero or negative interval only logs a warning and no repeats
                    // happen.
                    EffectStepTime = float.Parse(EffectInfo.SpecialValue2);
                    if (EffectStepTime > 0)
                    {
                        EffectControlFlag = true;
                        CreateStepTime = EffectStepTime;
                    }
                    else
                    {
                        Debug.LogWarning("EffectStepTime Is Wrong!!!!");
                    }
                    break;
                case EffectSpecialType.HideHealthBar:
                    int hbType = int.Parse(EffectInfo.SpecialValue);
                    if (TargetA != null && TargetA.TargetObject.GetComponent<ActorController>())
                    {
                        TargetA.TargetObject.GetComponent<ActorController>().ShowHealthBar(false, hbType);
                    }
                    break;
                case EffectSpecialType.ChangeHPBarColor:
                    string hbColor = EffectInfo.SpecialValue;
                    if (TargetA != null && TargetA.TargetObject.GetComponent<ActorController>())
                    {
                        TargetA.TargetObject.GetComponent<ActorController>().ChangeHPBarColor(hbColor);
                    }
                    break;
                case EffectSpecialType.EffectOverlay:
                    int overlayType = 0;
                    // Only overlay type 2 changes anything here, by setting the orbit radius used
                    // by the Rotate move type.
                    overlayType = MyCommon.StringToIntDef(EffectInfo.SpecialValue, 0);
                    if (overlayType == 2)
                    {
                        mRotateRadius = MyCommon.StringToFloatDef(EffectInfo.SpecialValue2, 5);
                    }
                    break;
            }
            // Reached only after a prefab was made; this flag moves Update into its running
            // branch.
            Instanced = true;
            return true;
        }
        /// <summary>
        /// Shows the prefab, through the pool's Play or through SetActive, and plays the start
        /// sound. For the Default move type the end sound is played here, since the effect never
        /// arrives anywhere, and EndSEID is zeroed so Destroy skips it.
        /// </summary>
        private void ActiveInstanceEffect()
        {
            if (RecoverObject != null)
            {
                RecoverObject.Play();
            }
            else
            {
                EffectInstance.SetActive(true);
            }

            if (EffectInfo.StartSEIndexID > 0)
            {
                AudioManager.PlaySEByIndex(mIsMainActorEffect, EffectInfo.StartSEIndexID, EffectInstance);
            }
            if (EffectInfo.MoveType == EffectMoveType.Default && EndSEID > 0)
            {
                AudioManager.PlaySE(mIsMainActorEffect, EndSEID, Position);
                EndSEID = 0;
            }
            InstanceActived = true;
        }

        #endregion
        
        //获得对象标识
        public Vector3 Position
        {
            // Returns the container's position, not the instance's, so a parabola offset on the
            // instance is not included. When the instance is gone it warns and returns
            // Vector3.zero.
            get
            {
                if (EffectInstance)
                {
                    return transform.position;
                }
                else
                {
                    Debug.LogWarning("Effect already Destroy!");
                    return Vector3.zero;
                }
            }
            set
            {
                // Needs a live EffectInstance; both transforms are moved together so they stay
                // aligned.
                transform.position = value;
                EffectInstance.transform.position = value;
            }
        }
        private Quaternion Rotation
        {
            get
            {
                return EffectInstance.transform.rotation;
            }
            set
            {
                EffectInstance.transform.rotation = value;
            }
        }
        private Vector3 RotationEular
        {
            get
            {
                return EffectInstance.transform.rotation.eulerAngles;
            }
            set
            {
                EffectInstance.transform.rotation = Quaternion.Euler(value);
            }
        }
        /// <summary>
        /// LinkTo uses the instance's local z scale as the beam length, and the hook tip is placed
        /// from it.
        /// </summary>
        public Vector3 Scale
        {
            get
            {
                return EffectInstance.transform.localScale;
            }
            set
            {
                EffectInstance.transform.localScale = value;
            }
        }

        /// <summary>
        /// Runs in two phases. Before instancing it counts down Delay. After instancing it checks
        /// activation, then lifetime, repeats, destroy delay, rotation, movement and special
        /// effects, in that order, and each end check returns early.
        /// </summary>
        void Update()
        {
            if (!Instanced)
            {
                Delay -= Time.deltaTime;
                if(Delay <= 0)
                {
                    // A failed instancing ends the effect through the parent. On success the
                    // prefab is shown now or after ActiveDelay.
                    if(!InstanceEffect())
                    {
                        End();
                    }
                    else
                    {
                        if (EffectInfo.ActiveDelay <= 0)
                        {
                            ActiveInstanceEffect();
                        }
                        else
                        {
                            ActiveTime = Time.time + EffectInfo.ActiveDelay;
                        }
                    }
                }
            }
            else
            {
                // The instance was destroyed from elsewhere, so there is nothing left to drive.
                if (EffectInstance == null)
                {
                    End();
                    return;
                }

                // The prefab was shown and has since been deactivated, for example by finishing on
                // its own, so the effect counts as done.
                if (InstanceActived && !EffectInstance.activeInHierarchy)
                {
                    //动画已经被激活过，但现在处于禁用激活，认为结束
                    End();
                    return;
                }

                // Waits for ActiveTime. The early return means lifetime, movement and the rest do
                // not run until the prefab is visible.
                if (!EffectInstance.activeInHierarchy)
                {
                    if (Time.time >= ActiveTime)
                    {
                        ActiveInstanceEffect();
                    }
                    else
                    {
                        return;
                    }
                }
                
                if (UseLifeTime)
                {
                    // The check comes before the decrement, so a LifeTime of 1.0 at 60 frames per
                    // second ends after about 61 frames.
                    if (LifeTime <= 0)
                    {
                        UseLifeTime = false;
                        PrepareEnd();
                        return;
                    }
                    else
                    {
                        LifeTime -= Time.deltaTime;
                    }
                }

                if (EffectControlFlag)
                {
                    // Spawns one copy with the saved endpoints and resets the timer. Because the
                    // timer started at the interval, the first copy appears on the first running
                    // frame.
                    if (CreateStepTime >= EffectStepTime)
                    {
                        EffectManager.CreateEffectByEffectID(int.Parse(EffectInfo.SpecialValue), SavedSource, SavedTarget, SavedTargetPos,1, false, 0, mIsMainActorEffect);
                        CreateStepTime = 0;
                    }
                    CreateStepTime += Time.deltaTime;
                }

                if (PrepareEnding)
                {
                    // Ends once DestroyDelay has run out. Movement and rotation still run on the
                    // frames before that.
                    if (DestroyDelay <= 0)
                    {
                        End();
                        return;
                    }
                    else
                    {
                        DestroyDelay -= Time.deltaTime;
                    }
                }
                if (EffectInfo.RotationUseType == EffectRotationUseType.Always)
                {
                    // With the Always setting the instance keeps turning toward its target each
                    // frame once RotationDelay has passed.
                    if (RotationDelay <= 0)
                    {
                        ProcessRotation();
                    }
                    else
                    {
                        RotationDelay -= Time.deltaTime;
                    }
                }
                if (UseMoveDelay)
                {
                    if (MoveDelay <= 0)
                    {
                        UseMoveDelay = false;
                        // B is rebuilt from the saved objects when the delay ends, and movement
                        // starts in the same frame.
                        TargetB = CreateEffectTarget(EffectInfo.BInfo, SavedSource, SavedTarget, SavedTargetPos);
                        ProcessMove(Time.deltaTime);
                    }
                    else
                    {
                        MoveDelay -= Time.deltaTime;
                    }
                }
                else
                {
                    ProcessMove(Time.deltaTime);
                }
                // Runs on every running frame, including frames where PrepareEnding is set; the
                // parabola code checks that flag itself.
                ProcessSpecial();
            }
        }
        /// <summary>
        /// Called through OnPlayEnd when a pooled effect finishes. It unsubscribes first so a later
        /// play of the same pooled object does not reach this instance, then ends.
        /// </summary>
        public void OnInstanceDestroy()
        {
            RecoverObject.OnPlayEnd -= OnInstanceDestroy;
            InstanceActived = false;
            End();
        }
        private void ProcessMove(float DeltaTime)
        {
            switch (EffectInfo.MoveType)
            {
                case EffectMoveType.Default:
                    break;
                case EffectMoveType.Follow:
                    // Sticks to A plus effectFollowOffset. When A is inactive and AutoDestroy is
                    // set it starts ending instead of moving.
                    if (!TargetA.Active && EffectInfo.AutoDestroy)
                    {
                        PrepareEnd();
                    }
                    else
                    {
                        Position = TargetA.Position + effectFollowOffset;
                    }
                    break;
                case EffectMoveType.MoveTo:
                    // Moves toward B and snaps when one step would overshoot: at speed 10 and a
                    // frame time of 0.02 the step is 0.2, so a remaining 0.15 snaps to B and, with
                    // AutoDestroy, ends. A negative speed pins the effect to B, and zero leaves it
                    // in place.
                    if (MoveSpeed > 0)
                    {
                        // Once B goes inactive, the effect keeps heading for B's last known
                        // position.
                        if (TargetB.Active)
                        {
                            MovePos = TargetB.Position;    //目标物体状态、位置
                        }
                        float addPos = DeltaTime * MoveSpeed;
                        if (Vector3.Distance(Position, MovePos) < addPos)
                        {
                            Position = MovePos;       //超过移动距离直接到目标位置
                            if (EffectInfo.AutoDestroy)
                            {
                                PrepareEnd();
                            }
                        }
                        else
                        {
                            Position = Vector3.MoveTowards(Position, MovePos, addPos);    //移动较小距离，加上计算出来的移动距离
                            MoveLength += addPos;    //改变状态
                        }
                    }
                    else if (MoveSpeed < 0)
                    {
                        Position = TargetB.Position;   //绝对位置
                    }
                    break;
                case EffectMoveType.MoveTowards:
                    if (MoveSpeed > 0)
                    {
                        // Moves along the fixed direction from instancing. With the MaxMoveLength
                        // special type, the effect ends once the total distance reaches
                        // SpecialValue.
                        float addPos = DeltaTime * MoveSpeed;
                        //location + (x,y,z) * time
                        Position = Position + addPos * MoveDirection;    //有一个很固定的向量(最大移动距离)，直接添加给当前的位置
                        MoveLength += addPos;

                        if (EffectInfo.SpecialType == EffectSpecialType.MaxMoveLength && MoveLength >= float.Parse(EffectInfo.SpecialValue))
                        {
                            //超出移动距离直接销毁
                            PrepareEnd();
                        }
                    }
                    else
                    {
                        // A zero or negative speed leaves the effect in place and logs this
                        // warning on every frame.
                        Debug.LogWarning(EffectID + " 1s Speed is zero! Can't MoveTowards Point");
                    }
                    break;
                case EffectMoveType.LinkTo:
                    // Ends when B is inactive, or when A is inactive and AutoDestroy is set;
                    // otherwise it keeps a beam anchored at A.
                    if ((EffectInfo.AutoDestroy && !TargetA.Active) || !TargetB.Active)
                    {
                        PrepareEnd();
                    }
                    else
                    {
                        if (MoveSpeed > 0)
                        {
                            // Grows the beam by one step per frame. With a distance of 10, a
                            // current z scale of 9.8, speed 20 and a frame time of 0.02, the step
                            // is 0.4; since 0.2 is less than 0.4, the beam snaps to 10 and ends if
                            // AutoDestroy is set.
                            float distance = Vector3.Distance(TargetA.Position, TargetB.Position);

                            Position = TargetA.Position;
                            float addPos;
                            if (MoveSpeed == -1)
                            {
                                addPos = distance;
                            }
                            else
                            {
                                addPos = DeltaTime * MoveSpeed;
                            }
                            if (distance - Scale.z < addPos)
                            {
                                SetScaleZ(distance);
                                if (EffectInfo.AutoDestroy)
                                {
                                    PrepareEnd();
                                }
                            }
                            else
                            {
                                SetScaleZ(Scale.z + addPos);
                            }
                        }
                        else if (MoveSpeed < 0)
                        {
                            // A negative speed stretches the beam to the full A–B distance on
                            // every frame.
                            Position = TargetA.Position;
                            SetScaleZ((float)Vector3.Distance(Position, TargetB.Position));
                        }
                    }
                    break;
                case EffectMoveType.Rotate:
                        // Orbits A in the XZ plane at the RotateRadius distance, turning by
                        // MoveSpeed radians per second. With radius 2 and angle π/2 the offset is
                        // (0, y, 2).
                        if (!TargetA.Active && EffectInfo.AutoDestroy)
                        {
                            PrepareEnd();
                        }
                        else
                        {
                            if (mRotateFlag)
                            {
                                mRadian += DeltaTime * MoveSpeed;
                                if (mRadian >= 2 * 3.1415927f)
                                {
                                    mRadian -= 2 * 3.1415927f;
                                }
                                MovePos.x = mRotateRadius * Mathf.Cos(mRadian);
                                MovePos.z = mRotateRadius * Mathf.Sin(mRadian);

                                Position = TargetA.Position + MovePos;
                            }
                        }
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// Runs once at instancing and then every frame for the Always setting. It turns only the
        /// instance, never the container, toward or like one of the endpoints.
        /// </summary>
        private void ProcessRotation()
        {
            switch (EffectInfo.RotationType)
            {
                case EffectRotationType.Default:
                    break;
                case EffectRotationType.LookatA:
                    InstanceTransform.LookAt(TargetA.Position);
                    break;
                case EffectRotationType.LookatB:
                    InstanceTransform.LookAt(TargetB.Position);
                    break;
                case EffectRotationType.UseA:
                    Rotation = TargetA.Rotation;
                    break;
                case EffectRotationType.UseABone:
                    Rotation = TargetA.BoneRotation;
                    break;
                case EffectRotationType.UseB:
                    Rotation = TargetB.Rotation;
                    break;
                case EffectRotationType.UseBBone:
                    Rotation = TargetB.BoneRotation;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Handles the per-frame parts of the special types set up in InstanceEffect: the delayed
        /// shake, the parabola offset and the hook position.
        /// </summary>
        private void ProcessSpecial()
        {
            if (PrepareShakeScreen)
            {
                ShakeScreenDelay -= Time.deltaTime;
                if (ShakeScreenDelay <= 0)
                {
                    PrepareShakeScreen = false;
                    if (GameGloble.mainCamera != null)
                    {
                        float shakeLevel;
                        // SpecialValue2 chooses the shake level when it parses as a number;
                        // otherwise the default shake is used.
                        if (float.TryParse(EffectInfo.SpecialValue2, out shakeLevel))
                        {
                            GameGloble.mainCamera.shake(shakeLevel, 2);
                        }
                        else
                        {
                            GameGloble.mainCamera.shake();
                        }
                    }

                }
            }
            if (IsParabola && !PrepareEnding)
            {
                // The ratio is remaining distance over starting distance, so sin(ratio·π) is 0 at
                // both ends and 1 halfway. With a starting distance of 40 and 20 remaining, the
                // full TargetAddY is applied.
                NowAddY = Mathf.Sin((Vector3.Distance(transform.position, TargetB.Position) / SavedDistance) * Mathf.PI);
                NowAddY *= TargetAddY;
                NowAddX = Mathf.Sin((Vector3.Distance(transform.position, TargetB.Position) / SavedDistance) * Mathf.PI);
                NowAddX *= TargetAddX;
                EffectInstance.transform.localPosition = new Vector3(NowAddX, NowAddY, 0);
            }
            if (HookObject != null)
            {
                // Keeps the hook at the far end of the instance, which lines up with the tip of a
                // beam stretched by LinkTo.
                HookObject.transform.position = EffectInstance.transform.position + EffectInstance.transform.forward * EffectInstance.transform.localScale.z;
            }
        }
        
        /// <summary>
        /// A positive value restarts the countdown from that value; zero or less turns timed ending
        /// off.
        /// </summary>
        public void SetLifeTime(float NewLifeTime)
        {
            if (NewLifeTime <= 0)
            {
                UseLifeTime = false;
            }
            else
            {
                UseLifeTime = true;
                LifeTime = NewLifeTime;
            }
        }
        /// <summary>
        /// Changes only the z scale and keeps x and y, which is how LinkTo sets the beam length.
        /// </summary>
        private void SetScaleZ(float NewScaleZ)
        {
            Vector3 scale = Scale;
            scale.z = NewScaleZ;
            Scale = scale;
        }

        /// <summary>
        /// Marks the effect as ending. On the first call only, it spawns the NewEffectWhenEnd
        /// follow-up at the instance position. It then ends at once, or leaves Update to wait out
        /// DestroyDelay. Repeat calls, such as MoveTo calling it each frame at the target, only
        /// repeat the DestroyDelay check.
        /// </summary>
        private void PrepareEnd()
        {
            PrepareEnding = true;
            
            if (FirstPrepareEnding)     //首次结束
            {
                switch (EffectInfo.SpecialType)
                {
                    case EffectSpecialType.NewEffectWhenEnd:
                        if (InstanceTransform != null)
                        {
                            EffectManager.CreateEffectByEffectID(int.Parse(EffectInfo.SpecialValue), SavedSource, SavedTarget, InstanceTransform.position,1, false, 0, mIsMainActorEffect);
                        }
                        break;
                }
                FirstPrepareEnding = false;
            }

            if (DestroyDelay <= 0)
            {
                End();
            }
        }
        /// <summary>
        /// Only tells the parent to end this effect. Any teardown is left to the parent, and the
        /// call does nothing once Parent has been cleared.
        /// </summary>
        public void End()
        {
            if (Parent != null)
            {
                Parent.EndEffect(this);
            }
        }
        /// <summary>
        /// Undoes the start side of the SpecialType on actor A, spawns a destroy follow-up when
        /// configured, and plays the end sound. It then clears its references, stops a pooled
        /// instance and destroys the GameObject. The undo steps must come before the clearing
        /// because they read EffectInfo, TargetA and Parent.
        /// </summary>
        public void Destroy()
        {
            switch (EffectInfo.SpecialType)
            {
                case EffectSpecialType.NewEffectWhenDestroy:
                    if (InstanceTransform != null)
                    {
                        EffectManager.CreateEffectByEffectID(int.Parse(EffectInfo.SpecialValue), SavedSource, SavedTarget, InstanceTransform.position, 1,false, 0, mIsMainActorEffect);
                    }
                    break;
                case EffectSpecialType.ReplaceAttackEffect:
                    TargetA.TargetObject.GetComponent<ActorController>().AttackEffect = SavedAttackEffect;
                    TargetA.TargetObject.GetComponent<ActorController>().AttackEffect2 = SavedAttackEffect2;
                    break;
                case EffectSpecialType.ExtraEffectWhenPrepare:
                    // Removes the extra effect named by SpecialValue from the parent's source
                    // object; this needs Parent, which is cleared further down.
                    EffectManager.DestroyEffect(int.Parse(EffectInfo.SpecialValue), Parent.SourceObject);
                    break;
                case EffectSpecialType.Hook:
                    Destroy(HookObject);
                    HookObject = null;
                    break;
                case EffectSpecialType.HideActorWeapon:    //武器隐藏
                    TargetA.TargetObject.GetComponent<ActorController>().ShowWeapon();
                    break;
                case EffectSpecialType.ChangeTargetType:        //改变技能释放类型
                    if (TargetA.TargetObject == GameGloble.MainActor.gameObject)
                    {
                        TySkill Skill =
                            SkillList.FindSkill((ushort)MyCommon.StringToIntDef(EffectInfo.SpecialValue, 0));
                        if (Skill != null)
                        {
                            Skill.TargetType = SavedTargetType;
                            SkillList.ModifySkill(Skill);
                        }
                    }
                    break;
                case EffectSpecialType.Invisible:
                    if (TargetA != null && TargetA.TargetObject.GetComponent<ActorController>())
                    {
                        TargetA.TargetObject.GetComponent<ActorController>().LeaveInvisibleState();
                    }
                    break;
                case EffectSpecialType.HideModel:
                    if (TargetA != null && TargetA.TargetObject.GetComponent<ActorController>())
                    {
                        TargetA.TargetObject.GetComponent<ActorController>().ShowRoleModel(true);
                    }
                    break;
                case EffectSpecialType.CreateCircleDynamicBarrier:
                case EffectSpecialType.CreateRingDynamicBarrier:
                    DynamicBarrierManager.RemoveBarrierPoint(GetInstanceID());
                    break;
                case EffectSpecialType.WhetherChoose:
                    if (TargetA != null && TargetA.TargetObject.GetComponent<ActorController>())
                    {
                        TargetA.TargetObject.GetComponent<ActorController>().Selectable = true;
                    }
                    break;
                case EffectSpecialType.ReplaceModel:
                    if (TargetA != null && TargetA.TargetObject.GetComponent<ActorController>())
                    {
                        TargetA.TargetObject.GetComponent<ActorController>().CancelTransform();
                    }
                    break;
                case EffectSpecialType.HideHealthBar:
                    // Shows the health bar again with the same type value that was used to hide
                    // it.
                    int ishvb = int.Parse(EffectInfo.SpecialValue);
                    if (TargetA != null && TargetA.TargetObject.GetComponent<ActorController>())
                    {
                        TargetA.TargetObject.GetComponent<ActorController>().ShowHealthBar(true, ishvb);
                    }
                    break;
                case EffectSpecialType.ChangeHPBarColor:
                    if (TargetA != null && TargetA.TargetObject.GetComponent<ActorController>())
                    {
                        TargetA.TargetObject.GetComponent<ActorController>().ResetHPBarColor();
                    }
                    break;
                case EffectSpecialType.RaplaceAttackAction:
                    if (TargetA != null && TargetA.TargetObject.GetComponent<ActorController>())
                    {
                        TargetA.TargetObject.GetComponent<ActorController>().ResetAttackAction();
                    }
                    break;
            }
            // An end sound supplied by the caller takes precedence over the configured
            // EndSEIndexID. Position is read here while the instance still exists.
            if (EndSEID > 0)
            {
                AudioManager.PlaySE(mIsMainActorEffect, EndSEID, Position);
            }
            else if (EffectInfo.EndSEIndexID > 0)
            {
                AudioManager.PlaySEByIndex(mIsMainActorEffect, EffectInfo.EndSEIndexID, EffectInstance);
            }
            Parent = null;
            EffectInfo = null;
            TargetA = null;
            TargetB = null;
            SavedSource = null;
            SavedTarget = null;
            //使用池制作的特效，不销毁，并回收至池内
            if (RecoverObject != null)
            {
                if (EffectInstance != null)
                {
                    // A pooled instance is detached before it is stopped, so destroying this
                    // GameObject below does not take it along.
                    EffectInstance.transform.parent = null;
                    EffectManager.NcAutoManager.StopEffect(RecoverObject);
                }
            }
            // The Unity object checks skip destruction when this component or its object has
            // already been destroyed.
            if (this && gameObject)
            {
                DestroyImmediate(gameObject, true);
            }
        }
        /// <summary>
        /// Tears down without the special-type undo steps, follow-up spawns or end sound that
        /// Destroy performs, so changes made to actor A at instancing stay in place. SavedSource
        /// and SavedTarget are left as they are.
        /// </summary>
        public void DestroyImmediately()
        {
            Parent = null;
            EffectInfo = null;
            TargetA = null;
            TargetB = null;
            if (RecoverObject != null)
            {
                if (EffectInstance != null)
                {
                    EffectInstance.transform.parent = null;
                    EffectManager.NcAutoManager.StopEffect(RecoverObject);
                }
            }
            if (this && gameObject)
            {
                DestroyImmediate(gameObject, true);
            }
        }
    }
}
