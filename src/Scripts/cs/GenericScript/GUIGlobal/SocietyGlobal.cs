/*
 * Defines the data records used for social features: chat lines with an ownership flag, friend
 * relation entries, and a running conversation with one talker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Game;

namespace GUIGlobal
{
    public class ChatInfo
    {
        public string ChatText;
        public bool isMine = false;
    }

    public class SocietyRelation
    {
        public System.Int32 PlayerID;                                //玩家ID
        public System.Int32 HeadID;                              //玩家头像ID
        public System.String PlayerName;                         //玩家名字
        public System.String PlayerSaySay;                       //玩家说说
        public System.Boolean IsOnLine;           //玩家是否在线
        public System.Byte State;        //玩家关系状态
        public System.Byte Relation;                               //自己与好友亲密度
        public System.Boolean IsTalking;          //正在与他聊天
        public System.Int32 NewChatCount;          //与他有NewChatCount个未看的消息
    }

    public class TheTalkInfo
    {
        public Int32 TalkerID;//!<对象ID
        public List<string> theTalkContents;//!<聊天内容
        public int theNewsNum;//!<未读消息数
        /// <summary>
        /// Starts the conversation with its first message and the given unread count.
        /// </summary>
        public TheTalkInfo(Int32 NewTalkID, String NewContent, int NewNum)
        {
            TalkerID = NewTalkID;
            theTalkContents = new List<string>();
            theTalkContents.Add(NewContent);
            theNewsNum = NewNum;
        }
        /// <summary>
        /// Leaves theTalkContents null, so callers must create the list before adding to it.
        /// </summary>
        public TheTalkInfo()
        {
        }
    }
}
