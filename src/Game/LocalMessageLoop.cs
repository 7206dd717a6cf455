/*
 * Queues three kinds of deferred work: timed local message codes, GUI resource loads and UI scene
 * loads. Update runs them only while neither GUIConsole nor the ResourceManager reports loading.
 * Each Update does at most one thing: the first due message in list order, else the oldest
 * resource load, else the oldest scene load. Messages therefore outrank both kinds of load, and a
 * run of due messages holds the loads back. DoMessage maps message codes to UI or network calls,
 * and DoSceneLoad maps scene types to UIService loaders.
 */
using System.Collections.Generic;
using UnityEngine;
using BeldeTo;
using GUIBase;
using GameEngine;
using GameUI;
using GUIGlobal;

namespace Game
{
    /// <summary>
    /// 本地消息循环
    /// 须等到没有界面场景、没有资源在加载时才做的事: 界面场景加载 (AddUISceneLoadInfo)、界面资源加载
    /// (AddResourceLoadInfo) 和延时的本地消息 (AddMessage: LocalMessageType, 延时到了才执行).
    /// Update (GameMain 每帧调用) 在没有加载时执行排在最前的一项; 每帧一项, 按加入的顺序.
    /// </summary>
    public class LocalMessageLoop
    {
        private class ResourceLoadInfo
        {
            public List<string> Resources;
            public NormalEvent Finished;
        }

        /// <summary>
        /// Kept in insertion order, not sorted by DeliveryTime.
        /// </summary>
        private List<LocalMessage> mMessages = new List<LocalMessage>();
        /// <summary>
        /// Holds each load type at most once; AddUISceneLoadInfo enforces this.
        /// </summary>
        private List<UISceneLoadType> mSceneLoads = new List<UISceneLoadType>();
        private List<ResourceLoadInfo> mResourceLoads = new List<ResourceLoadInfo>();

        /// <summary>
        /// 延时消息: Delay秒后(且不在加载中)执行
        /// </summary>
        public void AddMessage(int Code, float Delay)
        {
            LocalMessage msg = new LocalMessage();
            // The code is cast to ushort, so a value outside 0..65535 wraps, e.g. 65536 becomes 0.
            msg.MessageID = (ushort)Code;
            // Measured on Time.time, the scaled game clock. E.g. a message added at time 10 with
            // Delay 2.5 is due at 12.5, or later if loading is still going on then.
            msg.DeliveryTime = UnityEngine.Time.time + Delay;
            mMessages.Add(msg);
        }

        /// <summary>
        /// 加载GUI资源(不在加载中时)
        /// </summary>
        public void AddResourceLoadInfo(List<string> Resources, NormalEvent Finished)
        {
            ResourceLoadInfo info = new ResourceLoadInfo();
            info.Resources = Resources;
            info.Finished = Finished;
            mResourceLoads.Add(info);
        }

        /// <summary>
        /// 加载GUI场景(不在加载中时)
        /// </summary>
        public void AddUISceneLoadInfo(UISceneLoadType LoadType)
        {
            // A type that is already waiting is not queued again, so repeated requests before the
            // next free frame load that scene once.
            if (!mSceneLoads.Contains(LoadType))
            {
                mSceneLoads.Add(LoadType);
            }
        }

        private static bool IsLoading()
        {
            return GUIConsole.Loading || ResourceManager.sharedManager.IsLoading;
        }

        public void Update()
        {
            // While anything is loading nothing is dequeued, and every queued item keeps waiting.
            if (IsLoading())
            {
                return;
            }

            // The scan stops at the first due message in list order, even if a later entry became
            // due earlier.
            for (int i = 0; i < mMessages.Count; i++)
            {
                if (UnityEngine.Time.time >= mMessages[i].DeliveryTime)
                {
                    int code = mMessages[i].MessageID;
                    // The message is removed before DoMessage runs, so a handler that queues new
                    // messages leaves this one consumed. The return then ends this frame's work.
                    mMessages.RemoveAt(i);
                    DoMessage(code);
                    return;
                }
            }

            if (mResourceLoads.Count > 0)
            {
                ResourceLoadInfo info = mResourceLoads[0];
                // Dequeued before the load starts. Completion is reported through info.Finished,
                // not through this loop.
                mResourceLoads.RemoveAt(0);
                GUIConsole.LoadResource(info.Resources, info.Finished);
                return;
            }

            if (mSceneLoads.Count > 0)
            {
                UISceneLoadType loadType = mSceneLoads[0];
                mSceneLoads.RemoveAt(0);
                DoSceneLoad(loadType);
            }
        }

