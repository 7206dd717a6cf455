/*
 * Plays a spreading effect on Target: it grows from FormScale to ToScale while fading to ToAlpha,
 * then hides, resets and starts again when IsLoop is set.
 */
using GUIGlobal;
using UnityEngine;

public class UIDiffuse : MonoBehaviour 
{
    public GameObject Target;//扩散的目标

    public Vector3 FormScale;
    public Vector3 ToScale;

    public float FormAlpha;
    public float ToAlpha;

    public float ScaleTime;
    public float AlphaTime;

    public bool IsLoop;

	// Use this for initialization
	void Start () 
    {
        Target.transform.localScale = FormScale;
        IconEffect();
	}

    void IconEffect()
    {
        TargetTweenScale();
        TargetTweenAlpha();
    }

    void TargetTweenScale()
    {
        // Turned back on here because AlphaFinished hides Target at the end of each cycle.
        Target.SetActive(true);
        TweenScale.Begin(Target, ScaleTime, ToScale);
    }

    void TargetTweenAlpha()
    {
        TweenAlpha.Begin(Target, AlphaTime, ToAlpha);
        TweenAlpha alpha = Target.GetComponent<TweenAlpha>();
        EventDelegate.Add(alpha.onFinished, AlphaFinished);
    }

    void AlphaFinished()
    {
        Target.SetActive(false);
        Target.transform.localScale = FormScale;
        // A tween of length zero sets alpha back to FormAlpha right away.
        TweenAlpha.Begin(Target, 0.0f, FormAlpha);
        if (IsLoop)
        {
            IconEffect();
        }
    }
}
