/*
 * An NGUI-style ID is mapped onto Unity's Input: IDs from 0 up are looked up by fingerId among the
 * current touches, and negative IDs stand for mouse buttons. Release is simply the negation of
 * Pressed.
 */
using UnityEngine;

/// <summary>
/// 按手指ID查询触摸状态 (ID与NGUI的UICamera.currentTouchID一致: 触摸为fingerId, 鼠标左/右/中键为 -1/-2/-3)
/// </summary>
public static class TouchManager
{
    /// <summary>手指(或鼠标)在屏幕上的位置</summary>
    public static Vector2 TouchPos(int FingerID)
    {
        if (FingerID >= 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch ThisTouch = Input.GetTouch(i);
                if (ThisTouch.fingerId == FingerID)
                {
                    return ThisTouch.position;
                }
            }
        }
        // A negative ID, or a finger that is no longer touching, falls back to the mouse position.
        return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
    }

    /// <summary>手指(或鼠标键)是否按住</summary>
    public static bool Pressed(int FingerID)
    {
        if (FingerID < 0)
        {
            // The mapping -1 - FingerID turns -1 into button 0, -2 into button 1 and -3 into
            // button 2.
            return Input.GetMouseButton(-1 - FingerID);
        }
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch ThisTouch = Input.GetTouch(i);
            if (ThisTouch.fingerId == FingerID)
            {
                return ThisTouch.phase != TouchPhase.Ended && ThisTouch.phase != TouchPhase.Canceled;
            }
        }
        // A finger that is not found counts as released.
        return false;
    }

    /// <summary>手指(或鼠标键)是否已松开</summary>
    public static bool Release(int FingerID)
    {
        return !Pressed(FingerID);
    }
}
