/*
 * Data records for the vitality system: missions with a Times count, gold, experience and vitality
 * amounts and a GotoID, and boxes with a Need amount of vitality.
 */
using UnityEngine;
using System;
using BeldeTo;
using GameCtrl;

namespace GUIGlobal
{
    public class PlayerVitalityMission
    {
        public UInt16 ID;
        public UInt16 IconID;
        public string MissionName;
        public string Des;
        public int Times;
        public int GetVitality;
        public int GetGold;
        public int GetExp;
        public int GotoID;
    }

    public class PlayerVitalityBox
    {
        public UInt16 ID;
        public UInt16 IconID;
        public string BoxName;//宝箱名
        public int Need; //所需活力
        public string Des;
    }
}
