using UnityEngine;

/// <summary>
/// A struct: reading an element out of an array or list yields a copy, so changing its fields does
/// not write back.
/// </summary>
public struct GameobjValue
{
    public GameObject Obj;
    public Vector3 ObjPos;
    /// <summary>
    /// 冷却遮罩物体
    /// </summary>
    public GameObject ObjCool;
    /// <summary>
    /// 冷却slider
    /// </summary>
    public UISlider ObjSlider;
    /// <summary>
    /// 冷却tweenalpha
    /// </summary>
    public UISprite ObjSprite;
    /// <summary>
    /// 数量
    /// </summary>
    public UILabel Count;
    /// <summary>
    /// 是否可购买
    /// </summary>
    public GameObject CanBuyIcon;
    /// <summary>
    /// 倒计时
    /// </summary>
    public UILabel CountDown;
}
