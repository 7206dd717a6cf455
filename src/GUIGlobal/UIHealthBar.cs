/*
 * Shows the health bars above characters in battle. UIHealthBarManager registers itself in
 * UIGlobal, hides its template and clones one UIHealthBar per object ID; adding the same ID again
 * reuses the existing bar. Each UIHealthBar keeps HP, max HP and shield, recomputes its sliders
 * whenever one of them changes, and picks its sprite from its type. Each LateUpdate it finds its
 * actor by ID and moves to the point above the actor's head in UI space. The manager also drives
 * the main actor's experience slider.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;
using GameEngine;

namespace GUIGlobal
{
    /// <summary>
    /// 角色头顶的血条: 跟随角色, 显示血量 魔法 护盾 (类型决定外观)
    /// </summary>
    public class UIHealthBar : MonoBehaviour
    {
        public UISlider HPSlider;           //血量
        public UISlider MPSlider;           //魔法
        public UISlider ShieldSlider;       //护盾
        public UISprite HPSprite;           //血条图 (类型与颜色)
        public UILabel EyeLabel;            //眼的剩余次数

        public int ObjID;                   //所属对象ID
        public bool IsMainActor;            //是否主角的血条
        public int Type;                    //外观类型
        public int EyeCount;                //眼的剩余次数 (类型15)

        private bool mVisible = true;
        private int HP;
        private int MaxHP;
        private int Shield;
        private ActorController Actor;

        private static readonly Vector3 TopOffset = new Vector3(0, 3f, 0);

        public bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                // Hiding deactivates the whole GameObject, which also stops LateUpdate until the
                // bar is shown again.
                gameObject.SetActive(value);
            }
        }

        /// <summary>设置外观类型 (0/1 友/敌英雄 2/3 友/敌小兵 6/7 友/敌建筑 10 主角 15 眼 16 假眼)</summary>
        public void SetType(int ThisType)
        {
            Type = ThisType;
            if (HPSprite != null)
            {
                HPSprite.spriteName = "HealthBar_" + ThisType;
            }
            if (EyeLabel != null)
            {
                EyeLabel.gameObject.SetActive(ThisType == 15);
                // The count is read only here, so a new EyeCount appears after the next SetType.
                EyeLabel.text = EyeCount.ToString();
            }
        }

        public void SetHP(int ThisHP, int ThisMaxHP)
        {
            HP = ThisHP;
            MaxHP = ThisMaxHP;
            Refresh();
        }

        public void SetMP(int ThisMP, int ThisMaxMP)
        {
            if (MPSlider != null)
            {
                // A maximum of zero or less shows an empty bar instead of dividing by zero.
                MPSlider.value = ThisMaxMP > 0 ? (float)ThisMP / ThisMaxMP : 0f;
            }
        }

        /// <summary>获得护盾</summary>
        public void SetShield(int Value)
        {
            Shield = Value;
            Refresh();
        }

        /// <summary>护盾减少</summary>
        public void DecShield(int Value)
        {
            // Clamped at zero so an oversized hit cannot leave a negative shield.
            Shield -= Value;
            if (Shield < 0)
            {
                Shield = 0;
            }
            Refresh();
        }

        public void SetColor(string ColorName)
        {
            if (HPSprite != null)
            {
                // This overrides the type sprite until ResetColor reapplies SetType, which also
                // refreshes the eye label.
                HPSprite.spriteName = "HealthBar_" + ColorName;
            }
        }

        public void ResetColor()
        {
            SetType(Type);
        }

        private void Refresh()
        {
            // The scale grows past MaxHP when HP plus shield exceeds it. Example: HP 800, MaxHP
            // 1000 and shield 400 give Total 1200, an HP slider of 0.67 and a shield slider of
            // 1.0; without shield the HP slider is 0.8.
            int Total = Mathf.Max(MaxHP, HP + Shield);
            if (HPSlider != null)
            {
                HPSlider.value = Total > 0 ? (float)HP / Total : 0f;
            }
            if (ShieldSlider != null)
            {
                ShieldSlider.value = Total > 0 ? (float)(HP + Shield) / Total : 0f;
            }
        }

        void LateUpdate()
        {
            // The actor is looked up by ObjID and cached; until it exists the bar stays where it
            // is and the lookup repeats every frame.
            if (Actor == null)
            {
                Actor = GameGloble.FindActor(ObjID);
                if (Actor == null)
                {
                    return;
                }
            }
            if (Camera.main == null || GUIBase.GUIConsole.uicamera == null)
            {
                return;
            }
            // Runs in LateUpdate, so the actor has already moved this frame. The head point raised
            // by TopOffset is projected to the screen, z is zeroed, and the UI camera maps the
            // point back into UI world space.
            Vector3 ScreenPos = Camera.main.WorldToScreenPoint(Actor.GetPos(ActorController.PosType.Top) + TopOffset);
            ScreenPos.z = 0;
            transform.position = GUIBase.GUIConsole.uicamera.camera.ScreenToWorldPoint(ScreenPos);
        }
    }

    /// <summary>
    /// 血条管理器 (战斗界面上): 为每个对象创建血条, 主角血条上的经验条
    /// </summary>
    public class UIHealthBarManager : MonoBehaviour
    {
        public GameObject HealthBarTemplate;        //血条模板
        public UISlider ExpSlider;                  //主角经验条

        private Dictionary<int, UIHealthBar> HealthBars = new Dictionary<int, UIHealthBar>();

        void Awake()
        {
            UIGlobal.healthBarManager = this;
            if (HealthBarTemplate != null)
            {
                // The template is only a source for clones, so it is hidden itself.
                HealthBarTemplate.SetActive(false);
            }
        }

        void OnDestroy()
        {
            // Clears the global reference only while it still points at this manager.
            if (UIGlobal.healthBarManager == this)
            {
                UIGlobal.healthBarManager = null;
            }
        }

        /// <summary>为对象创建(或取得已有的)血条</summary>
        public UIHealthBar AddHealthBar(int ObjID, bool IsMainActor)
        {
            UIHealthBar Bar;
            // A bar already made for this ID is reused and shown again instead of cloned.
            if (HealthBars.TryGetValue(ObjID, out Bar) && Bar != null)
            {
                Bar.IsMainActor = IsMainActor;
                Bar.enabled = true;
                Bar.Visible = true;
                return Bar;
            }
            if (HealthBarTemplate == null)
            {
                return null;
            }
            GameObject BarObject = (GameObject)Instantiate(HealthBarTemplate);
            BarObject.name = "HealthBar" + ObjID;
            BarObject.transform.parent = transform;
            // Scale is copied after reparenting so clones match the template's size.
            BarObject.transform.localScale = HealthBarTemplate.transform.localScale;
            BarObject.SetActive(true);
            Bar = BarObject.GetComponent<UIHealthBar>();
            if (Bar == null)
            {
                // A template without the component still works, because one is added.
                Bar = BarObject.AddComponent<UIHealthBar>();
            }
            Bar.ObjID = ObjID;
            Bar.IsMainActor = IsMainActor;
            HealthBars[ObjID] = Bar;
            return Bar;
        }

        public void SetExpSliderActive(bool Active)
        {
            if (ExpSlider != null)
            {
                ExpSlider.gameObject.SetActive(Active);
            }
        }

        /// <summary>更新经验条 Value:0-1</summary>
        public void UpdateExpSlider(float Value)
        {
            if (ExpSlider != null)
            {
                ExpSlider.value = Value;
            }
        }
    }
}
