/*
 * Sends the player's typed chat line through UIRoomGlobal and shows chat lines in an NGUI text
 * list, registering itself in UIGlobal.chatlist while it exists. Start saves the list's starting
 * position and clip region so that each send can scroll the list back.
 */
using UnityEngine;

using GUIGlobal;

public class ChatList : MonoBehaviour
{
    UILabel MyChatInfo;
    GameObject TextList;
    UITextList textList;
    UILabel TextLabel;
    Vector3 TextListPos;
    UIPanel TextListPanel;
    Vector4 TextListCenterPos;

    int n;

    // Use this for initialization
    void Start()
    {
        MyChatInfo = GameObject.Find("MyInput").GetComponent<UIInput>().label;
        MyChatInfo.text = string.Empty;

        TextList = GameObject.Find("TextList");

        TextListPos = TextList.transform.localPosition;

        textList = TextList.GetComponent<UITextList>();

        TextListPanel = TextList.GetComponent<UIPanel>();

        TextListCenterPos = TextListPanel.baseClipRegion;

        UIGlobal.chatlist = this;
    }

    public void UpdateChatText()
    {
        // Appends only the newest entry of UIRoomGlobal.ChatInfo, so it must be called once for
        // each added message and needs at least one entry.
        textList.Add(UIRoomGlobal.ChatInfo[UIRoomGlobal.ChatInfo.Count - 1]);
    }

    void OnClickEnterChatInfo()
    {
        TextList.transform.localPosition = TextListPos;
        TextListPanel.baseClipRegion = TextListCenterPos;

        if (MyChatInfo.text != string.Empty)
        {
            // Brackets are padded with a space only when both kinds appear. For example, "[b]hi"
            // becomes "[ b ]hi".
            if (MyChatInfo.text.Contains("[") &&
                MyChatInfo.text.Contains("]"))
            {
                MyChatInfo.text = MyChatInfo.text.Replace("[", "[ ");
                MyChatInfo.text = MyChatInfo.text.Replace("]", " ]");
            }
            UIRoomGlobal.GUIOnClickChatInput(MyChatInfo.text);
            MyChatInfo.text = string.Empty;
        }
        else
        {
            // Empty input sends nothing and shows a notice instead.
            UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(1001), null);
        }
    }


    void OnDestroy()
    {
        // Clears the global reference so callers stop using a destroyed list.
        UIGlobal.chatlist = null;
    }
}
