/*
 * Holds chat state and hooks for the hall, plus a shared color and scale palette for the UI.
 * UIChatGlobal keeps the world, guild and team message lists, the name lists used to ban and
 * shield players, and the tip and open flags. It forwards load and send requests through events
 * and refreshes hall_Chat when it is set. UIColorGlobal holds only static values that views read
 * directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Game;
using GUIChat;

/// <summary>
/// One chat line made of the sender name and the message text.
/// </summary>
public class TalkInfo
{
    public string name;
    public string chattext;
    public TalkInfo()
    { }
}

namespace GUIGlobal
{
    public static class UIChatGlobal
    {
        public static Hall_Chat hall_Chat = null;

        public static event OnNormalEvent OnLoadChatScene;

        public static List<string> BanTalkPlayerNameList = new List<string>();

        public static List<string> ShieldPlayerNameList = new List<string>();

        public static List<TalkInfo> ChatWorldList = new List<TalkInfo>();
        public static List<TalkInfo> ChatGuildList = new List<TalkInfo>();
        public static bool isShowWorldChatTip = false;
        public static bool isShowGuildChatTip = false;
        public static bool WorldChatIsOpen = true;
        public static bool GuildChatIsOpen = true;

        public static void GUIOnLoadChatScene()
        {
            if (OnLoadChatScene != null)
            {
                OnLoadChatScene();
            }
        }

        public static event OnByteAndStringEvent OnSendChat;

        /// <summary>
        /// Raises OnSendChat with the channel byte and text unchanged; nothing happens if no
        /// handler is subscribed.
        /// </summary>
        public static void GUIOnSendChatString(byte Channel, String str)
        {
            if (OnSendChat != null)
            {
                OnSendChat(Channel, str);
            }
        }

        public static void UPdateChatInfo(SocialType type)
        {
            if(hall_Chat != null)
            {
                UIChatGlobal.hall_Chat.UpdateChatRecord(type);
            }
        }

        /// <summary>
        /// Shows the red dot by default when no chat view exists, and otherwise defers to the view.
        /// </summary>
        public static bool IfShowRedPoint(SocialType type)
        {
            if (hall_Chat != null)
            {
                return hall_Chat.IfShowRedPoint(type);
            }
            return true;
        }

        /// <summary>
        /// Exact, case-sensitive name comparison; the loop checks every entry, and the result is
        /// true if any entry matches.
        /// </summary>
        public static bool IsShieldThePlayer(string PlayerName)
        {
            bool IsIngotTable = false;
            for (int i = 0; i < ShieldPlayerNameList.Count; i++ )
            {
                if (PlayerName == ShieldPlayerNameList[i])
                {
                    IsIngotTable = true;
                }
            }
            return IsIngotTable;
        }


        public static List<TalkInfo> ChatTeamList = new List<TalkInfo>();

        public static bool isShowChatTip = false;
    }

    public class UIColorGlobal
    {
        /// <summary>
        /// Font sizes for checked and unchecked hall labels.
        /// </summary>
        public static int HallCheckedSize = 50;
        public static int HallUncheckedSize = 24;

        public static Color32[] TopColor = new Color32[]{
            new Color32(0xff,0xf4,0x5c,0xff),
            new Color32(0xe9,0xef,0xf4,0xff),
            new Color32(0xff,0x9d,0x70,0xff)
        };

        /// <summary>
        /// Six entries, while LeagueLvColor below has five, so an index that is valid here can be
        /// out of range there.
        /// </summary>
        public static Color32[] LeagueLvStrColor = new Color32[]{
            new Color32(0x9e,0x70,0x4e,0xff),//一级
            new Color32(0x95,0xb2,0xd2,0xff),//二级
            new Color32(0xdc,0x9a,0x19,0xff),//三级
            new Color32(0x65,0xa7,0xa3,0xff),//四级
            new Color32(0x58,0x66,0xa9,0xff),//五级
            new Color32(0xff,0xcf,0x55,0xff) };//六级

        public static Color32[] LeagueLvColor = new Color32[]{
            new Color32(0x53,0x2d,0x22,0xff),//一级
            new Color32(0x21,0x39,0x45,0xff),//二级
            new Color32(0x4c,0x3d,0x7,0xff),//三级
            new Color32(0x1c,0x4a,0x6c,0xff),//四级
            new Color32(0x36,0x26,0x55,0xff)};//五级
        //取背包内物品颜色
        public static Color32 CanGetColor = new Color32(0xff, 0xff, 0xff, 0xff);
        public static Color32 CantGetColor = new Color32(0x96,0x96,0x96,0xff);

        public static Color32 GrayColor = new Color32(0x82,0x82,0x82,0xff);//!<灰色
        public static Color32 WhiteColor = new Color32(0xef,0xe7,0xe7,0xff);//!<白色
        public static Color32 TitleColor = new Color32(0xa5, 0x9c, 0x9c, 0xff);//!<任务TIP中显示任务名称
        public static Color32 TeamColor = new Color32(0x42, 0x9a, 0xbd, 0xff);//组队
        public static Color32 EnemyColor = new Color32(0xef, 0x65, 0x10, 0xff);//!<敌对
        public static Color32 GoldColor = new Color32(0xce,0x9a,00,0xff);//!<黄金色
        public static Color32 WarnColor = new Color32(0xd0,0x01,0x02,0xff);//!<对右提示字

        public static Color32 PhyColor = new Color32(0xff, 0x79, 0x63, 0xff);//!<物理色
        public static Color32 MagColor = new Color32(0x7b, 0xdf, 0xff, 0xff);//!<魔法色
        public static Color32 RankSelfColor = new Color32(0x01, 0xbc, 0xf7, 0xff);//!<竞技场自身比分的颜色
        public static Color32 PhyTypeColor = new Color32(0xe9, 0x81, 0x3a, 0xff);//!物理类型的,觉醒界面.
        public static Color32 MagTypeColor = new Color32(0x2e, 0x7d, 0xd6, 0xff);//!魔法类型的,觉醒界面.
        public static Color32 DefTypeColor = new Color32(0x75, 0xbe, 0x34, 0xff);//!防御类型的,觉醒界面.
        public static Color32 PhyEColor = new Color32(255, 232, 63, 255);//!<物理字颜色
        public static Color32 MagEColor = new Color32(0, 255, 255, 255);//!<魔法字颜色
        public static Color32 DefEColor = new Color32(0x59, 0xff, 0x46, 0xff);//!<防御字颜色

        public static Color32 MagicStonePurple = new Color32(216,96,255,200);
        public static Color32 MagicStoneBlue = new Color32(0,134,233,220);
        public static Color32 MagicStoneWrite = new Color32(152,152,152,255);
        public static Color32 BigMagicStone = new Color32(255,197,17,220);
        public static Color32 LittleMagicStone = new Color32(0xa9, 0xa9, 0xa9, 0xff);

        /// <summary>
        /// Scales for unselected (70%) and selected (full size) items.
        /// </summary>
        public static Vector3 UnSeleScale = new Vector3(0.7f, 0.7f, 0.7f);
        public static Vector3 SeleScale = new Vector3(1.0f, 1.0f, 1.0f);

        public static Color32 BigMagicEff = new Color32(0xff, 0xff, 0xff, 0xff);
        public static Color32 LittleMagicEff = new Color32(0xff, 0xff, 0xff, 0xff);
        public static Color32 MSWrite = new Color32(0xff, 0xff, 0xff, 0xff);
        public static Color32 MSBlue = new Color32(0x26, 0x51, 0xf9, 0xff);
        public static Color32 MSPurple = new Color32(0xe1, 0x06, 0xe1, 0xff);
        public static Color32 LittleMcS = new Color32(0x02, 0xe8, 0x02, 0xff);
        public static Color32 BigMS = new Color32(0xe2, 0x7e, 0x05, 0xff);
    }
}
