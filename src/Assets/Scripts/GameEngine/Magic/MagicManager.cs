/*
 * Pools magic GameObjects keyed by an integer ID under one root object. AddMagic returns the live
 * object for an ID if it has one; otherwise it reuses a deactivated object from the recovery list
 * or creates one with a MagicController, then records it in both MagicDict and MagicList.
 * RemoveMagic and RecoverAllMagics deactivate objects and put them back in the recovery list,
 * while Clear destroys the root's children and empties all three collections. Start must run
 * before any object is created, because new objects are parented to MagicRoot.
 */
namespace GameEngine {
	using UnityEngine;
	using System.Collections.Generic;

	public static class MagicManager {
			
		public static Dictionary<int, GameObject> MagicDict = new Dictionary<int, GameObject>();
		public static List<GameObject> MagicList = new List<GameObject>();
		private static List<GameObject> recoverableList = new List<GameObject>();
		public static GameObject MagicRoot = null;
        
		public static void Start()
		{
			MagicRoot = new GameObject("Magics");
			MagicRoot.transform.position = Vector3.zero;
		}
		
		public static GameObject AddMagic(int MagicID)
		{
			GameObject objPrefab = null;
			// An ID that is already live returns the same object without resetting it.
			if(MagicDict.TryGetValue(MagicID, out objPrefab))
			{
				return objPrefab;
			}
			objPrefab = FindRecoverMagic();

			if(objPrefab == null)
			{
				objPrefab = new GameObject();
				objPrefab.transform.parent = MagicRoot.transform;
				objPrefab.AddComponent<MagicController>().Initialize(MagicID);
			}
			else 
			{
				// Reused objects already carry a MagicController, so Reset rebinds it to the new
				// ID instead of adding another component.
				objPrefab.GetComponent<MagicController>().Reset(MagicID);
				objPrefab.SetActive(true);
			}
			
            if(objPrefab != null)
            {
                objPrefab.name = MagicID.ToString();
				// The TryGetValue check at the top keeps Dictionary.Add from meeting a duplicate
				// ID.
				MagicDict.Add(MagicID, objPrefab);
				MagicList.Add(objPrefab);
            }
			
			return objPrefab;
		}
		
		public static void RemoveMagic(int MagicID)
		{
			GameObject objPrefab = null;
			MagicDict.TryGetValue(MagicID, out objPrefab);
			if(objPrefab != null)
			{
				MagicDict.Remove(MagicID);
				MagicList.Remove(objPrefab);
				objPrefab.SetActive(false);
				RecoverMagic(objPrefab);
			}
		}
		
		public static void RecoverAllMagics()
		{
			GameObject objPrefab = null;
			for(int i = 0; i < MagicList.Count; i++)
			{
				objPrefab = MagicList[i];
				if(objPrefab != null)
				{
					objPrefab.SetActive(false);
					RecoverMagic(objPrefab);
				}
			}
			
			// The collections are cleared only after the loop, so the loop's indexing is not
			// disturbed.
			MagicDict.Clear();
			MagicList.Clear();
		}
		
		public static GameObject FindMagic(int MagicID)
		{
			GameObject objPrefab = null;
			MagicDict.TryGetValue(MagicID, out objPrefab);
			return objPrefab;
		}
		
		private static void RecoverMagic(GameObject Magic)
		{
			recoverableList.Add(Magic);
		}
		
		private static GameObject FindRecoverMagic()
		{
			GameObject objPrefab = null;
			for(int i = 0; i < recoverableList.Count; i++)
			{
				objPrefab = recoverableList[i];
				if(objPrefab != null)
				{
					// Null entries are skipped but left in the list.
					recoverableList.Remove(objPrefab);
					return objPrefab;
				}
			}
			
			return null;
		}		

        public static void CanelAllMagicAction()
        {
            GameObject magicobj = null;
            MagicController MagicCtr = null;
            // Actions are cancelled, but the objects stay registered and active.
            for (int i = 0; i < MagicList.Count; i++)
            {
                magicobj = MagicList[i];
                if (magicobj != null)
                {
                    MagicCtr = magicobj.GetComponent<MagicController>();
                    if (MagicCtr != null)
                        MagicCtr.CancelAction();
                }
            }
        }

		public static void Clear()
		{
			// Pooled inactive objects are still children of the root, so they are destroyed as
			// well.
			for(int i = 0; i < MagicRoot.transform.childCount; ++i )
			{
				Object.Destroy(MagicRoot.transform.GetChild(i).gameObject);
			}

			recoverableList.Clear();
			MagicDict.Clear();
			MagicList.Clear();
		}
	}
}
