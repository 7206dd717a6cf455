/*
 * Holds news entries and two lists of hero IDs as static state shared by the news screen and game
 * code, plus a slot for the registered NewsControl. Each NewsInfo carries a sprite reference, a
 * type, a hero ID and a URL.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BeldeTo;
using GameCtrl;
using GameUI;
namespace GUIGlobal
{
    public class NewsInfo
    {
        public UInt16 ID;
        public string AtlasName;
        public string SpriteName;
        public NewsType Type;
        public int HeroID;
        public string URL;
    }
    public static class UINewsGlobal
    {
        public static NewsControl theNewsControl = null;
        public static List<NewsInfo> theNews = new List<NewsInfo>();
        //新闻发布商邀请对象英雄
        public static List<int> NewsHotSellHeroList = new List<int>();
        public static List<int> NewsFreeHeroList = new List<int>();

        //GUI接口
        public static void GameNewLoadReady()
        {
            if (theNewsControl != null)
            {
            }
        }
    }
}
