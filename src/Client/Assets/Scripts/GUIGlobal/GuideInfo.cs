/*
 * Plain data for one guide step: its text and message position, frame scale, anchoring side, an
 * optional arrow with position and rotation, a hint type, a clickable trigger area with its own
 * side, position and scale, and sprite entries.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GUIGlobal
{
    public class GuideInfo
    {
        public int InfoID;
        public string GuideText;
        public Vector2 MessageLocalPos = new Vector2();

        public Vector2 FmScale = new Vector2();//框架缩放比例。//UISprite And UILable

        public UIAnchor.Side Side;

        public bool ArrowActive;
        public Vector2 ArrowPos = new Vector2();
        public float ArrowRotZ;

        public bool HintActive;
        public GuiderHintType HintType;

        public UIAnchor.Side TriggerSide;

        public bool TriggerActive;
        public Vector2 TriggerPos = new Vector2();
        public Vector2 TriggerScale = new Vector2();//点击区域的缩放比例。

        public int SpritesCount;//头像、左膀右臂或左膀右臂高亮等的数量。

        public List<GuiderSpriteInfo> SpritesInfo = new List<GuiderSpriteInfo>();
    }
}
