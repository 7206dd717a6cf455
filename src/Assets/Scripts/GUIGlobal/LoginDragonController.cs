/*
 * Runs a dragon model through a timed animation loop. Start registers the instance in the shared
 * Dragons list, which OnDestroy removes it from, and schedules Up after 0.5 s. Up plays "up" at
 * half speed, and Update then counts ActionTime down frame by frame. When the count ends, the
 * dragon moves to "stand" for six seconds, then to "idle" for one idle clip length. After that it
 * returns to a quarter-speed "stand", alternating stand and idle from then on. Until Up runs, the
 * state is None and Update does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginDragonController : MonoBehaviour
{
    /// <summary>
    /// Seconds spent in each stand phase before idling.
    /// </summary>
    private const float IdleTime = 6;

    private enum ActionType
    {
        None,
        Up,
        Stand,
        Idle,
    }

    private float ActionTime;
    private ActionType action = ActionType.None;
    /// <summary>
    /// Static and shared by every instance, so it holds all live dragons at once.
    /// </summary>
    public static List<LoginDragonController> Dragons = new List<LoginDragonController>();

	void Start()
    {
        Dragons.Add(this);

        if (animation)
        {
            animation.Stop();
        }
        Invoke("Up", 0.5f);
	}
	
	void Update()
    {
        switch(action)
        {
            case ActionType.Up:
                if (ActionTime > 0)
                {
                    ActionTime -= Time.deltaTime;
                    break;
                }
                else
                {
                    // The state changes even when the clip is missing; ActionTime then stays at or
                    // below zero, so the next frame goes straight on to Idle.
                    action = ActionType.Stand;
                    if (animation && animation["stand"])
                    {
                        animation.CrossFade("stand");
                        ActionTime = IdleTime;
                    }
                    else
                    {
                        Debug.LogError("Can't find Dragon's animation : stand");
                    }
                    break;
                }
            case ActionType.Stand:
                if (ActionTime > 0)
                {
                    ActionTime -= Time.deltaTime;
                }
                else
                {
                    action = ActionType.Idle;
                    if (animation && animation["idle"])
                    {
                        animation.CrossFade("idle");
                        // Idle lasts exactly one play of the idle clip at its current speed.
                        ActionTime = animation["idle"].length;
                    }
                    else
                    {
                        Debug.LogError("Can't find Dragon's animation : idle");
                    }
                }
                break;
            case ActionType.Idle:
                if (ActionTime > 0)
                {
                    ActionTime -= Time.deltaTime;
                }
                else
                {
                    animation.Stop();
                    action = ActionType.Stand;
                    if (animation && animation["stand"])
                    {
                        // Only stands that follow an idle set the speed to 0.25; the first stand
                        // after Up uses whatever speed the clip already has.
                        animation["stand"].speed = 0.25f;
                        animation.CrossFade("stand");
                        ActionTime = IdleTime;
                    }
                    else
                    {
                        Debug.LogError("Can't find Dragon's animation : stand");
                    }
                }
                break;
        }
	}

    public void Up()
    {
        if (animation)
        {
            animation.Stop();
            if (animation["up"])
            {
                animation["up"].speed = 0.5f;
                animation.CrossFade("up");
                // At speed 0.5 the clip takes twice its length to play, so the wait covers one
                // full play.
                ActionTime = animation["up"].length * 2;
                action = ActionType.Up;
            }
            else
            {
                Debug.LogError("Can't find Dragon's animation : UP");
            }
        }
    }

    void OnDestroy()
    {
        Dragons.Remove(this);
    }
}
