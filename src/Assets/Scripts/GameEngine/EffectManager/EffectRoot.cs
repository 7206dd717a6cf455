/*
 * Each GUI pass, while EffectManager.ShowEffectName is true, draws one label per child of this
 * transform with that child's name, leaving out children named "target(Clone)".
 */
using UnityEngine;
using System.Security.Cryptography;
using GameEngine;
//特效节点管理脚本
public class EffectRoot : MonoBehaviour
{
    private void OnGUI()
    {
        if (EffectManager.ShowEffectName == true)
        {

            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).name != "target(Clone)")
                {
                    GUILayout.Label(transform.GetChild(i).name);
                }
            }
        }
    }
}
