/*
 * Drives the hall chat panel for the world, guild and horn channels. NowChannel is the single
 * piece of state. SetChannel updates the toggles, clears that channel's unread flag, updates the
 * hall red mark, and rebuilds the record through UpdateChatRecord. The panel registers itself in
 * UIChatGlobal.hall_Chat in Start. Outside code uses IfShowRedPoint and UpdateChatRecord to decide
 * on unread marks and refreshes. Sending goes through OnClickSendChat: horn messages use
 * UIGlobal.GUIOnHornInfo, and the other channels use UIChatGlobal.GUIOnSendChatString.
 */
using System.Collections.Generic;
using UnityEngine;
using GUIGlobal;
using UICache;

namespace GUIChat
{
    /// <summary>
    /// 大厅聊天界面: 世界、公会、喇叭三个频道
    /// </summary>
    public class Hall_Chat : MonoBehaviour
    {
        public UIToggle WorldToggle;            //世界频道
        public UIToggle GuildToggle;            //公会频道
        public UIToggle HornToggle;             //喇叭频道
        public UITextList ChatRecord;           //聊天记录
        public UIInput ChatInput;               //输入栏
        public UILabel HornCount;               //剩余喇叭数

        /// <summary>
        /// Kept while the panel is disabled, so OnEnable returns to the same channel.
        /// </summary>
        SocialType NowChannel = SocialType.Hall_World;

        void Start()
        {
            UIChatGlobal.hall_Chat = this;
            UIGlobal.theHallControl.SetAllSceneObjValue(8, gameObject);
            UIGlobal.theHallControl.SetHallSceneMove(gameObject, true);
            if (UIGlobal.IsExOpenChat)
            {
                // The flag is used up here, so later openings start on the world channel.
                UIGlobal.IsExOpenChat = false;
                GotoHorn();
            }
            else
            {
                SetChannel(SocialType.Hall_World);
            }
        }

        void OnEnable()
        {
            // On the first enable, OnEnable runs before Start has registered the panel, so this
            // refresh is skipped and Start picks the channel instead.
            if (UIChatGlobal.hall_Chat == this)
            {
                SetChannel(NowChannel);
            }
        }

        void OnDestroy()
        {
            if (UIChatGlobal.hall_Chat == this)
            {
                UIChatGlobal.hall_Chat = null;
            }
        }

        /// <summary>
        /// 切换频道, 显示该频道的记录, 清除该频道的提示
        /// </summary>
        void SetChannel(SocialType channel)
        {
            NowChannel = channel;
            WorldToggle.value = channel == SocialType.Hall_World;
            GuildToggle.value = channel == SocialType.Hall_Guild;
            HornToggle.value = channel == SocialType.Hall_Horn;
            // The horn channel has no unread flag of its own, so selecting it clears nothing.
            if (channel == SocialType.Hall_World)
            {
                UIChatGlobal.isShowWorldChatTip = false;
            }
            else if (channel == SocialType.Hall_Guild)
            {
                UIChatGlobal.isShowGuildChatTip = false;
            }
            if (UIGlobal.theHallControl != null)
            {
                // The hall chat mark stays on while either the world or the guild flag is still
                // set.
                UIGlobal.theHallControl.SetChatMessageActive(UIChatGlobal.isShowWorldChatTip || UIChatGlobal.isShowGuildChatTip);
            }
            HornCount.text = HallConsumBagCache.HornCount.ToString();
            UpdateChatRecord(channel);
        }

        void OnClickWorld()
        {
            UIGlobal.PlaySE(UIGlobal.SEID_ClickTitle);
            SetChannel(SocialType.Hall_World);
        }

        void OnClickGuild()
        {
            UIGlobal.PlaySE(UIGlobal.SEID_ClickTitle);
            SetChannel(SocialType.Hall_Guild);
        }

        void OnClickHorn()
        {
            UIGlobal.PlaySE(UIGlobal.SEID_ClickTitle);
            SetChannel(SocialType.Hall_Horn);
        }

        /// <summary>
        /// 打开喇叭频道(背包中使用喇叭)
        /// </summary>
        public void GotoHorn()
        {
            SetChannel(SocialType.Hall_Horn);
            ChatInput.isSelected = true;
        }

        /// <summary>
        /// 有新的聊天时, 该频道没有正在显示就要显示红点
        /// </summary>
        public bool IfShowRedPoint(SocialType type)
        {
            // Returns true when the panel is hidden or shows another channel. For example, a guild
            // message arriving while the world channel is open returns true.
            return !(gameObject.activeInHierarchy && NowChannel == type);
        }

        /// <summary>
        /// 刷新频道的聊天记录(正在显示的频道)
        /// </summary>
        public void UpdateChatRecord(SocialType type)
        {
            // Messages for another channel are ignored because SetChannel rebuilds the record on
            // switch.
            if (type != NowChannel)
            {
                return;
            }
            ChatRecord.Clear();
            if (type == SocialType.Hall_Horn)
            {
                for (int i = 0; i < UIGlobal.RollMessageList.Count; i++)
                {
                    // The horn record lists only the roll messages whose channel is SC_World.
                    if (UIGlobal.RollMessageList[i].Channel == SCType.SC_World)
                    {
                        ChatRecord.Add(UIGlobal.RollMessageList[i].Text);
                    }
                }
                return;
            }
            List<TalkInfo> list = (type == SocialType.Hall_Guild) ? UIChatGlobal.ChatGuildList : UIChatGlobal.ChatWorldList;
            for (int i = 0; i < list.Count; i++)
            {
                // Messages from shielded players are left out of the record but stay in the list.
                if (UIChatGlobal.IsShieldThePlayer(list[i].name))
                {
                    continue;
                }
                // The name is shown in colour EBCB92, and [-] ends the colour. "name" and "hi"
                // become "[EBCB92]name:[-]hi".
                ChatRecord.Add(string.Format("[EBCB92]{0}[-]", list[i].name + ":") + list[i].chattext);
            }
        }

        /// <summary>
        /// 发送输入栏的内容到当前频道; 喇叭频道没有喇叭时去商店购买, 买到喇叭后(HallConsumBagCache)再次发送
        /// </summary>
        public void OnClickSendChat()
        {
            HornCount.text = HallConsumBagCache.HornCount.ToString();
            // Empty input sends nothing. The button path shows its notice before calling this
            // method.
            if (ChatInput.value == string.Empty)
            {
                return;
            }
            if (NowChannel == SocialType.Hall_Horn)
            {
                // With no horns left, the text stays in the input and the shop opens so it can be
                // sent after buying.
                if (HallConsumBagCache.HornCount <= 0)
                {
                    UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(UITxtInfo.OutHorn), null);
                    UIGlobal.GUIGotoShop(1, 0);
                    return;
                }
                UIGlobal.GUIOnHornInfo(ChatInput.value);
            }
            else
            {
                // The SocialType value itself is sent as the channel byte.
                UIChatGlobal.GUIOnSendChatString((byte)NowChannel, ChatInput.value);
            }
            // Cleared only after a send has been passed on.
            ChatInput.value = string.Empty;
        }

        void OnClickSendChatButton()
        {
            UIGlobal.PlaySE(UIGlobal.SEID_Click);
            if (ChatInput.value == string.Empty)
            {
                UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(UITxtInfo.ChatInfoEmpty), null);
                return;
            }
            OnClickSendChat();
        }
    }
}
