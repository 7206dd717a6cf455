/*
 * Shows a shared pop-up with a text, an item icon and a count, and runs an optional confirm
 * callback. Start caches the widgets, registers the instance as UIGlobal.commonMessage, and hides
 * it flattened to zero height. ShowCommonMessage grows it to full size over 0.2 s.
 * CloseCommonMessage shrinks it and deactivates it 0.3 s later through CloseThis.
 */
using UnityEngine;
using GUIGlobal;
using BeldeTo;

// 所有其他地方调用的  通用的声音和文字   比较方便实用的通用类(tips)
public class UICommonMessage : MonoBehaviour
{
    private UILabel CommonString;   // 通用文字显示框
    private UISprite CommonIcon;    // 通用图标显示框
    private UILabel CommonIconCount;    // 通用图标显示框
    private NormalEvent CommonEvent;

    //---------------------------------------------------------
    // 1.初始化
    //---------------------------------------------------------
    private void Start()
    {
        CommonString = transform.FindChild("CommonString").GetComponent<UILabel>();
        CommonIcon = transform.FindChild("ThingsIcon").GetComponent<UISprite>();
        CommonIconCount = transform.FindChild("ThingsCount").GetComponent<UILabel>();

        InsCommonMessage();
    }

    //---------------------------------------------------------
    // 2.初始化消息系统
    //---------------------------------------------------------
    private void InsCommonMessage()
    {
        UIGlobal.commonMessage = this;
        gameObject.SetActive(false);
        transform.localScale = new Vector3(1, 0, 1);
    }

    //---------------------------------------------------------
    // 3.显示消息
    //---------------------------------------------------------
    public void ShowCommonMessage(string str,string IconName,string Count, NormalEvent ConfirmEvent)
    {
        // Cancels a pending close, so a message shown during the closing animation is not hidden
        // 0.3 s later.
        CancelInvoke("CloseThis");
        gameObject.SetActive(true);
        CommonString.text = str;
        CommonIcon.spriteName = IconName;
        CommonIconCount.text = Count;
        CommonEvent = ConfirmEvent;

        // 大小动画
        TweenScale.Begin(gameObject, 0.2f, new Vector3(1, 1, 1));
    }

    //---------------------------------------------------------
    // 4.关闭消息
    //---------------------------------------------------------
    public void CloseCommonMessage()
    {
        CommonString.text = string.Empty;
        CommonIcon.spriteName = string.Empty;
        CommonIconCount.text = string.Empty;
        TweenScale.Begin(gameObject, 0.2f, new Vector3(1, 0, 1));
        // The delay is longer than the 0.2 s tween, so the panel finishes shrinking before it is
        // deactivated.
        Invoke("CloseThis", 0.3f);
    }

    private void CloseThis()
    {
        gameObject.SetActive(false);
        // 关闭后置为空,以后按钮就不再有作用
        CommonEvent = null;
    }

    //---------------------------------------------------------
    // 5.面板点击确定
    //---------------------------------------------------------
    public void OnClickConfirm()
    {
        // The callback runs before the close starts; it stays stored until CloseThis clears it.
        if (CommonEvent != null)
        {
            CommonEvent();
        }
        CloseCommonMessage();
    }
}
