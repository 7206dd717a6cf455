/*
 * Shows floating combat numbers on the UI. ShowHintNumber takes a label from a stack of recycled
 * labels or clones the hidden template. It sets the text and color from the hint type, places the
 * label at the screen point of a world position and starts its timer. Update then raises and fades
 * each active label over HintTime and returns finished labels to the stack. Awake publishes the
 * manager through both hintNumber and UIGlobal.HintManager.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GUIGlobal
{
    /// <summary>
    /// 战斗中飘出的数字 (伤害 暴击 治疗 法力 金钱...): 在对象头顶出现, 上升并淡出
    /// </summary>
    public class UIHintNumberManager : MonoBehaviour
    {
        public static UIHintNumberManager hintNumber = null;

        public UILabel NumberTemplate;              //数字模板
        public int mHintAlpha = 255;                //数字的整体透明度 (0-255)
        public float HintTime = 1.0f;               //显示时间
        public float RiseHeight = 60f;              //上升高度 (界面单位)

        private class THint
        {
            public UILabel Label;
            public Vector3 StartPos;
            public float BeginTime;
        }

        private List<THint> Hints = new List<THint>();
        /// <summary>
        /// Hidden labels ready for reuse; they are taken from the end, so the label that finished
        /// most recently is reused first.
        /// </summary>
        private List<UILabel> RecoverLabels = new List<UILabel>();

        //0:普通伤害 1:暴击 2:魔法伤害 3:治疗 4:回魔 5:金钱 6:闪避 7:护盾吸收
        private static readonly Color[] TypeColors = new Color[]
        {
            Color.white, Color.red, new Color(0.7f, 0.3f, 1f), Color.green, Color.blue, Color.yellow, Color.gray, Color.white,
        };

        void Awake()
        {
            hintNumber = this;
            UIGlobal.HintManager = this;
            if (NumberTemplate != null)
            {
                NumberTemplate.gameObject.SetActive(false);
            }
        }

        void OnDestroy()
        {
            if (hintNumber == this)
            {
                hintNumber = null;
            }
            if (UIGlobal.HintManager == this)
            {
                UIGlobal.HintManager = null;
            }
        }

        /// <summary>在世界坐标WorldPos处显示数字</summary>
        public void ShowHintNumber(int ObjID, int Value, Vector3 WorldPos, int Type)
        {
            // Without a template or either camera the hint is dropped rather than shown at a wrong
            // position.
            if (NumberTemplate == null || Camera.main == null || GUIBase.GUIConsole.uicamera == null)
            {
                return;
            }
            UILabel Label;
            if (RecoverLabels.Count > 0)
            {
                Label = RecoverLabels[RecoverLabels.Count - 1];
                RecoverLabels.RemoveAt(RecoverLabels.Count - 1);
            }
            else
            {
                GameObject LabelObject = (GameObject)Instantiate(NumberTemplate.gameObject);
                LabelObject.transform.parent = NumberTemplate.transform.parent;
                LabelObject.transform.localScale = NumberTemplate.transform.localScale;
                Label = LabelObject.GetComponent<UILabel>();
            }
            Label.gameObject.name = "Hint" + ObjID;
            Label.gameObject.SetActive(true);
            // Types 3 to 5 show a plus sign, type 6 shows Miss without the value, and every other
            // type shows a minus sign.
            switch (Type)
            {
                case 3:
                case 4:
                case 5:
                    Label.text = "+" + Value;
                    break;
                case 6:
                    Label.text = "Miss";
                    break;
                default:
                    Label.text = "-" + Value;
                    break;
            }
            // Types outside the color table fall back to white.
            Label.color = (Type >= 0 && Type < TypeColors.Length) ? TypeColors[Type] : Color.white;

            Vector3 ScreenPos = Camera.main.WorldToScreenPoint(WorldPos);
            ScreenPos.z = 0;
            Label.transform.position = GUIBase.GUIConsole.uicamera.camera.ScreenToWorldPoint(ScreenPos);

            THint Hint = new THint();
            Hint.Label = Label;
            // The start is stored in local coordinates because Update animates localPosition.
            Hint.StartPos = Label.transform.localPosition;
            Hint.BeginTime = Time.time;
            Hints.Add(Hint);
        }

        void Update()
        {
            // Walks backwards so RemoveAt does not skip the next hint.
            for (int i = Hints.Count - 1; i >= 0; i--)
            {
                THint Hint = Hints[i];
                float Rate = (Time.time - Hint.BeginTime) / HintTime;
                // A label destroyed elsewhere is dropped from the list without being recycled.
                if (Rate >= 1f || Hint.Label == null)
                {
                    if (Hint.Label != null)
                    {
                        Hint.Label.gameObject.SetActive(false);
                        RecoverLabels.Add(Hint.Label);
                    }
                    Hints.RemoveAt(i);
                    continue;
                }
                Hint.Label.transform.localPosition = Hint.StartPos + new Vector3(0, RiseHeight * Rate, 0);
                // Example with HintTime 1 and RiseHeight 60: at 0.25 s the label is 15 units above
                // its start, and with mHintAlpha 255 its alpha is 0.75.
                Hint.Label.alpha = (1f - Rate) * mHintAlpha / 255f;
            }
        }
    }
}
