/*
 * Each entry pairs a widget with a resource name. LoadResource looks every name up through
 * GUIConsole and assigns the result, so the UI resources must be loaded before it runs.
 */
using System;
using UnityEngine;

namespace GUIBase
{
    /// <summary>
    /// 界面场景预制体的根: 记下场景里各控件使用的图集和字体的名字(资源与场景分开打包),
    /// 场景创建时(GUIConsole)从已加载的界面资源里把它们设回控件上
    /// </summary>
    public class UIResourceInfoRoot : MonoBehaviour
    {
        [Serializable]
        public class AtlasInfo
        {
            public UISprite Sprite;
            public string AtlasName;
        }

        [Serializable]
        public class FontInfo
        {
            public UILabel Label;
            public string FontName;
        }

        public AtlasInfo[] Atlases = new AtlasInfo[0];
        public FontInfo[] Fonts = new FontInfo[0];

        public void LoadResource()
        {
            for (int i = 0; i < Atlases.Length; i++)
            {
                // Every entry and its widget must be set; a null here throws and stops the
                // remaining assignments.
                Atlases[i].Sprite.atlas = GUIConsole.GetAtlas(Atlases[i].AtlasName);
            }
            for (int i = 0; i < Fonts.Length; i++)
            {
                Fonts[i].Label.bitmapFont = GUIConsole.GetFont(Fonts[i].FontName);
            }
        }
    }
}
