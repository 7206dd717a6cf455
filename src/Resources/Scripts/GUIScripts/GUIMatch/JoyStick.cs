/*
 * Runs an on-screen virtual joystick driven by touches read through TouchManager. A press on
 * JoyStickRange triggers OnClickStickRange, which binds the finger, moves the knobs under it
 * unless the stick is fixed, and records the centre. While that finger stays down, Update moves
 * MouseTrans to the touch, measures the squared drag distance and calls GetOutStickPosition, which
 * clamps the inner knob and sends a normalized direction to GUIGlobal.UIGlobal. On release it
 * raises the release event, forwards a press as a tap if the stick never appeared, and hides or
 * recentres the stick. SetStickShowWay switches between fixed and floating layouts.
 */
using System;
using UnityEngine;
public class JoyStick : MonoBehaviour
{
	public GameObject JoyStickpos; 
	public GameObject JoyStickIn; 	 
	public GameObject JoyStickOut;
	public GameObject JoyStickRange;
	public GameObject MouseTrans;
	/// <summary>
	/// Centre of the current drag: the outer ring's local position at press time, from which
	/// offsets and Length are measured.
	/// </summary>
	Vector3 FirstClickPos =new  Vector3(0, 0, 0);
	Vector2 FirstMoveVec2= new Vector2(0, 0);
	/// <summary>
	/// Two touch samples taken on alternating frames; i cycles -1, 0, 1, -1 to pick which slot is
	/// written.
	/// </summary>
	Vector2[] MovePos= new Vector2[2]{new Vector2(),new Vector2()};
	Camera MainCamera;
	
	public float radius;
	int i=-1;
	private bool IsShow;
	
	/// <summary>
	/// Squared distance, so it is compared against radius*radius, and the 10 threshold equals a
	/// real distance of about 3.16 units.
	/// </summary>
	private float Length;
	
	private int FingerID;
	private bool IsPressStick;
	private bool StickFixed;
	private int StickShowWay;
	
	#region PropertyInfo
	public int StickFingerID
	{
		get
		{
		return this.FingerID;	
		}
	}
	public bool mIsShow
	{
		get
		{
		return this.IsShow;	
		}
		set
		{
		this.IsShow=value;	
		}
	}
	public int mStickShowWay
	{
		get
		{
			return this.StickShowWay;
		}
		set
		{
			this.StickShowWay=value;
		}
	}
	#endregion
	
	void Start ()
	{
        // Sends the range button's message as the finger goes down, so the drag starts at first
        // contact rather than on click.
        JoyStickRange.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
        MainCamera = GUIBase.GUIConsole.uicamera.GetComponent<Camera>();
		MouseTrans.SetActive(false);
        JoyStickpos.SetActive(false);
        GUIGlobal.UIGlobal.stick = this;
        GUIGlobal.UIGlobal.SetStickShowWay((int)PlayerConfig.StickWay);
	}
	
	void OnClickStickRange(GameObject Sender)
	{
		// The IsShow guard ignores further presses during a drag, so FingerID stays bound to the
		// first finger.
		if (PlayerConfig.IsJotStick&&!IsShow)
		{
            FingerID = Sender.GetComponent<UIButtonMessage>().FingerID;
            IsShow = true;
			// In fixed mode the knobs keep the positions set by SetStickShowWay; only floating
			// mode moves them under the finger.
			if(StickFixed==false)
			{
				GetMouseWorldPos(JoyStickOut,FingerID);
				GetMouseWorldPos(JoyStickIn,FingerID);
			}
		
			FirstClickPos = JoyStickOut.transform.localPosition;
			IsPressStick = true;

		}
	}
	
