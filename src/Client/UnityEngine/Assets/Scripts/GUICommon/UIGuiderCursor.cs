/*
 * Animates a guide hand cursor by toggling three child sprites on Invoke timers. Update starts a
 * new cycle whenever ReleaseOver is true, and the cycle clears that flag until it is done. Click
 * cycles show the release sprite and then the press sprite. Press sets ReleaseOver again to loop,
 * or hides the cursor when Repeat is off. Move cycles also tween to MoveTarget and wait for
 * MoveFinshHide, which resets the cursor to MoveBegin and clears both flags for the next cycle.
 */
using UnityEngine;

public class UIGuiderCursor : MonoBehaviour {

	public enum CursorType
	{
		Click,
		Move
	}

	private UISprite PressSprite;
	private UISprite ReleaseSprite;
	private UISprite PointSprite;
	public CursorType Type;

	/// <summary>
	/// With these defaults a click cycle shows the release sprite at 0.8 s and the press sprite at
	/// 1.6 s, and the next cycle is scheduled on the following frame.
	/// </summary>
	public float PressTime = 1.6f;
	public float ReleaseTime = 0.8f;

	public Vector3 MoveBegin = new Vector3(0f, 0f, 0f);
	public Vector3 MoveTarget = new Vector3(0f, 0f, 0f);
	public bool Repeat = true;

	/// <summary>
	/// Guards Update against queueing a new set of Invokes every frame while a cycle is pending.
	/// </summary>
	private bool ReleaseOver = true;
	private bool MoveOver = true;

	private TweenPosition Tp;

	void Start()
	{
		PressSprite = base.transform.FindChild("Press").FindChild("GuidePoint").GetComponent<UISprite>();
		PointSprite = base.transform.FindChild("Press").FindChild("Hand").GetComponent<UISprite>();
		ReleaseSprite = base.transform.FindChild("Release").GetComponent<UISprite>();
		PressSprite.alpha = 0.9f;
		ReleaseSprite.enabled = false;
	}

	void Update()
	{
		// Both branches behave the same; the non-repeat case ends in Press through Hide.
		if (Type == CursorType.Click)
		{
			if (Repeat)
			{
				if(ReleaseOver)
				{
					InvokeConsorClickEffect();
				}
			}
			else 
			{
				if (ReleaseOver)
				{
					InvokeConsorClickEffect();
				}
			}
		}

		if(Type == CursorType.Move)
		{
			if (ReleaseOver && MoveOver)
			{
				InvokeConsorMoveEffect();
			}
		}
	}

	public void InvokeConsorClickEffect()
	{
		ReleaseOver = false;
		Invoke("Release", ReleaseTime);
		Invoke("Press", PressTime);
	}

	private void InvokeConsorMoveEffect()
	{
		ReleaseOver = false;
		MoveOver = false;
		// Press at 1.5 s sets ReleaseOver, but MoveOver stays false until MoveFinshHide, so Update
		// waits through the tween and the pause.
		Invoke("Release", 0.5f);
		Invoke("Press", 1.5f);
		Invoke("Move", 2.0f);
	}

	

	private void Press()
	{
		PressSprite.enabled = true;
		PointSprite.enabled = true;
		ReleaseSprite.enabled = false;
		ReleaseOver = true;
		if (Type == CursorType.Click && !Repeat)
		{
			// Hide clears ReleaseOver, so Update starts no further click cycle.
			Hide();
		}
	}

	private void Release()
	{
		PressSprite.enabled = false;
		PointSprite.enabled = false;
		ReleaseSprite.enabled = true;
	}
	
	private void Move()
	{
		TweenPosition.Begin(base.gameObject, 0.2f, MoveTarget);
		// The component is fetched after Begin so the finish handler can be attached to its
		// onFinished list.
		Tp = base.GetComponent<TweenPosition>();
		if(Tp!=null)
		{
			EventDelegate.Add(Tp.onFinished, MoveFinsh);
		}
	}

	private void MoveFinsh()
	{
		if (Repeat)
		{
			// Pauses 0.5 s at the target before jumping back to MoveBegin.
			Invoke("MoveFinshHide", 0.5f);
		}
		else
		{
			Hide();
		}
		
	}

	private void MoveFinshHide()
	{
		MoveOver = true;
		ReleaseOver = true;
		base.transform.localPosition = MoveBegin;
		// Removing the handler keeps each Move call from stacking another MoveFinsh subscription.
		EventDelegate.Remove(Tp.onFinished, MoveFinsh);
	}
	

	public void Hide()
	{
		PressSprite.enabled = false;
		PointSprite.enabled = false;
		ReleaseSprite.enabled = false;
		ReleaseOver = false;
	}
}
