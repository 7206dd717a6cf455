/*
 * Shows a shared one-line pop-up with an optional confirm callback. Start registers it as
 * UIGlobal.lvMessage and hides it at zero height. Showing it tweens it to full size in 0.2 s;
 * closing clears the text, shrinks it, and deactivates it 0.3 s later, when the callback is
 * dropped.
 */
using UnityEngine;
using GUIGlobal;
using BeldeTo;
// 所有其他地方调用的  通用的声音和文字   比较方便实用的通用类(tips)
public class UILvMessage : MonoBehaviour
{
    private UILabel LvString;   // 通用文字显示框
    private NormalEvent LvEvent;

    //---------------------------------------------------------
    // 1.初始化
    //---------------------------------------------------------
    private void Start()
    {
        LvString = transform.FindChild("LvString").GetComponent<UILabel>();

        InsLvMessage();
    }

    //---------------------------------------------------------
    // 2.初始化消息系统
    //---------------------------------------------------------
    private void InsLvMessage()
    {
        UIGlobal.lvMessage = this;
        gameObject.SetActive(false);
        transform.localScale = new Vector3(1, 0, 1);
    }

    //---------------------------------------------------------
    // 3.显示消息
    //---------------------------------------------------------
    public void ShowLvMessage(string lvString, NormalEvent ConfirmEvent)
    {
        // Cancels a pending CloseThis, so a message shown while the previous one is closing stays
        // visible.
        CancelInvoke("CloseThis");
        gameObject.SetActive(true);
        LvString.text = lvString;
        LvEvent = ConfirmEvent;
        // 大小动画
        TweenScale.Begin(gameObject, 0.2f, new Vector3(1, 1, 1));
    }

    //---------------------------------------------------------
    // 4.关闭消息
    //---------------------------------------------------------
    public void CloseLvMessage()
    {
        LvString.text = string.Empty;
        TweenScale.Begin(gameObject, 0.2f, new Vector3(1, 0, 1));
        Invoke("CloseThis", 0.3f);
    }

    private void CloseThis()
    {
        gameObject.SetActive(false);
        LvEvent = null;
    }

    //---------------------------------------------------------
    // 5.面板点击确定
    //---------------------------------------------------------
    public void OnClickConfirm()
    {
        // Confirm runs the callback first and then closes the panel.
        if (LvEvent != null)
        {
            LvEvent();
        }
        CloseLvMessage();
    }
}
