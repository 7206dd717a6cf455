/*
 * Rebinds a weapon's skinned mesh onto the skeleton of the object it is parented to, and attaches
 * copies of effect prefabs to named bones of that skeleton. Initialize is the entry point:
 * SetWeapon finds the root bone named by RootName under the parent, sets BoneRoot, and assigns the
 * mesh's bones by name. SetEffect then uses BoneRoot to place one copy per registered effect. The
 * four effect lists are read as parallel lists indexed together, and AddEffect appends one entry
 * to each. After setup, the prefab templates in WeaponEffects are destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Game;
using BeldeTo;


public class TyHeroWeapon : MonoBehaviour
{
    #region 需要赋值的地方
    /// <summary>
    /// 武器对应的骨骼节点
    /// </summary>
    public List<string> BoneNames = new List<string>();
    /// <summary>
    /// 武器需要绑定的特效列表
    /// </summary>
    public List<GameObject> WeaponEffects = new List<GameObject>();
    #endregion

    #region Private Fields
    /// <summary>
    /// 武器绑定的骨骼根节点，一般为Bip01
    /// </summary>
    Transform BoneRoot;

    
    /// <summary>
    /// 武器模型对应的特效名缓存
    /// </summary>
    public List<string> EffectNameList = new List<string>();
    /// <summary>
    /// 武器模型对应的特效绑定骨骼名缓存
    /// </summary>
    public List<string> ParentBoneNameList = new List<string>();
    /// <summary>
    /// 武器模型对应的特效的位置缓存
    /// </summary>
    public List<Vector3> PositionList = new List<Vector3>();
    /// <summary>
    /// 武器模型对应的特效的旋转缓存
    /// </summary>
    public List<Vector3> RotationList = new List<Vector3>();
    /// <summary>
    /// 对应role装备节点的根节点的名字
    /// </summary>
    public string RootName = "Bip01";
    #endregion


    // Use this for initialization
	void Start () {
	}

    /// <summary>
    /// 初始化武器
    /// </summary>
    public void Initialize()
    {
        if (transform.parent != null)
        {
            SetWeapon();
            SetEffect();

            // This runs after SetEffect because FindEffectObject looks up templates in
            // WeaponEffects; only the instantiated copies are meant to remain.
            for (int i = 0; i < WeaponEffects.Count; i++)
            {
                Destroy(WeaponEffects[i]);
            }
        }
    }

    /// <summary>
    /// 加特效
    /// </summary>
    public void AddEffect(string EffectName, string ParentBoneName, Vector3 Position, Vector3 Rotation)
    {
        EffectNameList.Add(EffectName);
        ParentBoneNameList.Add(ParentBoneName);
        PositionList.Add(Position);
        RotationList.Add(Rotation);
    }
    #region private function ctrl

    private void SetWeapon()
    {
        SkinnedMeshRenderer Mesh = GetComponent<SkinnedMeshRenderer>();
        if (Mesh == null)
            return;

        // With no bone names, BoneRoot stays unset, so SetEffect also returns without placing any
        // effects.
        if (BoneNames.Count <= 0)
            return;

        if (transform.parent != null)
        {
            // The results include the weapon's own renderer, so it is skipped; the first other
            // renderer found supplies its local bounds.
            SkinnedMeshRenderer[] Meshs = transform.parent.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int k = 0; k < Meshs.Length; k++)
            {
                if (Meshs[k] != Mesh)
                {
                    Mesh.localBounds = Meshs[k].localBounds;
                    break;
                }
            }
            // If the root is not found, BoneRoot is left null and the method stops before using
            // it; SetEffect then skips all effects.
            if (!FindTransform(transform.parent, RootName, out BoneRoot))//这里的这个确定是必要的，否则会出问题
                return;
        }
        else
        {
            return;
        }

        transform.localPosition = BoneRoot.localPosition;
        transform.localRotation = Quaternion.Euler(Vector3.zero);

        List<Transform> Bones = new List<Transform>();
        Transform bone;
        // Names that are not found are dropped, so the bones array can be shorter than BoneNames:
        // if the second of three names is missing, the third bone moves to index 1.
        for (int i = 0; i < BoneNames.Count; i++)
        {
            if (FindTransform(BoneRoot, BoneNames[i], out bone))
            {
                Bones.Add(bone);
            }
        }
        Mesh.bones = Bones.ToArray();
        Mesh.rootBone = BoneRoot;
    }

    private void SetEffect()
    {
        if (BoneRoot == null)
            return;
        for (int i = 0; i < EffectNameList.Count; i++)
        {
            GameObject Eft = FindEffectObject(EffectNameList[i]);
            if (Eft == null)
                continue;
            // The template found by name is copied, and the copy is what gets parented; the
            // template itself is destroyed later in Initialize.
            Eft = (GameObject)GameObject.Instantiate(Eft);
            Transform ParentBone = null;
            if (!FindTransform(BoneRoot, ParentBoneNameList[i], out ParentBone))
                continue;
            Eft.transform.parent = ParentBone;
            Eft.transform.localPosition = PositionList[i];
            Eft.transform.localRotation = Quaternion.Euler(RotationList[i]);
        }
    }

    protected GameObject FindEffectObject(string Name)
    {
        for (int i = 0; i < WeaponEffects.Count; i++)
        {
            if (WeaponEffects[i] != null && WeaponEffects[i].name == Name)
                return WeaponEffects[i];
        }
        return null;
    }

    /// <summary>
    /// Depth-first search that tests the node itself first and returns the first match in child
    /// order; child is null when nothing matches.
    /// </summary>
    protected bool FindTransform(Transform Node, string name, out Transform child)
    {
        if (Node.name == name)
        {
            child = Node;
            return true;
        }
        for (int i = 0; i < Node.childCount; i++)
        {
            child = Node.GetChild(i);
            // A direct child whose name matches returns at once; otherwise the recursive call
            // writes any deeper match into child.
            if (child.name == name || FindTransform(child, name, out child))
            {
                return true;
            }
        }
        child = null;
        return false;
    }
    #endregion

}
