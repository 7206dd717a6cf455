/*
 * Plays a looping tutorial hand animation in one of two modes chosen by type. On Start it fades
 * BlackFm to 0.8 alpha and, after 0.5 seconds, runs one cycle. Update then replays the cycle every
 * 3 seconds. A Click cycle presses the hand twice while two rings pulse, each stage queuing the
 * next through a tweener's onFinished callback. A Move cycle fades the hand in at MoveFormPos,
 * slides it to MoveToPos while MoveEffect widens, then fades MoveEffect out.
 */
using UnityEngine;

public class UIGuiderHand : MonoBehaviour
{
    public enum HandType
    {
        Click = 0,
        Move = 1,
    }

    public GameObject HandClick;
    public GameObject Ring1;
    public GameObject Ring2;
    public GameObject BlackFm;
    public Vector3 MoveFormPos;
    public Vector3 MoveToPos;
    public UIWidget MoveEffect;
    public Vector3 MoveEffectTargetSize;

    public HandType type;

    /// <summary>
    /// Seconds until the next replay. Update counts it down and resets it to 3 after each replay,
    /// so cycles restart on a 3-second period whether or not the previous cycle's tweens have
    /// finished.
    /// </summary>
    private float StopTime = 3.0f;

    private Vector3 HandClickFormScale = new Vector3(1.0f, 1.0f, 1.0f);
    private Vector3 HandClickToScale = new Vector3(0.9f, 0.9f, 0.9f);
    private Vector3 Ring1FormScale = new Vector3(1.0f, 1.0f, 1.0f);
    private Vector3 Ring1ToScale = new Vector3(1.3f, 1.3f, 1.3f);
    private Vector3 Ring2FormScale = new Vector3(0.5f, 0.5f, 0.5f);
    private Vector3 Ring2ToScale = new Vector3(0.8f, 0.8f, 0.8f);
    /// <summary>
    /// Pulses already completed in the current cycle. GuiderHandClickEffect resets both counters,
    /// and Ring1Effect and Ring2Effect compare them to decide whether to pulse again.
    /// </summary>
    private int Ring1Count;
    private int Ring2Count;

    void Start()
    {
        InsHand();
    }

    private void InsHand()
    {
        if (BlackFm != null)
            TweenAlpha.Begin(BlackFm, 0.5f, 0.8f);

        // Without HandClick no animation is scheduled. Update makes the same check, so the
        // component then only does the BlackFm fade.
        if (HandClick == null)
            return;

        if (type == HandType.Click)
        {
            // The rings start hidden and are shown only when their own pulse begins.
            Ring1.SetActive(false);
            Ring2.SetActive(false);
            Invoke("GuiderHandClickEffect", 0.5f);
            if (BlackFm != null)
                TweenAlpha.Begin(BlackFm, 0.5f, 0.8f);
        }
        else if (type == HandType.Move)
        {
            Invoke("HandMove", 0.5f);
        }
    }

    void Update()
    {
        if (HandClick == null)
            return;

        // Time.deltaTime is subtracted every frame, so at 60 fps a replay fires after about 180
        // frames.
        StopTime -= Time.deltaTime;

        if (StopTime < 0.0f)
        {
            if (type == HandType.Click)
            {
                GuiderHandClickEffect();
            }
            else if (type == HandType.Move)
            {
                HandMove();
            }
            StopTime = 3.0f;
        }
    }

    private void GuiderHandClickEffect()
    {
        // Counters and scales are reset first, so a replay that starts while earlier tweens are
        // still running begins from the rest pose.
        Ring1Count = 0;
        Ring2Count = 0;

        HandClick.transform.localScale = HandClickFormScale;
        Ring1.transform.localScale = Ring1FormScale;
        Ring2.transform.localScale = Ring2FormScale;

        HandClickEffect1();
        Ring1Effect();
        // Ring2 starts 0.3 seconds after Ring1, so the two rings overlap in time.
        Invoke("Ring2Effect", 0.3f);
    }

    private void HandClickEffect1()
    {
        TweenScale.Begin(HandClick, 0.2f, HandClickToScale);
        TweenScale ts = HandClick.GetComponent<TweenScale>();
        // The true flag makes the callback one-shot. It is removed after firing, so the same
        // TweenScale component can carry the next stage's callback without earlier stages firing
        // again.
        EventDelegate.Add(ts.onFinished, HandClickeEffect2, true);
    }

