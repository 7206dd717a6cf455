/*
 * Static helpers shared by the UI: they fit NGUI layouts to the screen's aspect ratio, clone
 * template objects into lists, restyle buttons, toggles and scroll items, and route resource
 * loads. Screen metrics are computed once by comparing a 1024-wide design with a 576 reference
 * height, and HeightRate and OffsetHeight pass them to the position and clip-region methods. Loads
 * go through Game.GameGloble.localMessageLoop when it exists, otherwise straight to
 * GUIBase.GUIConsole. GetHeroHeadResource fills the shared AllHeroNameList with head resource
 * names and registers each one with the fighting scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GUIGlobal
{
    public class PublicUI : MonoBehaviour
    {

        #region 公用变量
        /// <summary>
        /// Design-space width: the real screen height is rescaled to this width, so the values
        /// below are in 1024-wide UI units.
        /// </summary>
        static float ScreenWidth = 1024;
        static float OldScreenHeight = 576;
        /// <summary>
        /// Static initializers run once, when the type is first used, so a later resolution change
        /// is not picked up. Example: a 1024x768 screen gives 1024*(768/1024)=768, so mHeightRate
        /// is 768/576≈1.333 and mOffsetHeight is 192.
        /// </summary>
        static float NowScreenHeight = ScreenWidth * ((float)Screen.height/ (float)Screen.width);

        //screen 高度的比率
        static float mHeightRate = NowScreenHeight / OldScreenHeight;

        //screen 高度的偏移值
        static float mOffsetHeight = NowScreenHeight - OldScreenHeight;

        /// <summary>
        /// Shared by every caller and rebuilt from scratch by GetHeroHeadResource, which clears it
        /// first.
        /// </summary>
        public static List<string> AllHeroNameList = new List<string>();

        #endregion

        void Start()
        {

        }

        void Update()
        {

        }


        /// <summary>
        /// 通过手动生成的方式复制多个相同的角色放在列表中
        /// </summary>
        /// <param name="ListCount">需要生成的个数</param>
        /// <param name="Model">复制的模板</param>
        /// <returns>返回生成到的列表</returns>
        public static List<GameObject> InitializeObj(int startIndex, int ListCount,GameObject Model)
        {
            // Clones indices startIndex to ListCount-1 under the template's parent, copying its
            // position, scale and local rotation; for example, 2 and 5 give three clones. When
            // startIndex >= ListCount it returns null, not an empty list.
            GameObject TemObj;
            List<GameObject> InitializeList = new List<GameObject>();
            for (int i = startIndex; i < ListCount; i++)
            {
                TemObj = Instantiate(Model, Model.transform.position, Quaternion.identity) as GameObject;
                TemObj.transform.parent = Model.transform.parent;
                TemObj.transform.localScale = Model.transform.localScale;
                TemObj.transform.localRotation = Model.transform.localRotation;
                // Remove(0, 3) drops the first three characters of the template name and throws
                // ArgumentOutOfRangeException when the name is shorter than three characters.
                TemObj.name = UIGlobal.GetGameObjName(Model.name.Remove(0, 3), i, ListCount);
                InitializeList.Add(TemObj);
            }
            if (InitializeList.Count > 0)
            {
                return InitializeList;
            }
            return null;
        }
        /// <summary>
        /// Grows startList in place to Count items by cloning its first element. A list that
        /// already has Count or more items is left unchanged, and an empty list only logs a
        /// warning.
        /// </summary>
        public static void InitializeObj(List<GameObject> startList, int Count)
        {
            if (startList.Count < 1)
            {
                Debug.LogWarning(startList + "Have No Model");
            }
            else
            {
                GameObject TemObj;
                for (int i = startList.Count; i < Count; i++)
                {
                    TemObj = Instantiate(startList[0], startList[0].transform.position, Quaternion.identity) as GameObject;
                    TemObj.transform.parent = startList[0].transform.parent;
                    TemObj.transform.localScale = startList[0].transform.localScale;
                    TemObj.transform.localRotation = startList[0].transform.localRotation;
                    // Indices continue from the current list length, so the numbering of new names
                    // follows on from the existing items.
                    TemObj.name = UIGlobal.GetGameObjName(startList[0].name.Remove(0, 3), i, Count);
                    startList.Add(TemObj);
                }
            }
        }



        /// <summary>
        /// 获取屏幕的高度比率
        /// </summary>
        public static float HeightRate
        {
            get { return mHeightRate; }
        }

        /// <summary>
        /// 获取屏幕的高度偏移值
        /// </summary>
        public static float OffsetHeight
        {
            get
            {
                return mOffsetHeight;
            }
        }

        /// <summary>
        /// 得到对象的真实长度
        /// 传入对象的PanelClipRange
        /// </summary>
        public static void SelfPanelclipRange(UIPanel TemPanel)
        {
            // Adds OffsetHeight to the clip height (w); for example, a 400-high region becomes 592
            // with the 192 offset worked out above.
            TemPanel.baseClipRegion = new Vector4(TemPanel.baseClipRegion.x, TemPanel.baseClipRegion.y, TemPanel.baseClipRegion.z, TemPanel.baseClipRegion.w + OffsetHeight);
        }

        /// <summary>
        /// 得到对象的真实长度
        /// 传入对象的PanelClipRange
        /// </summary>
        public static void SelfRatePanelclipRange(UIPanel TemPanel)
        {
            // Gives the same result as SelfPanelclipRange: a fixed offset, not a rate.
            TemPanel.baseClipRegion = new Vector4(TemPanel.baseClipRegion.x, TemPanel.baseClipRegion.y, TemPanel.baseClipRegion.z, TemPanel.baseClipRegion.w + OffsetHeight);
        }

        /// <summary>
        /// 得到对象的真实长度
        /// 自定义一定比率,
        /// 设置需要使用到的屏幕上下高度
        /// </summary>
        /// <param name="TemPanel">需要计算的对象</param>
        /// <param name="TopUseHeight">计算从顶部开始的高度</param>
        /// <param name="DownUseHeight">计算从底部开始的高度</param>
        public static void SelfRatePanelclipRange(UIPanel TemPanel, float TopUseHeight, float DownUseHeight)
        {
            // Each reserved band keeps its design height, because only its extra (rate-1) share is
            // taken off or added back. With rate 1.333, a top band of 100 and a bottom band of 60
            // give 33.3 and 20, so a 400-high region becomes 533.3-33.3+20=520.
            float TemTopUseHeight = TopUseHeight * HeightRate - TopUseHeight;
            float TemDownUseHeight = DownUseHeight * HeightRate - DownUseHeight;
            TemPanel.baseClipRegion = new Vector4(TemPanel.baseClipRegion.x, TemPanel.baseClipRegion.y, TemPanel.baseClipRegion.z, TemPanel.baseClipRegion.w * HeightRate - TemTopUseHeight + TemDownUseHeight);
        }

        //得到对象的真实偏移
        //传入对象的transform
        //自动判断
        public static void SelfPos(Transform TemTran)
        {
            // Objects at or above world y=0 count as top-anchored, and objects below it count as
            // bottom-anchored.
            SelfPos(TemTran, TemTran.position.y >= 0);
        }
        //得到对象的真实偏移
        //传入对象的transform
        public static void SelfPos(Transform TemTran, bool AnchorIsTop)
        {
            float num = AnchorIsTop ? 1 : -1;
            // Moves the object half the offset up for top anchors and down for bottom ones, for
            // example ±96 with a 192 offset. The two-argument Vector3 constructor sets local z to
            // 0.
            TemTran.localPosition = new Vector3(TemTran.localPosition.x, TemTran.localPosition.y + (num * OffsetHeight / 2));
        }

        //得到对象的真实偏移
        //传入对象的transform
        //一定比率
        public static void SelfRatePos(Transform TemTran)
        {
            // With no reserved bands, local y is only scaled by HeightRate; for example, 100
            // becomes 133.3.
            SelfRatePos(TemTran, 0, 0);
        }
        //得到对象的真实偏移
        //自定义一定比率,
        //设置需要使用到的屏幕上下高度
        public static void SelfRatePos(Transform TemTran, float TopUseHeight, float DownUseHeight)
        {
            float TemTopUseHeight = TopUseHeight * HeightRate - TopUseHeight;
            float TemDownUseHeight = DownUseHeight * HeightRate - DownUseHeight;
            // Scales y by HeightRate, then adds the growth of the top band and subtracts the
            // growth of the bottom band. With rate 1.333, y=100, top 30 and bottom 0, the result
            // is 133.3+10=143.3.
            TemTran.localPosition = new Vector3(TemTran.localPosition.x, TemTran.localPosition.y * HeightRate + TemTopUseHeight - TemDownUseHeight);
        }
        /// <summary>
        /// 计算是否是居中显示
        /// 传入int值
        /// </summary>
        public static bool GetCountEven(int Count)
        {
            // True for every even value, including 0 and negative evens. In C# a negative odd
            // value has remainder -1, so it returns false.
            if (Count % 2 == 0)
            {
                return true;
            }
            return false;
        }

        #region 一些判定能不能按的方法
        /// <summary>
        /// 设置按钮是否可以点击
        /// </summary>
        /// <param name="box">需要设置的碰撞体</param>
        /// <param name="sprite">碰撞体上醒目的精灵显示框</param>
        /// <param name="enable">是否需要让其可以点击</param>
        public static void SetButtonEnable(Collider box, UISprite sprite, bool enable)
        {
            // Only the collider is toggled; a null collider leaves everything unchanged.
            if (box != null)
                box.enabled = enable;
        }

        /// <summary>
        /// 设置checkbox label的颜色  选中颜色白色，没选中棕色带描边
        /// </summary>
        public static void SetCheckBoxLabelStringColor(int Index, UIToggle[] Check)
        {
            // Each toggle needs a child named Label that carries a UILabel, or the color
            // assignment fails on null. An Index outside the array styles every label as
            // unselected.
            for (int i = 0; i < Check.Length; i++)
            {
                UILabel[] label = new UILabel[Check.Length];
                label[i] = Check[i].transform.FindChild("Label").GetComponent<UILabel>();
                if (i == Index)
                {
                    label[i].color = new Color32(255, 255, 255, 255);
                    label[i].effectStyle = UILabel.Effect.None;
                }
                else
                {
                    label[i].color = new Color32(149, 113, 89, 255);
                    label[i].effectStyle = UILabel.Effect.Outline;
                    label[i].effectColor = new Color32(225, 211, 178, 255);
                }
            }
        }

        #endregion

        #region 需要用到的资源得到返回值
        /// <summary>
        /// 获得Atlas;
        /// </summary>
        public static UIAtlas GetAtlas(string name)
        {
            UIAtlas TemAtlas = null;
            // Returns null when no prefab has that name or when the prefab has no UIAtlas
            // component.
            if (GUIBase.GUIConsole.GetUIPrefab(name) != null)
            {
                TemAtlas = GUIBase.GUIConsole.GetUIPrefab(name).GetComponent<UIAtlas>();
            }
            return TemAtlas;
        }

        public static GameObject GetPrefab(string name)
        {
            GameObject TemPrefab = null;
            TemPrefab = GUIBase.GUIConsole.GetUIPrefab(name);
            return TemPrefab;
        }
        #endregion

        #region 资源处理
        public static void LoadMoreResources(string Name, BeldeTo.NormalEvent Finished)
        {
            // When the local message loop exists, the single name is wrapped in a one-item list
            // and queued there; otherwise GUIConsole loads it directly. Finished is passed along
            // in both cases.
            if (Game.GameGloble.localMessageLoop != null)
            {
                List<string> TemList = new List<string>();
                TemList.Add(Name);
                Game.GameGloble.localMessageLoop.AddResourceLoadInfo(TemList, Finished);
            }
            else
            {
                GUIBase.GUIConsole.LoadResource(Name, Finished);
            }
        }

        public static void LoadMoreResources(List<string> ResourcesList, BeldeTo.NormalEvent Finished)
        {
            if (Game.GameGloble.localMessageLoop != null)
            {
                Game.GameGloble.localMessageLoop.AddResourceLoadInfo(ResourcesList, Finished);
            }
            else
            {
                GUIBase.GUIConsole.LoadResource(ResourcesList, Finished);
            }           
        }

        public static void LoadMoreWeaponResources(List<string> ResourcesList, BeldeTo.NormalEvent Finished)
        {
            // Builds a new list, so the caller's names get no folder prefix added. Each one
            // becomes WeaponResource/<name> and is loaded as a prefab.
            List<string> NameList = new List<string>();
            for (int i = 0; i < ResourcesList.Count; i++)
            {
                string Name = "WeaponResource/" + ResourcesList[i];
                NameList.Add(Name);

            }
            GameEngine.ResourceManager.sharedManager.AddFileListAndBeginLoad(NameList,GameEngine.ResourceType.RT_Prefab,true,Finished);
        }

        public static void LoadResourcesByCount()
        { 
            
        }

        public static void AddResourcesToScene(string sceneName, string resourcesName, BeldeTo.NormalEvent FinishEvent)
        {
            // GetHeroHeadResource calls this with a null FinishEvent.
            GUIBase.GUIConsole.AddResource(sceneName, resourcesName, FinishEvent);
        }

        public static void DestroyResources(GameObject obj)
        {
            // Unity destroys the object only after the current frame's update, so reading obj.name
            // afterwards still works.
            GameObject.Destroy(obj);
            Debug.Log(obj.name);
        }
        #endregion

        #region 按钮相关的按下事件
        /// <summary>
        /// 设置Label放大缩小按钮
        /// </summary>
        public static void SetLabelButtonActive(UILabel label, bool active)
        {
        	// If a TweenScale is already attached, its updateTable is set before TweenScale.Begin
        	// reuses it.
        	TweenScale tw = label.gameObject.GetComponent<TweenScale>();
        	if (tw != null)
        		tw.updateTable = true;
            // Active labels turn white and tween to full size over 0.2 s; inactive ones turn gray
            // and shrink to 0.7.
            if (active)
            {
                label.color = UIColorGlobal.WhiteColor;
                TweenScale.Begin(label.gameObject, 0.2F, new Vector3(1, 1, 1));
            }
            else
            {
                label.color = UIColorGlobal.GrayColor;
                TweenScale.Begin(label.gameObject, 0.2F, new Vector3(0.7F, 0.7F, 0.7F));
            }
        }

        /// <summary>
        /// 设置滑动框可以响应点击的事件
        /// </summary>
        /// <param name="ObjList">滑动框中的控件</param>
        /// <param name="DragPanelPos">滑动框的目标位置</param>
        /// <param name="DragPanel">滑动框</param>
        /// <param name="ClickIndex">点击的控件的编号</param>
        public static void SetDragPanelMoveOnTouch(List<GameObject> ObjList, Vector3 DragPanelPos, UIPanel DragPanel, int ClickIndex, int Width)
        {
            // Scaling runs first, so the clicked item is resized even when the panel has no
            // SpringPanel.
            SetDragObjScale(ObjList, ClickIndex);
            int TemCount = 0;
            // Inactive items before the clicked one take up no slot, so they are counted and
            // removed from the index.
            for (int i = 0; i < ClickIndex; i++)
            {
                if (!ObjList[i].activeSelf)
                {
                    TemCount++;
                }
            }
            // Example: ClickIndex 3 with one inactive item before it gives 3-(1+1)=1, so with
            // Width 200 the target x is -200. Only x of DragPanelPos is replaced.
            ClickIndex -= (TemCount + 1);

            DragPanelPos.x = -ClickIndex * Width;
            SpringPanel DragPanelMove = DragPanel.GetComponent<SpringPanel>();
            // Without a SpringPanel the panel stays where it is; enabling the spring makes it move
            // toward the new target.
            if (DragPanelMove != null)
            {
                DragPanelMove.target = DragPanelPos;
                DragPanelMove.enabled = true;
            }
        }


        /// <summary>
        /// 在点击滑动框应该响应的速度是
        /// 点击的时候使其回位
        /// </summary>
        /// <param name="ObjList">滑动框中的控件</param>
        /// <param name="ClickIndex">点击的控件的编号</param>
        public static void SetDragObjScale(List<GameObject> ObjList, int ClickIndex)
        {
            // The clicked item tweens to UIGlobal.VectorOne and every other item to 0.85 over 0.2
            // s; a ClickIndex outside the list shrinks them all.
            for (int i = 0; i < ObjList.Count; i++)
            {
                if (ClickIndex == i)
                {
                    TweenScale.Begin(ObjList[i], 0.2F, UIGlobal.VectorOne);
                }
                else
                {
                    TweenScale.Begin(ObjList[i], 0.2F, new Vector3(0.85F, 0.85F, 0.85F));
                }
            }
        }
        public static void GetHeroHeadResource()
        {
            // Cleared first, so each call rebuilds the list; the Contains checks keep each name
            // only once.
            AllHeroNameList.Clear();
            for (int i = 0; i < UIGlobal.MyBattleArray.Count; i++)
            {
                string HeroHeadResource = "Head" + UIGlobal.MyBattleArray[i].HeroID;
                if (!AllHeroNameList.Contains(HeroHeadResource))
                {
                    AllHeroNameList.Add(HeroHeadResource);
                }
            }
            for (int i = 0; i < UIGlobal.OtherBattleArray.Count; i++)
            {
                string HeroHeadResource = "Head" + UIGlobal.OtherBattleArray[i].HeroID;
                if (!AllHeroNameList.Contains(HeroHeadResource))
                {
                    AllHeroNameList.Add(HeroHeadResource);
                }
            }
            // The current hero's head and a fixed set of head IDs are added whatever the battle
            // arrays hold.
            if (!AllHeroNameList.Contains("Head" + UIGlobal.heroProperty.HeroID))
            {
                AllHeroNameList.Add("Head" + UIGlobal.heroProperty.HeroID);
            }
            if (!AllHeroNameList.Contains("Head1011"))
            {
                AllHeroNameList.Add("Head1011");
            }
            if (!AllHeroNameList.Contains("Head1018"))
            {
                AllHeroNameList.Add("Head1018");
            }
            if (!AllHeroNameList.Contains("Head1019"))
            {
                AllHeroNameList.Add("Head1019");
            }
            if (!AllHeroNameList.Contains("Head1020"))
            {
                AllHeroNameList.Add("Head1020");
            }
            if (!AllHeroNameList.Contains("Head382"))
            {
                AllHeroNameList.Add("Head382");
            }
            // Each collected name is added to the UIFightingScene scene with no completion
            // callback.
            for (int i = 0; i < AllHeroNameList.Count; i++)
            {
                AddResourcesToScene("UIFightingScene", AllHeroNameList[i], null);
            }
        }
        #endregion
    }
}
