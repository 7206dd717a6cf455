/*
 * Drives an automated performance run and records it, using settings stored in PlayerPrefs that
 * the constructor reads to decide whether recording and auto-testing are on and whether the 5v5 or
 * 3v3 setup is used. While recording, Update folds the main camera's FPS and ping into min, max
 * and running-average figures on each call. StartRecord and EndRecord bracket a named stage: the
 * first stores its start time, the second replaces it with the elapsed seconds. In test mode
 * EndRecord passes the stage name to a handler that performs the next scripted UI step, and
 * SendRecord packs all stage times and figures into one device-test packet.
 */
namespace Game
{
    using UnityEngine;
    using System.Collections.Generic;
    using GameUI;

    /// <summary>
    /// 自动化性能测试
    /// </summary>
    public class AbiltiTest
    {        
        /// <summary>
        /// 3V3测试人数
        /// </summary>
        private const byte PLAYER_COUNT_3V3 = 6;
        /// <summary>
        /// 5V5测试人数
        /// </summary>
        private const byte PLAYER_COUNT_5V5 = 10;

        /// <summary>
        /// Account and password are kept in their locally encrypted form: loaded from PlayerPrefs,
        /// written back by SaveAccount, and decrypted only when handed to the login call.
        /// </summary>
        private string testAccount;
        private string testPassword;
        /// <summary>
        /// Plain account name exposed through TestActor; it stays null when no stored account
        /// exists, until ProcessLoginEnd registers one.
        /// </summary>
        private string testActor;

        private float startTime;

        /// <summary>
        /// Stage currently being timed; an empty string means no stage is open, and EndRecord does
        /// nothing in that case.
        /// </summary>
        private string currProject;

        private float minFPS;
        private float maxFPS;
        private float averageFPS;
        private float tempFPS;

        private int minPing;
        private int MaxPing;
        private int averagePing;
        private int tempPing;

        /// <summary>
        /// Per-stage timing table keyed by stage name: it holds Time.time at the stage's start
        /// while the stage runs, and the elapsed seconds once EndRecord has run.
        /// </summary>
        private Dictionary<string, float> records;

        /// <summary>
        /// 开启性能录制
        /// </summary>
        public bool IsRecord;
        /// <summary>
        /// 开启自动化测试
        /// </summary>
        public bool IsTest;
        /// <summary>
        /// 是否为高配(5v5)测试
        /// </summary>
        public bool HighCaps;

        /// <summary>
        /// Each flag counts as on only when its stored string equals the exact marker written by
        /// the matching Open or SetTestType call, so a missing key reads as off.
        /// </summary>
        public AbiltiTest()
        {
            this.testAccount = PlayerPrefs.GetString("testAccount");
            this.testPassword = PlayerPrefs.GetString("testPassword");

            this.IsRecord = (PlayerPrefs.GetString("testRecord") == "testRecord");
            this.IsTest = (PlayerPrefs.GetString("testTest") == "testTest");
            this.HighCaps = (PlayerPrefs.GetString("testCaps") == "High");

            
            // EndRecord returns early unless IsRecord is set, so auto-test forces recording on or
            // the stage handlers would never run; it also turns off the new-player guide for the
            // run.
            if (this.IsTest)
            {
                this.IsRecord = true;

                GUIGlobal.UIGlobal.IsNeedNewPlayerGuide = false;
            }
            // Only a stored account yields a test actor, and it is the decrypted form of that
            // stored string.
            if (this.testAccount != string.Empty)
            {
                this.testActor = GameGloble.crypt.DecryptLocalString(this.testAccount);
            }
            this.currProject = string.Empty;

            // The min and max start at sentinels far outside real values, so the first sample
            // replaces both; the averages start from seeded values (30 FPS, ping 20) that the
            // first samples are blended with.
            this.minFPS = 99999.9f;
            this.maxFPS = -99999.9f;
            this.averageFPS = 30.0f;

            this.minPing = 99999;
            this.MaxPing = -99999;
            this.averagePing = 20;

            this.records = new Dictionary<string, float>();
        }

        public string TestActor
        {
            get
            {
                return this.testActor;
            }
        }

        /// <summary>
        /// 更新fps
        /// </summary>
        public void Update()
        {
            // Samples are taken only while recording and once a main camera exists, so frames
            // before that are not counted.
            if (this.IsRecord && GameGloble.mainCamera != null)
            {
                //获取fps
                this.tempFPS = GameGloble.mainCamera.FPS;
                if (this.tempFPS < this.minFPS)
                {
                    this.minFPS = this.tempFPS;
                }
                if (this.tempFPS > this.maxFPS)
                {
                    this.maxFPS = this.tempFPS;
                }
                // This is a halving blend rather than a true mean, and the newest sample always
                // weighs half: from the seed 30, samples 60 then 40 give (30+60)/2 = 45 and then
                // (45+40)/2 = 42.5.
                this.averageFPS = (this.averageFPS + this.tempFPS) / 2;

                //获取ping值
                this.tempPing = GameGloble.mainCamera.pingValue;
                if (this.tempPing < this.minPing)
                {
                    this.minPing = this.tempPing;
                }
                if (this.tempPing > this.MaxPing)
                {
                    this.MaxPing = this.tempPing;
                }
                // Integer division truncates, so (20 + 25) / 2 gives 22 rather than 22.5.
                this.averagePing = (this.averagePing + this.tempPing) / 2;
            }
        }

