/*
 * Pulses the object's scale in bursts. Once interval seconds have passed, it scales up to ToScale
 * and back ScaleTimes times, and then waits again. Each tween's finish callback starts the next
 * step: StartAnim, then BackToScale, then CheckEndState, which either loops back to StartAnim or
 * restarts the timer.
 */
using UnityEngine;

[AddComponentMenu("UIAnimation/ScalePromptAnimation")]
public class ScalePromptBehaviour : MonoBehaviour {
    public int ScaleTimes = 3;
    public float interval = 5f;
    public float Duration = 0.2f;
    public Vector3 ToScale = new Vector3(1.2f, 1.2f, 1.2f);
    bool mIsChanging = false;
    float mTimedel = 0f;
    float mchangeTimes = 0;
	// Use this for initialization
	void Start () {
        mTimedel = Time.time;
	}
	
	// Update is called once per frame
	void Update () {

	    // mIsChanging blocks new bursts while one is running.
	    if(!mIsChanging&&(Time.time-mTimedel>=interval))
        {
            mIsChanging = true;
            StartAnim();
        }
	}
    void StartAnim()
    {
        mchangeTimes += 1f;
        TweenScale tempSc = TweenScale.Begin(gameObject, Duration, ToScale);
        // Begin reuses the object's TweenScale component, so the callback from the previous step
        // is cleared before the next one is set.
        tempSc.RemoveAllOnFinished();
        tempSc.SetOnFinished(BackToScale);
    }
    void BackToScale()
    {
        // Between pulses the object only shrinks to 0.8 of ToScale (0.96 by default) in 60% of the
        // time. After the last pulse it returns to scale 1 over the full Duration.
        TweenScale tempSc = TweenScale.Begin(gameObject, mchangeTimes==ScaleTimes?Duration:(Duration * 0.6f), mchangeTimes == ScaleTimes?Vector3.one:ToScale*0.8f);
        tempSc.RemoveAllOnFinished();
        tempSc.SetOnFinished(CheckEndState);
    }
    void CheckEndState()
    {
        if(mchangeTimes<ScaleTimes)
        {
            StartAnim();
            
        }
        else
        {
            mchangeTimes = 0f;
            mIsChanging = false;
            mTimedel = Time.time;
        }
    }
    void OnEnable()
    {
        mIsChanging = false;
        mTimedel = Time.time;
        mchangeTimes = 0f;
        this.gameObject.transform.localScale = new Vector3(1, 1, 1);
    }
    void OnDisable()
    {
        // Restores scale 1 so a burst interrupted by disabling does not leave the object enlarged.
        this.gameObject.transform.localScale = new Vector3(1, 1, 1);
    }
}