    private void HandClickeEffect2()
    {
        TweenScale.Begin(HandClick, 0.2f, HandClickFormScale);
        TweenScale ts = HandClick.GetComponent<TweenScale>();
        EventDelegate.Add(ts.onFinished, HandClickeEffect3, true);
    }

    private void HandClickeEffect3()
    {
        TweenScale.Begin(HandClick, 0.2f, HandClickToScale);
        TweenScale ts = HandClick.GetComponent<TweenScale>();
        EventDelegate.Add(ts.onFinished, HandClickeEffect4, true);
    }

    private void HandClickeEffect4()
    {
        // Last stage: the hand returns to full scale and no further callback is added. Four
        // 0.2-second stages give a 0.8-second double press.
        TweenScale.Begin(HandClick, 0.2f, HandClickFormScale);
        TweenScale ts = HandClick.GetComponent<TweenScale>();
    }

    private void Ring1Effect()
    {
        Ring1.transform.localScale = Ring1FormScale;
        Ring1.SetActive(true);

        TweenScale.Begin(Ring1, 0.3f, Ring1ToScale);
        TweenScale ts = Ring1.GetComponent<TweenScale>();
        // Counts 0 and 1 repeat the pulse, so Ring1 grows three times (0.9 seconds). Ring1Effect3
        // then shrinks it to 0.5 over 0.4 seconds and hides it.
        if (Ring1Count < 2)
        {
            EventDelegate.Add(ts.onFinished, Ring1Effect2, true);
        }
        else
        {
            EventDelegate.Add(ts.onFinished, Ring1Effect3, true);
        }
    }

    private void Ring1Effect2()
    {
        Ring1Count++;
        Ring1Effect();
    }

    private void Ring1Effect3()
    {
        TweenScale.Begin(Ring1, 0.4f, new Vector3(0.5f, 0.5f, 0.5f));
        TweenScale ts = Ring1.GetComponent<TweenScale>();
        EventDelegate.Add(ts.onFinished, Ring1EffectFinished, true);
    }

    private void Ring1EffectFinished()
    {
        Ring1.SetActive(false);
    }

    private void Ring2Effect()
    {
        Ring2.transform.localScale = Ring2FormScale;
        Ring2.SetActive(true);

        TweenScale.Begin(Ring2, 0.3f, Ring2ToScale);
        TweenScale ts = Ring2.GetComponent<TweenScale>();
        // Ring2 repeats only while its count is 0, giving two 0.3-second pulses before it is
        // hidden.
        if (Ring2Count < 1)
        {
            EventDelegate.Add(ts.onFinished, Ring2Effect2, true);
        }
        else
        {
            EventDelegate.Add(ts.onFinished, Ring2EffectFinished, true);
        }
    }

    private void Ring2Effect2()
    {
        Ring2Count++;
        Ring2Effect();
    }

    private void Ring2EffectFinished()
    {
        Ring2.SetActive(false);
    }

    private void HandMove()
    {
        // Alpha is zeroed before the fade so each cycle starts from invisible at the start
        // position.
        HandClick.GetComponent<UISprite>().alpha = 0.0f;
        HandClick.transform.localPosition = MoveFormPos;
        TweenAlpha.Begin(HandClick, 0.8f, 1.0f);
        TweenAlpha ta = HandClick.GetComponent<TweenAlpha>();
        // Registered without the one-shot flag, so HandMove2 stays on this tweener's list after it
        // fires.
        EventDelegate.Add(ta.onFinished, HandMove2);
        MoveEffect.width = 0;
        // A zero-duration alpha tween makes MoveEffect fully visible at once, after its width has
        // been collapsed to 0 just above.
        TweenAlpha.Begin(MoveEffect.gameObject, 0, 1.0f);
    }

    private void HandMove2()
    {
        TweenPosition.Begin(HandClick, 0.5f, MoveToPos);
        if (MoveEffect != null)
        {
            // Only the x component of MoveEffectTargetSize is used, truncated to an int width. The
            // widening runs over the same 0.5 seconds as the hand's slide.
            TweenWidth.Begin(MoveEffect, 0.5f, (int)MoveEffectTargetSize.x);
            UITweener tw = MoveEffect.GetComponent<TweenWidth>();
            EventDelegate.Add(tw.onFinished, MoveFinished);
        }
    }

    private void MoveFinished()
    {
        TweenAlpha.Begin(MoveEffect.gameObject, 0.2f, 0.0f);
    }
}