        /// <summary>
        /// 保存用户账户文件,用于本地自动登录
        /// </summary>
        public void SaveAccount()
        {
            // Writes the encrypted pair back so the next launch's constructor finds an account and
            // ProcessLoginEnd logs in rather than registering again; outside test mode nothing is
            // written.
            if (this.IsTest)
            {
                PlayerPrefs.SetString("testAccount", this.testAccount);
                PlayerPrefs.SetString("testPassword", this.testPassword);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// 启动录制性能
        /// </summary>
        public void OpenRecord()
        {
            // Turns recording on for this session and also persists the marker the constructor
            // checks on the next launch.
            this.IsRecord = true;
            PlayerPrefs.SetString("testRecord", "testRecord");
            PlayerPrefs.Save();
        }
        /// <summary>
        /// 关闭录制性能
        /// </summary>        
        public void CloseRecord()
        {
            // Any stored value other than the recording marker reads as off when the constructor
            // runs.
            this.IsRecord = false;
            PlayerPrefs.SetString("testRecord", "Unrecord");
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 启动自动测试
        /// </summary>
        public void OpenTest()
        {
            // Only persists the marker; IsTest itself is unchanged, so test mode takes effect from
            // the next construction.
            PlayerPrefs.SetString("testTest", "testTest");
            PlayerPrefs.Save();
        }
        /// <summary>
        /// 关闭自动测试
        /// </summary>
        public void CloseTest()
        {
            // Persists a non-marker value, so the next construction reads test mode as off; IsTest
            // for this session is left as it is.
            PlayerPrefs.SetString("testTest", "Untest");
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 设置测试类型
        /// </summary>
        /// <param name="high">true high(5v5)|false low(3v3)</param>
        public void SetTestType(bool high)
        {
            // HighCaps is read only in the constructor, so the chosen type applies from the next
            // launch.
            if (high)
            {
                PlayerPrefs.SetString("testCaps", "High");
            }
            else
            {
                PlayerPrefs.SetString("testCaps", "Low");
            }
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 开始录制
        /// </summary>
        /// <param name="project">工程名</param>
        public void StartRecord(string project)
        {
            // Nothing is stored unless recording is on. Any earlier entry for the same stage is
            // dropped first because Dictionary.Add throws on a duplicate key, which lets a stage
            // be timed again.
            if (this.IsRecord)
            {
                this.currProject = project;

                if (this.records.ContainsKey(project))
                {
                    this.records.Remove(project);
                }
                this.records.Add(this.currProject, Time.time);
            }
        }

        /// <summary>
        /// 根据不同工程加载自动测试脚本程序
        /// </summary>
        /// <param name="project"></param>
        private void ProcessEndRecord(string project)
        {
            // Maps a finished stage to its next scripted step; the Fight, Map and Rank handlers do
            // nothing, and unknown names fall through.
            if (!this.IsTest)
            {
                return;
            }
            switch (project)
            {
                case "Login":
                    this.ProcessLoginEnd();
                    break;
                case "Hall":
                    this.ProcessHallEnd();
                    break;
                case "Room":
                    this.ProcessRoomEnd();
                    break;
                case "Fight":
                    this.ProcessFightEnd();
                    break;
                case "Map":
                    this.ProcessMapEnd();
                    break;
                case "End":
                    this.ProcessEndEnd();
                    break;
                case "Rank":
                    this.ProcessRankEnd();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 结束录制
        /// </summary>
        public void EndRecord()
        {
            float value;
            // Acts only when a stage is open and its start time is in the table; for example, a
            // start at Time.time 12.5 and an end at 20.0 store 7.5.
            if (this.IsRecord
            &&  this.currProject != string.Empty
            &&  this.records.TryGetValue(this.currProject, out value))
            {
                value = Time.time - value;
                this.records.Remove(this.currProject);
                this.records.Add(this.currProject, value);

                // Outside test mode the results go out when the End stage finishes; in test mode
                // ProcessEndEnd sends them instead, so they are sent once either way.
                if (this.currProject == "End" && !this.IsTest)
                {
                    this.SendRecord();
                }
                if (this.IsTest)
                {
                    this.ProcessEndRecord(this.currProject);
                }

                // Clearing the stage makes a second EndRecord without a new StartRecord a no-op.
                this.currProject = string.Empty;
            }
        }

        /// <summary>
        /// 发送录制到服务器
        /// </summary>
        public void SendRecord()
        {
            // Stages never timed leave their packet field at 0, the value TryGetValue writes when
            // a key is missing.
            Game.MessagePacket.PktDeviceTest PDT = new Game.MessagePacket.PktDeviceTest();

            // The size is the packet's marshalled unmanaged size as reported by Marshal.SizeOf.
            PDT.pktSize = (ushort)System.Runtime.InteropServices.Marshal.SizeOf(PDT);
            PDT.pktType = (byte)Game.MessagePacket.PKT_TYPE.PKT_CS_DEVICE_TEST;

            // Uses the same 5 or 2 per test type that ProcessHallEnd passes to OnCreateRoom.
            if (this.HighCaps)
            {
                PDT.MapType = 5;
            }
            else
            {
                PDT.MapType = 2;
            }

            this.records.TryGetValue("Login", out PDT.LoginTime);
            this.records.TryGetValue("Hall", out PDT.HallTime);
            this.records.TryGetValue("Room", out PDT.RoomTime);
            this.records.TryGetValue("Fight", out PDT.FightTime);
            this.records.TryGetValue("Map", out PDT.MapTime);
            this.records.TryGetValue("End", out PDT.EndTime);
            this.records.TryGetValue("Rank", out PDT.RankTime);

            PDT.MinFPS = this.minFPS;
            PDT.AverageFPS = this.averageFPS;
            PDT.MaxFPS = this.maxFPS;

            PDT.MinPing = this.minPing;
            PDT.AveragePing = this.averagePing;
            PDT.MaxPing = this.MaxPing;
            // Without a network object the packet is built but not sent.
            if (GameGloble.myNetwork != null)
            {
                GameGloble.myNetwork.SendDeviceTest(PDT);
            }
        }

        /// <summary>
        /// 测试登录后进行何种处理
        /// </summary>
        private void ProcessLoginEnd()
        {
            // With no stored account, a name is taken from a hash of the login system flag and
            // registered with a fixed password. Both values are then encrypted so SaveAccount can
            // persist them; otherwise the stored pair is decrypted and used to log in.
            if (this.testAccount == string.Empty)
            {
                uint auto = GUIGlobal.UIGlobal.GetAutoIDHash(GUIGlobal.UILoginGlobal.SystemFlag);
                this.testAccount = GUIGlobal.UIGlobal.GetStringByHash(auto);
                this.testActor = this.testAccount;
                this.testPassword = "<TEST_PASSWORD>";

                // Registration receives the plain values, and encryption happens only afterwards,
                // for storage.
                UIEvent.OnRegist(this.testAccount, this.testPassword, string.Empty, string.Empty, string.Empty, string.Empty);

                //保存注册后的账户,用于本地自动登录
                this.testAccount = GameGloble.crypt.EncryptLocalString(this.testAccount);
                this.testPassword = GameGloble.crypt.EncryptLocalString(this.testPassword);
            }
            else
            {
                UIEvent.OnLogin(GameGloble.crypt.DecryptLocalString(this.testAccount), GameGloble.crypt.DecryptLocalString(this.testPassword), string.Empty);
            }
        }

        /// <summary>
        /// 测试大厅后进行何种处理
        /// </summary>
        private void ProcessHallEnd()
        {
            // The third argument is 5 for the high setup and 2 otherwise, the same values
            // SendRecord reports as MapType.
            if (this.HighCaps)
            {
                UIEvent.OnCreateRoom("YCTest", "YCTest", 5, 0);
            }
            else
            {
                UIEvent.OnCreateRoom("YCTest", "YCTest", 2, 0);
            }
        }

        /// <summary>
        /// 测试房间后进行何种处理
        /// </summary>
        private void ProcessRoomEnd()
        {
            // Takes the first hero in the list for slot 0, then fills the remaining slots with AI
            // and starts the game.
            UIEvent.OnSelectedHero(GUIGlobal.UIRoomGlobal.AllHeroList[0], 0);
            int playerCount = PLAYER_COUNT_3V3;
            if (this.HighCaps)
            {
                playerCount = PLAYER_COUNT_5V5;
            }
            // Slots run from 1 to playerCount - 1, which gives 5 AI for 3v3 (6 players) or 9 AI
            // for 5v5 (10 players).
            for (int i = 1; i < playerCount; i++)
            {
                UIEvent.OnAddAI(i, 0);
            }
            UIEvent.OnStartGame();
        }

        /// <summary>
        /// 测试战斗后进行何种处理
        /// </summary>
        private void ProcessFightEnd()
        {
        }
        /// <summary>
        /// 测试地图后进行何种处理
        /// </summary>
        private void ProcessMapEnd()
        {
            
        }
        /// <summary>
        /// 测试战斗结束后进行何种处理
        /// </summary>
        private void ProcessEndEnd()
        {   
            //发送测试数据
            SendRecord();
            //关闭测试模式
            CloseTest();

            // Quitting comes last: the send call has already been made and the test marker
            // cleared, so the next launch starts with auto-test off.
            Application.Quit();
        }
        /// <summary>
        /// 测试排行榜后进行何种处理
        /// </summary>
        private void ProcessRankEnd()
        {
        }
    }
}