        private void DoMessage(int Code)
        {
            switch (Code)
            {
                case LocalMessageType.QueryUnfamiliar:
                    UIFriendGlobal.GameUpdateSociety();
                    break;
                case LocalMessageType.FirstQueryMails:
                    UIService.QueryMailsList(false);
                    break;
                case LocalMessageType.NetLeaveRoom:
                    // When there is no network object the message is still consumed and nothing
                    // happens.
                    if (GameGloble.myNetwork != null)
                    {
                        GameGloble.myNetwork.HandleLeaveRoom();
                    }
                    break;
                case LocalMessageType.NetEnterRoom:
                    UIService.LoadRoom();
                    break;
                case LocalMessageType.NetLogout:
                    UIService.isLoadLogin = false;
                    UIService.GoBackLogin();
                    break;
                default:
                    // An unknown code is only logged. The message has already been removed, so it
                    // is not retried.
                    Debug.LogWarning("Unknown local message: " + Code);
                    break;
            }
        }

        private void DoSceneLoad(UISceneLoadType LoadType)
        {
            // A type with no case here is dequeued and does nothing.
            switch (LoadType)
            {
                case UISceneLoadType.LoadHall: UIService.LoadHallPanel(); break;
                case UISceneLoadType.LoadTopSort: UIService.LoadTopSort(); break;
                case UISceneLoadType.LoadFightEnd: UIService.LoadFightEnd(); break;
                case UISceneLoadType.LoadRoom: UIService.LoadRoom(); break;
                case UISceneLoadType.LoadHallFriendScreen: UIService.LoadHallFriendScreen(); break;
                case UISceneLoadType.LoadHallMailScreen: UIService.LoadHallMailScreen(); break;
                case UISceneLoadType.LoadHallNewsScreen: UIService.LoadHallNewsScreen(); break;
                case UISceneLoadType.LoadHallStartScreen: UIService.LoadHallStartScreen(); break;
                case UISceneLoadType.LoadHallShopScreen: UIService.LoadHallShopScreen(); break;
                case UISceneLoadType.LoadLotteryScreen: UIService.LoadLotteryScreen(); break;
                case UISceneLoadType.LoadHallOption: UIService.LoadHallOption(); break;
                case UISceneLoadType.LoadHallInformation: UIService.LoadHallInformation(); break;
                // The hero model scene is always loaded with 0 as its argument.
                case UISceneLoadType.LoadHallHeroModel: UIService.LoadHallHeroModel(0); break;
                case UISceneLoadType.LoadHallFactionScreen: UIService.LoadHallFactionScreen(); break;
                case UISceneLoadType.LoadHallVideoScreen: UIService.LoadHallVideoScreen(); break;
                case UISceneLoadType.LoadHallDayTask: UIService.LoadHallDayTask(); break;
                case UISceneLoadType.LoadHallAbility: UIService.LoadHallAbility(); break;
                case UISceneLoadType.LoadHallGem: UIService.LoadHallGem(); break;
                case UISceneLoadType.LoadRewardScene: UIService.LoadRewardScene(); break;
                case UISceneLoadType.LoadRankScene: UIService.LoadRankScene(); break;
                case UISceneLoadType.LoadHallChatScene: UIService.LoadHallChatScene(); break;
                case UISceneLoadType.LoadHallAchieve: UIService.LoadHallAchieveScene(); break;
                case UISceneLoadType.LoadHallBag: UIService.LoadHallBagScene(); break;
                case UISceneLoadType.LoadHallHero: UIService.LoadHallHeroScene(); break;
            }
        }
    }
}