	void Update ()
	{	
		// While the player is dead no input is processed and the press flag is dropped, so a later
		// release sends no event.
		if (GUIGlobal.UIGlobal.PlayerIsDie)
		{
			IsPressStick = false;			
			return;
		}

		if(PlayerConfig.IsJotStick)
		{
            if(JoyStickRange.activeSelf==false)
            {
                JoyStickRange.SetActive(true);
            }

            // Release is tested twice in the same frame: this branch raises the release event, and
            // the second block does the cleanup.
            if (TouchManager.Release(FingerID))
            {                
                if (IsPressStick == true)
                    GUIGlobal.UIGlobal.GUIOnGetStickReleaseEvent();
            }
            else
            {	                                
                if (IsShow&&TouchManager.Pressed(FingerID))
                {
                    GetMouseWorldPos(MouseTrans,FingerID);                    
                    GetPointLength();
                    GetOutStickPosition(JoyStickIn);

                    //新手指引
                    if (GUIGlobal.UIGuiderGlobal.Progress== GUIGlobal.GuiderProgress.GUIDER_PRIMARY_FIGHT && GUIGlobal.UIGuiderGlobal.guiderFight.Guider_Fight_Parmary_Step == 5)
                    {
                        GUIGlobal.UIGuiderGlobal.guiderFight.OnClickPublicMessage();
                    }
                }
            }
            if (TouchManager.Release(FingerID))
            {
                // A hidden stick means the drag never passed the threshold in GetOutStickPosition,
                // so the press is forwarded as a tap.
                if (IsPressStick == true && !JoyStickpos.activeSelf)
                {
                    GUIGlobal.UIGlobal.OnPress(FingerID);
                    GUIGlobal.UIGlobal.OnRelease(FingerID);
                }

                if (StickFixed==false)
                {
                    JoyStickpos.SetActive(false);
                }
                else
                {
                    // A fixed stick stays visible, and its inner knob snaps back to the centre of
                    // the outer ring.
                    JoyStickpos.SetActive(true);
                    JoyStickIn.transform.localPosition = JoyStickOut.transform.localPosition;
                }
                IsShow = false;
				IsPressStick=false;
			}	 			
		}
		else
		{
            if (JoyStickRange.activeSelf)
            {
                JoyStickRange.SetActive(false);
            }
                     
		}
        

	}
    /// <summary>
    /// 释放虚拟摇杆
    /// </summary>
    public void ReleaseStick()
    {
        // Ends the drag from outside, but IsPressStick and the knob positions are left as they
        // are.
        IsShow = false;
        GUIGlobal.UIGlobal.GUIOnGetStickReleaseEvent();
    }
	void GetOutStickPosition(GameObject obj)
	{
		FirstMoveVec2.x = MouseTrans.transform.localPosition.x - FirstClickPos.x;
		FirstMoveVec2.y = MouseTrans.transform.localPosition.y - FirstClickPos.y;
		Vector2 _dir = FirstMoveVec2;
		_dir.Normalize();
		// Example: radius 100, centre (0,0), finger at (300,400): Length 250000 > 10000, so dir is
		// (0.6,0.8) and the knob is placed at (60,80).
		if (Length > radius * radius)
		{
			Vector2 _newPostion = new Vector2(FirstClickPos.x + radius * _dir.x, FirstClickPos.y + radius * _dir.y);
			Vector3 _worldPosition = new Vector3(_newPostion.x, _newPostion.y, 0);			
			obj.transform.localPosition  = _worldPosition;

		}
		else
		{
          GetMouseWorldPos(obj,FingerID);
		} 
		i++;
		if (i == 0)
		{
			MovePos[0] = TouchManager.TouchPos(FingerID);
		}
		if (i == 1)
		{
			i = -1;
			MovePos[1] = TouchManager.TouchPos(FingerID);
		}		
		// The direction is sent only when the two stored samples differ by at least 1 pixel on
		// some axis, so a finger held still sends nothing.
		if (Length > 10.0f)
		{
			
			if (Mathf.Abs(MovePos[1].x - MovePos[0].x) < 1.0f && Mathf.Abs(MovePos[1].y - MovePos[0].y) < 1.0f)
			{
				return;
			}
			JoyStickpos.SetActive(true);		
			GUIGlobal.UIGlobal.GUIOnOutJoyStickVector(_dir);
			
		}
	}
	
	void GetPointLength()
	{
		float _x = MouseTrans.transform.localPosition.x - FirstClickPos.x;
		float _y = MouseTrans.transform.localPosition.y - FirstClickPos.y;
		Length = _x * _x + _y * _y;
	}
		
	public void GetMouseWorldPos(GameObject obj,int fightID)
	{
		Vector3 _worldPosition;
		Vector2 _mousePos = TouchManager.TouchPos(fightID);
		// Converts touch pixels to viewport 0..1 and clamps them, so touches off screen pin the
		// knob to the edge.
		_mousePos.x = Mathf.Clamp01(_mousePos.x / Screen.width);
		_mousePos.y = Mathf.Clamp01(_mousePos.y / Screen.height);
		Vector3 _viewPosition = new Vector3(_mousePos.x, _mousePos.y, 1f);
		_worldPosition = MainCamera.ViewportToWorldPoint(_viewPosition);
		obj.transform.position = _worldPosition;
		// For an orthographic UI camera, NGUI's half-pixel offset is applied and local z is
		// zeroed.
		if(MainCamera.isOrthoGraphic)
		{			
			_worldPosition = NGUIMath.ApplyHalfPixelOffset(obj.transform.localPosition,obj.transform.localScale);            
			obj.transform.localPosition = new Vector3(_worldPosition.x,_worldPosition.y,0) ;
		}
	}
	/// <summary>
	/// 设置虚拟摇杆启动状态
	/// </summary>
	/// <param name="active"></param>
	public void SetJoyStickActive(bool active)
	{
		JoyStickpos.SetActive(active);
		JoyStickRange.SetActive(active);
		// Clearing IsShow stops a hidden stick from still following an old finger.
		IsShow=false;
	}
	/// <summary>
	/// 设置虚拟摇杆状态
	/// </summary>
	/// <param name="way"></param>
	public void SetStickShowWay(int way)
	{
        
		if(!PlayerConfig.IsJotStick)
		{
			SetJoyStickActive(false);
			return;
		}
        JoyStickRange.SetActive(true);
		switch(way)
		{
		// Fixed layout: the range collider sits on the stick and is scaled like the outer ring,
		// and the knobs and MouseTrans reset to the parent's origin.
		case 1://1为默认固定
			StickFixed=true;
			JoyStickpos.SetActive(true);
			JoyStickpos.transform.localPosition=new Vector3(130,120,0);
			JoyStickRange.transform.localPosition=this.JoyStickpos.transform.localPosition;
            JoyStickRange.transform.localScale = JoyStickOut.transform.localScale;
			JoyStickOut.transform.localPosition=GUIGlobal.UIGlobal.VectorZero;
			JoyStickIn.transform.localPosition=GUIGlobal.UIGlobal.VectorZero;
			MouseTrans.transform.localPosition=GUIGlobal.UIGlobal.VectorZero;
			StickShowWay=1;
			break;
		// Floating layout: the stick is hidden until a touch, and the range area returns to its
		// own position.
		case 2://2为偏移
			StickFixed=false;
			JoyStickpos.SetActive(false);
			JoyStickpos.transform.localPosition=GUIGlobal.UIGlobal.VectorZero;
			JoyStickRange.transform.localPosition=new Vector3(130,120,0);
			StickShowWay=2;
			break;
		// Only clears the fixed flag and hides the stick; positions and StickShowWay stay
		// unchanged.
		case 3:
			StickFixed=false;
			JoyStickpos.SetActive(false);
			break;
		}
	}
}
