/*
 * Keeps Unity objects in a name-keyed dictionary, each entry flagged with whether it survives a
 * partial clear. It offers lookups, first-wins adds, an add that extracts an object of a given
 * type from a downloaded asset bundle, and removal modes that differ in whether they unload or
 * destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;


namespace ResourceSpace
{
    public class TResourceList
    {
        /// <summary>
        /// Entry stored per name; Keeping decides whether it survives RemoveAllNoKeeping.
        /// </summary>
        private struct ResourceObject
        {
            public string Name;
            public Object Resource;
            public bool Keeping;
        }
        Dictionary<string, ResourceObject> TList = new Dictionary<string, ResourceObject>();

        public int Count
        {
            get { return TList.Count; }
        }
        /// <summary>
        /// On a miss the out value is null and the result false.
        /// </summary>
        public bool Get(string Name, out Object Out_Resource)
        {
            ResourceObject FindResult;
            if (TList.TryGetValue(Name, out FindResult))
            {
                Out_Resource = FindResult.Resource;
                return true;
            }
            Out_Resource = null;
            return false;
        }
        /// <summary>
        /// The result has one slot per requested name in the same order; a missing name leaves null
        /// in its slot and logs a warning.
        /// </summary>
        public Object[] ToArray(List<string> Names)
        {
            Object[] Result = new Object[Names.Count];
            for (int i = 0; i < Names.Count; i++)
            {
                if (!Get(Names[i], out Result[i]))
                {
                    Debug.LogWarning("Can't Find Material, Name:" + Names[i]);
                }
            }
            return Result;
        }
        /// <summary>
        /// First add wins: when the name is already present the result is false and the new object
        /// is not stored.
        /// </summary>
        public bool Add(string Name, Object New_Resource, bool Keeping)
        {
            if (TList.ContainsKey(Name))
            {
                return false;
            }
            ResourceObject NewNode;
            NewNode.Name = Name;
            NewNode.Resource = New_Resource;
            NewNode.Keeping = Keeping;
            TList.Add(Name, NewNode);
            return true;
        }
        /// <summary>
        /// Used by RemoveAllNoKeeping to put kept entries back.
        /// </summary>
        private bool Add(ResourceObject NodeToAdd)
        {
            if (TList.ContainsKey(NodeToAdd.Name))
            {
                return false;
            }
            TList.Add(NodeToAdd.Name, NodeToAdd);
            return true;
        }
        /// <summary>
        /// Returns the first bundle object whose runtime type equals ThisType exactly, so
        /// subclasses do not match, or null on a null or failed download or when nothing matches.
        /// If Name is already present, the object is still returned while the stored entry stays
        /// unchanged.
        /// </summary>
        public Object Add(string Name, WWW ThisWWW, bool Keeping, Type ThisType)
        {
            if (ThisWWW == null)
            {
                Debug.LogError("ThisWWW is null!!!");
            }
            else if (ThisWWW.error != null)
            {
                Debug.LogError(ThisWWW.error);
            }
            else
            {
                UnityEngine.Object[] Objects = ThisWWW.assetBundle.LoadAll();
                foreach (UnityEngine.Object Obj in Objects)
                {
                    if (Obj.GetType() == ThisType)
                    {
                        if (Obj != null)
                        {
                            this.Add(Name, Obj, Keeping);
                            return Obj;
                        }
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Unlike Remove, this also runs Resources.UnloadUnusedAssets after dropping the entry.
        /// </summary>
        public bool RemoveAsset(string Name)
        {
            if (TList.ContainsKey(Name))
            {
                TList.Remove(Name);
                Resources.UnloadUnusedAssets();
                return true;
            }
            return false;
        }
        public bool Remove(string Name)
        {
            if (TList.ContainsKey(Name))
            {
                TList.Remove(Name);
                return true;
            }
            return false;
        }
        public void RemoveAllAsset()
        {
            TList.Clear();
            Resources.UnloadUnusedAssets();
        }
        /// <summary>
        /// Rebuilds the dictionary from the entries flagged Keeping; it only drops references and
        /// runs no unload.
        /// </summary>
        public void RemoveAllNoKeeping()
        {
            List<ResourceObject> KeepingList = new List<ResourceObject>();
            foreach (KeyValuePair<string, ResourceObject> ThisObject in TList)
            {
                if (ThisObject.Value.Keeping)
                {
                    KeepingList.Add(ThisObject.Value);
                }
            }
            TList.Clear();
            for (int a = 0; a < KeepingList.Count; a++)
            {
                Add(KeepingList[a]);
            }
            KeepingList.Clear();
        }
        /// <summary>
        /// Drops references only, with no unload triggered.
        /// </summary>
        public void Clear()
        {
            TList.Clear();
        }
        /// <summary>
        /// DestroyImmediate with allowDestroyingAssets set to true destroys the objects themselves;
        /// the dictionary is then cleared and unused assets unloaded.
        /// </summary>
        public void EnforceRemoveAllAsset()
        {
            foreach (KeyValuePair<string, ResourceObject> ThisObject in TList)
            {
                UnityEngine.Object.DestroyImmediate(ThisObject.Value.Resource, true);
            }
            RemoveAllAsset();
        }
    }
}
