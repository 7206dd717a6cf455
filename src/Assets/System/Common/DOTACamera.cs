/*
 * Keeps a camera a fixed viewDistance back along its forward axis from a ground point, viewTarget,
 * and moves that point around. Each LateUpdate first applies touch drag, pinch and mouse-wheel
 * zoom, using finger state that UIPress and UIRelease record. When no drag is active, it then
 * moves viewTarget by following a transform, gliding to a point, or tracking a locked target, in
 * that priority. The point is then clamped to limitArea and its height forced to ViewPosY. The
 * camera and a child audio listener are placed from it, with an optional decaying shake.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeTo;

[AddComponentMenu("Camera-Control/DOTA Camera")]
public class DOTACamera : MonoBehaviour
{		
  /// <summary>
  /// Zoom changes this value, and ScaleView keeps it within [viewDistanceMin, viewDistanceMax].
  /// </summary>
  public float viewDistance = 100.0f;
  public float viewDistanceMin = 50.0f;
  public float viewDistanceMax = 120.0f;
  public Vector3 viewTarget;
  public const int ClipDistance = 118;
  /// <summary>
  /// Set once in Start as Cross(right, up), which is the camera's forward axis for orthonormal
  /// axes; it is not recomputed if the camera later rotates.
  /// </summary>
  private Vector3 viewDir;
  private Vector3 moveRight;
  private Vector3 moveUp;
  /// <summary>
  /// Added to the camera position only, not to viewTarget or the listener; Start sets it to
  /// (0,0,12).
  /// </summary>
  public Vector3 PositionOffset;
  private bool mEnableShake = false;
  public bool EnableShake{get{return mEnableShake;} set{mEnableShake = value;}}
  private bool mViewFPS = true;
  public bool ViewFPS{get{return mViewFPS;} set{mViewFPS = value;}}
  public bool ShowFingerID;
  private float fpsUpdateInterval = 0.5f;
  private float fpsLastUpdateTime;
  private int fpsFrameCount;
  private float fps;
  public float FPS{get{return fps;} }
  public int pingValue = 0;
  public int pingGameValue = 0;
  /// <summary>
  /// LateUpdate clamps x into [x, width] and z into [y, height], so width and height act as maximum
  /// coordinates; with these defaults x stays in [70,950] and z in [60,950].
  /// </summary>
  public Rect limitArea = new Rect(70,60,950,950);

  /// <summary>
  /// Zoom still to apply (Target) and zoom applied so far (Now); ProcessScaleView consumes them in
  /// ScaleSpeed steps, and a target of 0 means idle.
  /// </summary>
  private float NowCameraScale;
  private float TargetCameraScale;
  private bool mFollowEnable = false;
  public bool FollowEnable{get{return mFollowEnable;}}
  private Transform mFollowTarget;
  private float FollowTime;
  private bool UseFollowTime = false;
  private bool mLockView = false;
  private Transform mLockTarget;
  private float ViewPosY = 10.0f;
 
  /// <summary>
  /// Fingers currently down on the camera area, in press order; the first drags and the first two
  /// pinch.
  /// </summary>
  private List<int> FingerIDList = new List<int>();
  /// <summary>
  /// PressMoved and ScaledView record a drag or zoom since the last release; they suppress onPress
  /// and block automatic movement.
  /// </summary>
  private bool KeepPressing;
  private bool PressMoved;
  private Vector2 FirstPressPoint;
  private bool ScaledView;
  private float LastTouchDistance;
  private float NowTouchDistance;
  private float DeltaDistance;
  private float NowMoveSpeed = 100.0f;
  private float TargetMoveSpeed = 100.0f;
  public float PressMoveSpeed = 0.15f;
  public float CameraMoveThreshold = 100.0f;
  private float ScaleSpeed = 2.0f;
  public float ScaleFactor = 50.0f;
  public float ScaleThreshold = 1.0f;
  private GameObject Listener;
  public GameObject GlobalListener{get{return Listener;}}
  /// <summary>
  /// 118 * 118 = 13924, the square of ClipDistance, compared in BeCliped.
  /// </summary>
  public int ClipDistanceSquare = 13924;
		
  /// <summary>
  /// These assignments replace any values set in the inspector for drag, pinch and shake tuning.
  /// </summary>
  void Start()
  {    
    PressMoveSpeed = 0.15f;
    CameraMoveThreshold = 5.0f;
    ScaleFactor = 0.1f;
    ScaleThreshold = 50.0f;
    ShackRange = 4.0f;
    ShakeFrequency = 25.0f;
    DefaultShakeTime = 0.6f;
		
		SavedMoveSpeed = 450.0f;
    viewDir = Vector3.Cross(transform.right,transform.up);
    // Projects the current camera position forward to find the ground point it is looking at.
    viewTarget = transform.position + viewDir * viewDistance;
    if(ViewFPS == true)
    {
      fpsLastUpdateTime = Time.realtimeSinceStartup; //start timer on startup
    }

    float temp = Mathf.Clamp01(ScaleSpeed);

    if(GetComponent<AudioListener>())
    {
      // Removes the camera's own listener; AddListener puts one on a child that LateUpdate keeps
      // at viewTarget, so audio is heard from the viewed point.
      Destroy(GetComponent<AudioListener>());
    }
    if(Listener == null)
    {
      AddListener();
    }
    PositionOffset = new Vector3(0,0,12);
    // A fixed seed makes UnityEngine.Random produce the same sequence every time this camera
    // starts.
    UnityEngine.Random.seed = 128;
  }

  public void AddListener()
  {
    if(Listener == null)
    {
      Listener = new GameObject("Listener");
      Listener.transform.parent = transform;
      Listener.transform.position = viewTarget;
      Listener.AddComponent<AudioListener>();
    }
  }
  
  /// <summary>
  /// Raised from UIRelease when a finger lifts without having dragged or zoomed.
  /// </summary>
  public event BeldeTo.IntEvent onPress;
	void OnGUI()
	{		
    if (ViewFPS == true)
    {
      GUILayout.Label("FPS:" + fps.ToString("f2"));
      GUILayout.Label("" + pingValue);
      GUILayout.Label("" + pingGameValue);
    }
    if(ShowFingerID == true)
    {
      if(GUIGlobal.UIGlobal.stick != null)
      {
        GUILayout.Label("StickFingerID:"+GUIGlobal.UIGlobal.stick.StickFingerID);
      }
      else
      {
        GUILayout.Label("Stick is None");
      }
      if(GUIGlobal.UIGlobal.fightingSkill != null)
      {
        GUILayout.Label("UISkillFingerID:"+GUIGlobal.UIGlobal.fightingSkill.UISkillFingerID);
      }
      else
      {
        GUILayout.Label("fightingSkill is None");
      }
      GUILayout.Label("GameMainSkillFingerID:" + GameMain.SkillFingerID);
    }
  }

  /// <summary>
  /// Any press cancels following. A second finger seeds LastTouchDistance, so the pinch delta
  /// starts from zero.
  /// </summary>
  public void UIPress(int ThisFingerID)
  {
    CancelFollow();
    if(!FingerIDList.Contains(ThisFingerID))
    {
      FingerIDList.Add(ThisFingerID);
    }
    KeepPressing = true;
    FirstPressPoint = TouchManager.TouchPos(ThisFingerID);
    if(FingerIDList.Count > 1)
    {
      LastTouchDistance = GetTouchDistance();
    }
  }

  public void UIRelease(int ThisFingerID)
  {
    if(FingerIDList.Contains(ThisFingerID))
    {
      FingerIDList.Remove(ThisFingerID);
    }
    if(FingerIDList.Count <= 0)
    {
      KeepPressing = false;
    }
    // Treated as a tap only if neither a drag nor a zoom happened; ScaledView is also set by the
    // mouse wheel.
    if(PressMoved == false && ScaledView == false)
    {
      onPress(ThisFingerID);
    }
    // Cleared on every release, even while other fingers remain down.
    PressMoved = false;
    ScaledView = false;
    if(FingerIDList.Count > 1)
    {
      LastTouchDistance = GetTouchDistance();
    }
  }
  
  /// <summary>
  /// Resets touch state without raising onPress.
  /// </summary>
  public void ReleaseAllFinger()
  {
    FingerIDList.Clear();
    KeepPressing = false;
    PressMoved = false;
    ScaledView = false;
  }
  
  void LateUpdate()
  {		
    if (ViewFPS == true)
    {
      UpdateFPS();
    }
    //缩放控制
    ProcessScaleView();
    if(KeepPressing == true)
    {
      if(FingerIDList.Count == 1)
      {
        // Dragging is allowed if the view is unlocked, PlayerConfig.FixedViewCameraMove is set, or
        // the main actor is dead.
        if(mLockView == false || PlayerConfig.FixedViewCameraMove || (Game.GameGloble.MainActor!=false&&Game.GameGloble.MainActor.Deaded == true))
        {
          // A drag starts only after the finger travels more than CameraMoveThreshold pixels (5
          // after Start). The press point is then reset so the first step does not jump by the
          // threshold.
          if(PressMoved == false && Vector2.Distance(FirstPressPoint,TouchManager.TouchPos(FingerIDList[0])) > CameraMoveThreshold)
          {
            PressMoved = true;
            FirstPressPoint = TouchManager.TouchPos(FingerIDList[0]);
          }
          if(PressMoved == true)
          {
            MoveView();
            // Re-anchoring every frame makes MoveView apply only the movement since the last
            // frame.
            FirstPressPoint = TouchManager.TouchPos(FingerIDList[0]);
          }
        }
      }
      else if(FingerIDList.Count > 1)
      {
        NowTouchDistance = GetTouchDistance();
        // Example: fingers going from 200 to 300 px apart give -100, which passes ScaleThreshold
        // 50; that becomes -10 at ScaleFactor 0.1, so the view zooms in.
        DeltaDistance = LastTouchDistance - NowTouchDistance;
        if(System.Math.Abs(DeltaDistance) > ScaleThreshold)
        {
          ScaledView = true;
          ScaleViewByFactor(DeltaDistance * ScaleFactor);
          LastTouchDistance = NowTouchDistance;
        }
      }
      // Holding any finger cancels a glide started by the MoveTo methods.
      MovingToPos = false;
    }
    
    // Positive scroll zooms out. A 0.1 tick gives a target of 0.01, but ProcessScaleView still
    // applies one full step of ScaleSpeed (2).
    float tempSc = Input.GetAxis("Mouse ScrollWheel");
    if(tempSc != 0.0f)
    {
      ScaleViewByFactor(tempSc * ScaleFactor);
      ScaledView = true;
    }
    
    // Automatic movement pauses while a drag is in progress.
    if(PressMoved == false)
    {
      if(mFollowEnable == true)
      {
        if(NowMoveSpeed < TargetMoveSpeed)
        {
          NowMoveSpeed += MoveAcceleration * Time.deltaTime;
        }
        if(NowMoveSpeed >= TargetMoveSpeed)
        {
          NowMoveSpeed = TargetMoveSpeed;
        }
        viewTarget = Vector3.MoveTowards(viewTarget,mFollowTarget.position,NowMoveSpeed*Time.deltaTime);
        // A timed follow ends after FollowTime seconds and leaves viewTarget wherever it reached.
        if(UseFollowTime == true)
        {
          FollowTime -= Time.deltaTime;
          if(FollowTime <= 0)
          {
            UseFollowTime = false;
            mFollowEnable = false;
          }
        }
      }
      else if(MovingToPos == true)
      {
        // The remaining distance is checked against the square of this frame's step.
        DeltaMoveDistance = Time.deltaTime*NowMoveSpeed;
        if(MyGeometry.PosDistance2XZ(viewTarget,MovingTarget) > DeltaMoveDistance*DeltaMoveDistance)
        {
          viewTarget = Vector3.MoveTowards(viewTarget, MovingTarget, DeltaMoveDistance);
        }
        else if(UseKeepLookTime == true)
        {
          KeepLookTime -= Time.deltaTime;
          if(KeepLookTime <= 0)
          {
            MovingToPos = false;
            UseKeepLookTime = false;
          }
        }
        else
        {
          viewTarget = MovingTarget;
        }
      }
      else if (mLockView == true && Game.GameGloble.MainActor != null && Game.GameGloble.MainActor.Deaded != true)
      {
        // JudgMode pins the view exactly to the lock target; otherwise it glides there at
        // SavedMoveSpeed.
        if (Game.GameGloble.JudgMode)
        {
          viewTarget = mLockTarget.position;
        }
        else
        {
          viewTarget = Vector3.MoveTowards(viewTarget, mLockTarget.position, SavedMoveSpeed*Time.deltaTime);
        }
      }
    }
    //限制相机移动范围
    viewTarget.x = Mathf.Clamp(viewTarget.x, limitArea.x, limitArea.width);
    viewTarget.z = Mathf.Clamp(viewTarget.z, limitArea.y, limitArea.height);
    // The height is forced here, so any y coming from follow, glide or lock targets is discarded.
    viewTarget.y = ViewPosY;
    //处理抖动
		if(EnableShake == true)
		{
			ProcessShake();
			// Places the camera viewDistance behind the point along viewDir, shifted by
			// PositionOffset and the shake.
			transform.position = viewTarget + PositionOffset + ShakeOffset - viewDir * viewDistance;
		}
    else
    {
      transform.position = viewTarget + PositionOffset - viewDir * viewDistance;
    }
    // The listener tracks the clamped point without offset or shake.
    Listener.transform.position = viewTarget;
  }

  /// <summary>
  /// Counts frames and, once more than 0.5 s of real time has passed, divides them by it; for
  /// example, 31 frames in 0.52 s gives about 59.6.
  /// </summary>
  private void UpdateFPS()
  {
    fpsFrameCount++;
    float timeNow = Time.realtimeSinceStartup;
    if(timeNow - fpsLastUpdateTime > fpsUpdateInterval)
    {
      fps = fpsFrameCount / (timeNow-fpsLastUpdateTime);
      fpsFrameCount = 0;
      fpsLastUpdateTime = timeNow;
    }
  }

  /// <summary>
  /// Moves viewDistance by ScaleSpeed per frame toward the pending target. Example: a target of 10
  /// takes five +2 steps, then both counters reset.
  /// </summary>
  private void ProcessScaleView()
  {
    if(TargetCameraScale != 0.0f)
    {
      float tempSign = Mathf.Sign(TargetCameraScale);
      NowCameraScale += ScaleSpeed*tempSign;
      ScaleView(ScaleSpeed*tempSign);
      if((NowCameraScale-TargetCameraScale)*tempSign >= 0)
      {
        NowCameraScale = 0;
        TargetCameraScale = 0;
      }
      // Reaching either bound discards the rest of the pending zoom.
      if(viewDistance == viewDistanceMin || viewDistance == viewDistanceMax)
      {
        NowCameraScale = 0;
        TargetCameraScale = 0;
      }
      // The fog manager is told the new distance on every step.
      if(FogOfWarManager.ShardManager)
      {
        FogOfWarManager.ShardManager.ViewDistanceChanged(viewDistance);
      }
    }
  }

  public float ShakeSpeed = 10.0f;
  public float ShackRange = 4.0f;
  public float DefaultShakeTime = 0.6f;
  public Vector3 ShakeOffset;
  public Vector3 TargetShakeOffset;
  public float ShakeTime;
  private Vector3 ShakeDirVector = Vector3.zero;
  public float ShakeFrequency = 25.0f;
  /// <summary>
  /// The amplitude fades linearly with the remaining time. Example: with 0.3 s left of 0.6,
  /// ShakeOffset is the direction scaled by sin(0.3*25), then 0.5, then 4.
  /// </summary>
  private void ProcessShake()
  {
    if(ShakeTime > 0)
    {
      ShakeOffset = ShakeDirVector * Mathf.Sin(ShakeTime*ShakeFrequency) * (ShakeTime/DefaultShakeTime) * ShackRange;
			ShakeTime -= Time.deltaTime;
      if(ShakeTime <= 0)
      {
        // The shake switches itself off and zeroes its offset when time runs out.
        EnableShake = false;
        ShakeOffset = Vector3.zero;
        TargetShakeOffset = Vector3.zero;
      }
    }
  }

  private float GetTouchDistance()
  {
    return Vector2.Distance(TouchManager.TouchPos(FingerIDList[0]), TouchManager.TouchPos(FingerIDList[1]));
  }

  /// <summary>
  /// Converts the finger delta to world units relative to screen height, times 45 at the default
  /// 0.15. A 100 px drag on a 1000 px tall screen moves 4.5 units, negated so the ground follows
  /// the finger.
  /// </summary>
  private void MoveView()
  {
    float DeltaX = ((TouchManager.TouchPos(FingerIDList[0]).x - FirstPressPoint.x)/Screen.height)*PressMoveSpeed*300;
    float DeltaZ = ((TouchManager.TouchPos(FingerIDList[0]).y - FirstPressPoint.y)/Screen.height)*PressMoveSpeed*300;
    moveRight = Vector3.Normalize(transform.right);
    // A horizontal axis perpendicular to the camera's right, so vertical drags move along the
    // ground rather than the camera's tilted up.
    moveUp = Vector3.Normalize(Vector3.Cross(moveRight, Vector3.up));
    viewTarget += moveRight * -DeltaX + moveUp * -DeltaZ;
  }

  /// <summary>
  /// Zoom in the same direction accumulates, and a reversal replaces the target. Mathf.Sign(0) is
  /// 1, so from idle either sign simply sets the target.
  /// </summary>
  private void ScaleViewByFactor(float Scale)
  {
    if(Mathf.Sign(TargetCameraScale) == Mathf.Sign(Scale))
    {
      TargetCameraScale += Scale;
    }
    else
    {
      TargetCameraScale = Scale;
    }
  }

  /// <summary>
  /// During GAME_FIGHTING every zoom step also writes PlayerPrefs.
  /// </summary>
  private void ScaleView(float Scale)
  {
    viewDistance += Scale;
    viewDistance = Mathf.Clamp(viewDistance,viewDistanceMin,viewDistanceMax);
    if (Game.GameGloble.gameState == Game.GameState.GAME_FIGHTING)
    {
      SaveViewDistance();
    }
  }

  /// <summary>
  /// Jumps instantly and cancels a glide; an active follow or lock still moves the view on the next
  /// frame.
  /// </summary>
  public void LookAtTarget(Vector3 Target)
  {
    Target.y = ViewPosY;
    viewTarget = Target;
    MovingToPos = false;
  }

	public float SavedMoveSpeed;
  /// <summary>
  /// Glides at SavedMoveSpeed and then stays pinned to the target (see LateUpdate).
  /// </summary>
  public void MoveToTargetAndKeep(Vector3 Target)
  {
    UseKeepLookTime = false;
    NowMoveSpeed = SavedMoveSpeed;
    TargetMoveSpeed = SavedMoveSpeed;
    MovingTarget = Target;
    MovingToPos = true;
  }
  
  public void MoveToTargetInTimeAndKeep(Vector3 Target, float MoveTime)
  {
    UseKeepLookTime = false;
    NowMoveSpeed = Vector3.Distance(viewTarget,Target)/MoveTime;
		if(NowMoveSpeed < SavedMoveSpeed)
			NowMoveSpeed = SavedMoveSpeed;
		NowMoveSpeed = SavedMoveSpeed;
    MovingTarget = Target;
    MovingToPos = true;
  }

  /// <summary>
  /// After arriving, the view holds at the target for MoveTime seconds, then automatic movement is
  /// released.
  /// </summary>
  public void MoveToTargetInTime(Vector3 Target, float MoveTime, bool LimitSpeed)
  {
    KeepLookTime = MoveTime;
    UseKeepLookTime = true;
    NowMoveSpeed = Vector3.Distance(viewTarget,Target)/MoveTime;
		if(LimitSpeed == true)
		{
			if(NowMoveSpeed < SavedMoveSpeed)
				NowMoveSpeed = SavedMoveSpeed;
		}
		NowMoveSpeed = SavedMoveSpeed;
    MovingTarget = Target;
    MovingToPos = true;
  }

  public void CancelMoveTo()
  {
    MovingToPos = false;
  }

  private bool MovingToPos;
  private float KeepLookTime;
  private bool UseKeepLookTime;
  private float DeltaMoveDistance;
  private Vector3 MovingTarget;

  /// <summary>
  /// The lock is only applied in LateUpdate while no follow or glide is active and the main actor
  /// is alive.
  /// </summary>
  public void LockView(Transform Target)
  {
    mLockView = true;
    mLockTarget = Target;
  }

  public void UnLockView()
  {
    mLockView = false;
    mLockTarget = null;
  }
  
  public void FollowTarget(Transform Target)
  {
    mFollowEnable = true;
    mFollowTarget = Target;
    UseFollowTime = false;
    TargetMoveSpeed = SavedMoveSpeed;
    NowMoveSpeed = SavedMoveSpeed;
    MoveAcceleration = 0.0f;
  }

  /// <summary>
  /// Starts from rest and accelerates at half the target speed per second, so it reaches full speed
  /// in 2 s; at 450 that is 225 per second squared.
  /// </summary>
  public void FollowTargetWithAcceleration(Transform Target)
  {
    mFollowEnable = true;
    mFollowTarget = Target;
    UseFollowTime = false;
    TargetMoveSpeed = SavedMoveSpeed;
    NowMoveSpeed = 0.0f;
    MoveAcceleration = TargetMoveSpeed/2;
  }

  /// <summary>
  /// Stops following after NewFollowTime seconds, counted only in frames without a drag.
  /// </summary>
  public void FollowTargetInTime(Transform Target,float NewFollowTime)
  {
    mFollowEnable = true;
    mFollowTarget = Target;
    FollowTime = NewFollowTime;
    UseFollowTime = true;
    TargetMoveSpeed = SavedMoveSpeed;
    NowMoveSpeed = SavedMoveSpeed;
    MoveAcceleration = 0.0f;
  }

  public void SetViewPosY(float NewViewPosY)
  {
    ViewPosY = NewViewPosY;
  }

  public void CancelFollow()
  {
    mFollowEnable = false;
    mFollowTarget = null;
    UseFollowTime = false;
  }
  
  /// <summary>
  /// Returns true when MyGeometry.PosDistance2XZ from viewTarget exceeds ClipDistanceSquare.
  /// </summary>
  public bool BeCliped(Vector3 Position)
  {
    if(MyGeometry.PosDistance2XZ(viewTarget,Position) > ClipDistanceSquare)
    {
      return true;
    }
    return false;
  }

  public void ChaneBackGroundColorToBlue()
  {
    GetComponent<Camera>().backgroundColor = new Color32(49,77,121,5);
  }
  
  public void ChaneBackGroundColorToBlack()
  {
    GetComponent<Camera>().backgroundColor = new Color32(0,0,0,5);
  }
  
  public void ChaneBackGroundColorToWhite()
  {
    GetComponent<Camera>().backgroundColor = new Color32(255,255,255,5);
  }

  public float MoveAcceleration = 0.0f;
  public void ResetMoveSpeed()
  {
    NowMoveSpeed = SavedMoveSpeed;
    TargetMoveSpeed = SavedMoveSpeed;
  }
  
  public void ChangePressMoveSpeed(float Value)
  {
    // Maps Value linearly, so 0 gives 0.3 and 1 gives about 0.633.
    PressMoveSpeed = Value/3.0f + 0.3f;    
  }

  public void ChangeMoveThreshold(float Value)
  {
    // Value 0.9 gives a 5 px threshold, and both 0 and 2 give 50.
    CameraMoveThreshold = Mathf.Abs(1-Value)*50.0f;
  }

  public void ChangeOffset(Vector3 NewOffset)
  {
    PositionOffset = NewOffset;
  }

  public void shake()
  {
    ShakeTime = DefaultShakeTime;
		EnableShake = true;
    ShakeDirVector = Vector3.up;
  }

  /// <summary>
  /// A non-positive time falls back to DefaultShakeTime. DefaultShakeTime then takes the time used,
  /// so the fade always starts at full ShackRange. Flags 1 to 6 pick axis combinations, and
  /// anything else shakes vertically.
  /// </summary>
  public void shake(float shakeTime, int flag = 2)
  {
    ShakeTime = shakeTime;
    if (shakeTime <= 0)
    {
      ShakeTime = DefaultShakeTime;
    }
    DefaultShakeTime = ShakeTime;
    EnableShake = true;
    if (flag == 1)
    {
      ShakeDirVector = Vector3.right;
    }
    else if (flag == 2)
    {
      ShakeDirVector = Vector3.up;
    }
    else if (flag == 3)
    {
      ShakeDirVector = Vector3.forward;
    }
    else if (flag == 4)
    {
      ShakeDirVector = Vector3.right + Vector3.up;
    }
    else if (flag == 5)
    {
      ShakeDirVector = Vector3.right + Vector3.forward;
    }
    else if (flag == 6)
    {
      ShakeDirVector = Vector3.up + Vector3.forward;
    }
    else
    {
      ShakeDirVector = Vector3.up;
    }
  }

  public void SaveViewDistance()
  {
    // Stores the distance of Game.GameGloble.mainCamera, not necessarily this instance.
    PlayerPrefs.SetFloat("ViewDistance", Game.GameGloble.mainCamera.viewDistance);
    PlayerPrefs.Save();
  }
}
