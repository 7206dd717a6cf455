/*
 * Handles chat text that begins with '/' as debug commands. It returns true when the text is
 * consumed and false when it should be treated as normal input. "/debug" toggles debug mode, and
 * every other command is ignored unless that mode is on. Commands change the resolution, toggle
 * overlays on the main camera and effect manager, clear managers, destroy UI objects, or read and
 * set GameUI.UIEvent.SearchRange.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameDebugger
{
    private static bool mDebugMode = false;
    public static bool DebugMode { get { return mDebugMode; } }
    /// <summary>
    /// A master switch checked before anything else; when false, no text is consumed.
    /// </summary>
    public static bool EnableDebug = true;
    private static Dictionary<string, int> fs;

    public static bool GetInput(string Text)
    {
        if (!EnableDebug)
        {
            return false;
        }
        // The empty check must come first so that Text[0] cannot index an empty string.
        if (string.IsNullOrEmpty(Text) || Text[0] != '/')
        {
            return false;
        }
        //开启GM模式
        if(Text == "/debug")
        {
            mDebugMode = !mDebugMode;
            if(mDebugMode)
            {
                GameUI.UIEvent.ShowDebugMessage("DebugMode On");
            }
            else
            {
                GameUI.UIEvent.ShowDebugMessage("DebugMode Off");
            }
            return true;
        }
        //以下指令需要在开启GM模式后使用
        if (!mDebugMode)
        {
            return false;
        }
        //切换分辨率
        switch (Text)
        {
            // "/resN" switches to entry N of Screen.GetResolution in fullscreen; an index beyond
            // the list only logs through NGUIDebug.
            case "/res0":
                if (Screen.GetResolution.Length > 0)
                {
                    Screen.SetResolution(Screen.GetResolution[0].width, Screen.GetResolution[0].height, true);
                }
                else
                {
                    NGUIDebug.Log("Don't have This Resolution 0");
                }
                break;
            case "/res1":
                if (Screen.GetResolution.Length > 1)
                {
                    Screen.SetResolution(Screen.GetResolution[1].width, Screen.GetResolution[1].height, true);
                }
                else
                {
                    NGUIDebug.Log("Don't have This Resolution 1");
                }
                break;
            case "/res2":
                if (Screen.GetResolution.Length > 2)
                {
                    Screen.SetResolution(Screen.GetResolution[2].width, Screen.GetResolution[2].height, true);
                }
                else
                {
                    NGUIDebug.Log("Don't have This Resolution 2");
                }
                break;
            case "/res3":
                if (Screen.GetResolution.Length > 3)
                {
                    Screen.SetResolution(Screen.GetResolution[3].width, Screen.GetResolution[3].height, true);
                }
                else
                {
                    NGUIDebug.Log("Don't have This Resolution 3");
                }
                break;
            case "/res4":
                if (Screen.GetResolution.Length > 4)
                {
                    Screen.SetResolution(Screen.GetResolution[4].width, Screen.GetResolution[4].height, true);
                }
                else
                {
                    NGUIDebug.Log("Don't have This Resolution 4");
                }
                break;
            case "/res5":
                if (Screen.GetResolution.Length > 5)
                {
                    Screen.SetResolution(Screen.GetResolution[5].width, Screen.GetResolution[5].height, true);
                }
                else
                {
                    NGUIDebug.Log("Don't have This Resolution 5");
                }
                break;
            // "/MyResN" scales GameMain's screen size by 0.9 minus 0.1 times N; for example,
            // 1920x1080 with "/MyRes2" becomes 1344x756.
            case "/MyRes0":
                Screen.SetResolution((int)Mathf.RoundToInt(GameMain.ScreenWidth * 0.9f),
                                     (int)Mathf.RoundToInt(GameMain.ScreenHeight * 0.9f), true);
                break;
            case "/MyRes1":
                Screen.SetResolution((int)Mathf.RoundToInt(GameMain.ScreenWidth * 0.8f),
                                     (int)Mathf.RoundToInt(GameMain.ScreenHeight * 0.8f), true);
                break;
            case "/MyRes2":
                Screen.SetResolution((int)Mathf.RoundToInt(GameMain.ScreenWidth * 0.7f),
                                     (int)Mathf.RoundToInt(GameMain.ScreenHeight * 0.7f), true);
                break;
            case "/MyRes3":
                Screen.SetResolution((int)Mathf.RoundToInt(GameMain.ScreenWidth * 0.6f),
                                     (int)Mathf.RoundToInt(GameMain.ScreenHeight * 0.6f), true);
                break;
            case "/MyRes4":
                Screen.SetResolution((int)Mathf.RoundToInt(GameMain.ScreenWidth * 0.5f),
                                     (int)Mathf.RoundToInt(GameMain.ScreenHeight * 0.5f), true);
                break;
            case "/MyRes5":
                Screen.SetResolution((int)Mathf.RoundToInt(GameMain.ScreenWidth * 0.4f),
                                     (int)Mathf.RoundToInt(GameMain.ScreenHeight * 0.4f), true);
                break;

            case "/fps":   //显示FPS开关
                // ViewFPS gates both the FPS counting and the OnGUI labels of the DOTACamera.
                Game.GameGloble.mainCamera.ViewFPS = !Game.GameGloble.mainCamera.ViewFPS;
                if (Game.GameGloble.mainCamera.ViewFPS)
                {
                    GameUI.UIEvent.ShowDebugMessage("FPS On");
                }
                else
                {
                    GameUI.UIEvent.ShowDebugMessage("FPS Off");
                }
                break;
            case "/fingerid":
                // Toggles the finger-ID labels drawn in the camera's OnGUI.
                Game.GameGloble.mainCamera.ShowFingerID = !Game.GameGloble.mainCamera.ShowFingerID;
                if (Game.GameGloble.mainCamera.ShowFingerID == true)
                {
                    GameUI.UIEvent.ShowDebugMessage("FingerID On");
                }
                else
                {
                    GameUI.UIEvent.ShowDebugMessage("FingerID Off");
                }
                break;
            case "/effectname":   //显示特效名开关
                GameEngine.EffectManager.ShowEffectName = !GameEngine.EffectManager.ShowEffectName;
                if (GameEngine.EffectManager.ShowEffectName)
                {
                    GameUI.UIEvent.ShowDebugMessage("EffectName On");
                }
                else
                {
                    GameUI.UIEvent.ShowDebugMessage("EffectName Off");
                }
                break;
            case "/graphics":   //显示显卡
                GameUI.UIEvent.ShowDebugMessage(SystemInfo.graphicsDeviceName);
                break;
            case "/clear":     //清除输入
                GUIGlobal.UIGlobal.fightingChat.ClearText();
                break;
            case "/help":
                // Prints usage lines for six commands.
                GameUI.UIEvent.ShowDebugMessage("/fingerid    --Show FingerID Info");
                GameUI.UIEvent.ShowDebugMessage("/effectname  --Show EffectName");
                GameUI.UIEvent.ShowDebugMessage("/graphics    --Show Graphics CardName");
                GameUI.UIEvent.ShowDebugMessage("/s %d        --Change Search Range");
                GameUI.UIEvent.ShowDebugMessage("/clear       --Clear Text");
                GameUI.UIEvent.ShowDebugMessage("/fps         --Fps On/Off");
                break;
            case "/fog":
                FogOfWarManager.Clear();
                break;
            case "/scene":
                GameEngine.SceneManager.sharedManager.Clear();
                break;
            case "/actor":
                GameEngine.ActorManager.ChangeShow();
                break;
            // These commands destroy UI objects outright, and nothing here recreates them.
            case "/map":       //去除小地图
                GameObject.Destroy(GUIGlobal.UIGlobal.mapUI.gameObject);
                break;
            case "/skill":     //去除技能条
                GameObject.Destroy(GUIGlobal.UIGlobal.fightingSkill.gameObject);
                break;
            case "/blood":       //去除血条
                GameObject.Destroy(GUIGlobal.UIGlobal.healthBarManager.gameObject);
                break;
            case "/head":        //去除我方英雄头像
                GameObject.Destroy(GUIGlobal.UIGlobal.fightingHero.gameObject);
                break;
            case "/time":        //去除时间，金币
                // Finds the object by name, so it only works while an object with that name exists
                // in the scene.
                GameObject.Destroy(GameObject.Find("TopRight"));
                break;
            case "/stick":       //去除经典摇杆
                GameObject.Destroy(GUIGlobal.UIGlobal.stick.gameObject);
                break;
            case "/topleft":     //去除左上头像
                GameObject.Destroy(GameObject.Find("TopLeft"));
                break;
            case "/equip":       //去除推荐物品
                GameObject.Destroy(GameObject.Find("RecommendEquipOffSet"));
                break;
            case "/team":        //去除己方阵型
                GameObject.Destroy(GUIGlobal.UIGlobal.fightingArmyList.gameObject);
                break;
            case "/myhead":      //去除英雄头上的属性信息
                GameObject.Destroy(GameObject.Find("MyHeadInfo"));
                break;
            case "/chat":       //去除聊天按钮
                GameObject.Destroy(GUIGlobal.UIGlobal.fightingChat.gameObject);
                break;
            case "/surrender":   //去除投降按钮
                GameObject.Destroy(GUIGlobal.UIGlobal.surrender.gameObject);
                break;
            default:
                // Exact cases such as "/scene" or "/skill" match above first, so this branch sees
                // only "/s" and other unmatched text starting with "/s".
                if (Text == "/s" || (Text.Length > 2 && Text.Remove(2) == "/s"))
                {
                    // The prefix is removed; with "/s 30" the rest is " 30", which int.TryParse
                    // accepts because leading whitespace is allowed.
                    Text = Text.Remove(0, 2);
                    if (Text.Length == 0)
                    {
                        // A bare "/s" only reports the current range.
                        GameUI.UIEvent.ShowDebugMessage("Now Search Range:" + GameUI.UIEvent.SearchRange);
                        return true;
                    }
                    int NewRange = 0;
                    if (int.TryParse(Text, out NewRange))
                    {
                        GameUI.UIEvent.SearchRange = NewRange;
                        GameUI.UIEvent.ShowDebugMessage("Search Range Change To:" + GameUI.UIEvent.SearchRange);
                    }
                    else
                    {
                        // Text such as "/sx" reaches here and reports "x" as a format error.
                        GameUI.UIEvent.ShowDebugMessage("Input Format Error:" + Text);
                    }
                }
                else
                {
                    return false;
                }
                break;
        }

        // Every matched command, including failed resolution lookups, counts as consumed.
        return true;
    }
}
