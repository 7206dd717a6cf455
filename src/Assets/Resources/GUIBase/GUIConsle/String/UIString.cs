/*
 * Holds a fixed set of public text fields for the login, account and password entry, equipment
 * buying and selling, and game start screens; no logic is attached.
 */
using UnityEngine;


namespace GUIBase.GUIConsle.String
{
    public class UIString 
    {
        //登录成功标识信息
        public string loginDone;
        //登录失败标识信息
        public string loginFailed;
        //账号和密码的输入
        public string EnterIDAndPWD;
        //账号输入
        public string EnterID;
        //密码输入
        public string EnterPWD;
        //进去购买界面
        public string BuyEquip;

        public string SellEquip;
        //开始游戏
        public string StartGame;

        public string PlanGame;
    }
}
