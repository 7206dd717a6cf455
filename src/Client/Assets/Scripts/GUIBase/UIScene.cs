/*
 * UISceneInfo holds one catalog row: scene name, keep flag, prefab name, audio pack, resource
 * names and audio IDs. UIScene pairs that shared info object with the instantiated scene, and its
 * Name reads SceneName.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GUIBase
{
    public class UISceneInfo
    {
        public string SceneName;
        public bool Keeping;
        public List<string> UseResource = new List<string>();
        public string ScenePrefabName;
        public List<int> UseAudio = new List<int>();
        public int AudioPackedID;
    }

    public class UIScene
    {
        public UISceneInfo SceneInfo;
        public GameObject SceneObject;

        public UIScene(UISceneInfo sceneInfo)
        {
            SceneInfo = sceneInfo;
        }

        public string Name
        {
            get
            {
                return SceneInfo.SceneName;
            }
        }
    }
}
