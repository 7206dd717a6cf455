/*
 * Manages the game's UI layer as static state: Start builds a root object and an orthographic
 * camera, and every scene prefab is later instantiated under that camera. Loading a scene takes
 * two steps. PrepareLoadGUIScene looks up the scene's catalog entry, queues its prefab, resources
 * and audio with ResourceManager, and parks a UIScene in LoadingSceneList. BeginLoadScene then
 * starts the load, and LoadGUISceneFinish moves the loaded prefabs and clips into name- and
 * ID-keyed caches, instantiates each pending scene and records it in UsingSceneList. A separate
 * path, LoadResource plus a polled Update, fetches prefabs on demand and defers requests made
 * while ResourceManager is busy. The destroy and clear methods free scene objects and cached
 * assets, and the getters return null for anything not cached.
 */
using GameEngine;
using UnityEngine;
using System.Collections.Generic;
using GUIGlobal;

namespace GUIBase
{
    //--------------------------------------------------
    public static class GUIConsole
    {
        /// <summary>
        /// These prefixes are joined to bare prefab and resource names when files are queued with
        /// ResourceManager; the caches below are keyed by the bare name, without the prefix.
        /// </summary>
        public const string UIScenePath = "UI/Scene/";  
        public const string UIResourcesPath = "UI/Resources/";
        public const string UIEnScenePath = "UI/Scene/";
        public const string UIEnResourcesPath = "UI/Resources/";
        /// <summary>
        /// Start creates this root; ClearAllSence destroys it, which also removes the camera and
        /// every scene instantiated under the camera.
        /// </summary>
        static private GameObject uiroot = null;
        /// <summary>
        /// Child of uiroot; every instantiated scene object is parented to its transform.
        /// </summary>
        static public GameObject uicamera = null;

        /// <summary>
        /// Scenes that are instantiated and alive, keyed by scene name; GUISceneExist, SceneLoaded
        /// and the destroy methods read it.
        /// </summary>
        static private Dictionary<string, UIScene> UsingSceneList = new Dictionary<string, UIScene>();
        /// <summary>
        /// Scenes prepared by PrepareLoadGUIScene whose files are queued but not yet instantiated;
        /// LoadGUISceneFinish empties it at the end.
        /// </summary>
        static private List<UIScene> LoadingSceneList = new List<UIScene>();

        /// <summary>
        /// Bare resource names queued for the current scene batch, so a name is queued once even if
        /// several pending scenes use it.
        /// </summary>
        static private List<string> LoadingResourceList = new List<string>();
        /// <summary>
        /// Cache of loaded prefabs keyed by bare resource name, shared by the scene path and the
        /// LoadResource path.
        /// </summary>
        static private Dictionary<string, GameObject> ResourcesList = new Dictionary<string, GameObject>();

        /// <summary>
        /// Audio IDs queued for the current scene batch; AudioList holds the loaded clips under the
        /// same IDs.
        /// </summary>
        static private List<int> LoadingAudioList = new List<int>();
        static private Dictionary<int, AudioClip> AudioList = new Dictionary<int, AudioClip>();

        /// <summary>
        /// Callback for the current scene batch; LoadGUISceneFinish fires it once and clears it.
        /// </summary>
        static private BeldeTo.NormalEvent OnAllLoadFinish;
        /// <summary>
        /// Set when BeginLoadScene cleared old scenes, so that LoadGUISceneFinish calls ReleaseAll
        /// once the new batch is in place.
        /// </summary>
        static private bool ClearResource = false;

        /// <summary>
        /// True from BeginLoadScene until its finish handler runs; a second BeginLoadScene in that
        /// span only logs a warning.
        /// </summary>
        static public bool Loading = false;

        static public List<string> FontList = new List<string>();

        #region Start

        /// <summary>
        /// Must run before any scene is loaded, because LoadGUISceneFinish and BuildSingleScene
        /// parent scenes to uicamera.
        /// </summary>
        static public void Start()
        {
            // Root.
            uiroot = new GameObject("UIRoot");
            // Layer 5 is Unity's built-in UI layer and one of the two layers the camera renders.
            uiroot.layer = 5;
            uiroot.AddComponent<UIRoot>();
            
            uiroot.AddComponent<ChangeScnen>();
            
            uiroot.AddComponent<UIText>();

            UIRoot r = uiroot.GetComponent<UIRoot>();
            r.scalingStyle = UIRoot.Scaling.Constrained;
            r.fitHeight = false;
            r.fitWidth = false;
            r.manualWidth = 1024;
            r.manualHeight = 576;
            
            // GUI Camera.
            uicamera = new GameObject("UICamera");
            uicamera.AddComponent<Camera>();

            Camera c = uicamera.GetComponent<Camera>();
            c.clearFlags = CameraClearFlags.Nothing;
            c.orthographic = true;
            c.orthographicSize = 1;
            // Orthographic with size 1 and clip planes from -2 to 2, so only objects within 2
            // units of the camera along its view axis are drawn.
            c.nearClipPlane = -2f;
            c.farClipPlane = 2f;
            uicamera.AddComponent<UICamera>();

            // The mask 1<<5 plus 1<<9 selects layers 5 and 9 only; objects on any other layer are
            // not drawn by this camera.
            uicamera.camera.cullingMask = (1<<5)+(1<<9);
            uicamera.camera.clearFlags = CameraClearFlags.Skybox;
            uicamera.camera.backgroundColor = Color.black;
            uicamera.camera.clearFlags = CameraClearFlags.Skybox;
            uicamera.camera.backgroundColor = Color.black;
            // With the camera parented to the root, destroying uiroot also removes the camera and
            // all scenes under it.
            uicamera.transform.parent = uiroot.transform;
        }

        #endregion
        #region Scene

        /// <summary>
        /// Scans the keys one by one and gives the same answer as the ContainsKey check in
        /// SceneLoaded.
        /// </summary>
        static public bool GUISceneExist(string SceneName)
        {
            foreach (KeyValuePair<string, UIScene> kvp in UsingSceneList)
            {
                if (kvp.Key == SceneName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only queues work; nothing is loaded until BeginLoadScene runs, so several scenes can be
        /// prepared first and then load as one batch.
        /// </summary>
        static public void PrepareLoadGUIScene(string SceneName)
        {
            // Scenes that are already instantiated are skipped with a warning.
            if (GUISceneExist(SceneName))
            {
                Debug.LogWarning("UIScene is Exist, name:" + SceneName);
                return;
            }

            UISceneInfo Info = UISceneList.FindScene(SceneName);
            if (Info == null)
            {
                Debug.LogError("Can't find UIScene! Name: " + SceneName);
                return;
            }

            List<string> loadlist = new List<string>();
            // The fighting scene also needs the current map's minimap. Its name is looked up from
            // UIGlobal.MapID, stored in UIGlobal and appended to Info.UseResource. Info is the
            // catalog's own UISceneInfo object, so the catalog entry gains the name too.
            if (SceneName == "UIFightingScene")
            {
                GUIGlobal.UIGlobal.MiniMapName = Game.MapList.FindMap(GUIGlobal.UIGlobal.MapID).MiniMapName;
                Info.UseResource.Add(GUIGlobal.UIGlobal.MiniMapName);
            }

            // The scene prefab is always queued. A resource is queued only if it is neither cached
            // nor already queued by another pending scene, and its bare name is recorded for
            // LoadGUISceneFinish.
            loadlist.Add(UIScenePath + Info.ScenePrefabName);
            for (int i = 0; i < Info.UseResource.Count; i++)
            {
                if (!ResourcesList.ContainsKey(Info.UseResource[i])&&
                    !LoadingResourceList.Contains(Info.UseResource[i]))
                {
                    loadlist.Add(UIResourcesPath + Info.UseResource[i]);
                    LoadingResourceList.Add(Info.UseResource[i]);
                }
            }

            // Prefabs and audio are sent as two lists because they carry different ResourceType
            // values.
            ResourceManager.sharedManager.AddFileList(loadlist, ResourceType.RT_Prefab, false);
            loadlist = new List<string>();

            for (int i = 0; i < Info.UseAudio.Count; i++)
            {
                if (!AudioList.ContainsKey(Info.UseAudio[i]) &&
                    !LoadingAudioList.Contains(Info.UseAudio[i]))
                {
                    // Audio file paths come from AudioManager by ID; the IDs are tracked
                    // separately so that LoadGUISceneFinish can fetch the clips by ID.
                    loadlist.Add(AudioManager.GetAudioPath(Info.UseAudio[i]));
                    LoadingAudioList.Add(Info.UseAudio[i]);
                }
            }
            ResourceManager.sharedManager.AddFileList(loadlist, ResourceType.RT_Audio, false);

            // The UIScene shares Info by reference, so later changes to its resource list or
            // Keeping flag also change the catalog entry.
            UIScene NewScene = new UIScene(Info);
            LoadingSceneList.Add(NewScene);
        }

        /// <summary>
        /// Adds a resource to a scene that is prepared but not yet loaded; if no pending scene has
        /// that name, the call does nothing.
        /// </summary>
        static public void AddResource(string SceneName, string ResourceName, BeldeTo.NormalEvent FinishEvent)
        {
            bool Find = false;
            for (int i = 0; i < LoadingSceneList.Count; i++)
            {
                if (LoadingSceneList[i].Name == SceneName)
                {
                    LoadingSceneList[i].SceneInfo.UseResource.Add(ResourceName);
                    Find = true;
                    break;
                }
            }
            if (Find)
            {
                // Queued without the cache checks that PrepareLoadGUIScene makes; if the name was
                // already cached, LoadGUISceneFinish logs it and keeps the existing entry.
                LoadingResourceList.Add(ResourceName);
                ResourceManager.sharedManager.AddLoadFile(UIResourcesPath + ResourceName, ResourceType.RT_Prefab, false);
            }
        }

        /// <summary>
        /// This overload keeps any callback stored earlier, since a null OnFinish never overwrites
        /// OnAllLoadFinish.
        /// </summary>
        static public void BeginLoadScene(bool ClearOldScene)
        {
            BeginLoadScene(ClearOldScene, null);
        }

        static public void BeginLoadScene(bool ClearOldScene, BeldeTo.NormalEvent OnFinish)
        {
            if (Loading)
            {
                Debug.LogWarning("Already Loading UIScene!");
                return;
            }
            if (OnFinish != null)
            {
                OnAllLoadFinish = OnFinish;
            }
            // Clearing happens before the load starts. ClearScene protects the resources of scenes
            // already in LoadingSceneList, so PrepareLoadGUIScene must be called for the new
            // scenes first; otherwise cached resources they reuse would be destroyed.
            if (ClearOldScene)
            {
                ClearScene();
                ClearResource = true;
            }
            Loading = true;
            // ResourceManager loads everything queued so far and then calls LoadGUISceneFinish.
            ResourceManager.sharedManager.StartLoadRescource(LoadGUISceneFinish);
        }

        /// <summary>
        /// Runs once the batch has loaded. It fills the caches, instantiates the pending scenes,
        /// then resets state and fires the callback, in that order.
        /// </summary>
        static private void LoadGUISceneFinish()
        {
            for (int i = 0; i < LoadingResourceList.Count; i++)
            {
                GameObject t = ResourceManager.sharedManager.GetPrefab(LoadingResourceList[i]);
                if (t != null)
                {
                    // A name can be queued while it is already cached, for example through
                    // AddResource; the first cached prefab is kept and the duplicate is only
                    // logged.
                    if (ResourcesList.ContainsKey(LoadingResourceList[i]))
                    {
                        Debug.Log("Loading Already Loaded Resource:" + LoadingResourceList[i]);
                    }
                    else
                    {
                        ResourcesList.Add(LoadingResourceList[i], t);
                    }
                }
                else
                {
                    Debug.LogError("Can't find UI Resource:" + LoadingResourceList[i]);
                }
            }
            // Cleared even for names that failed, so a failed resource is not retried by the next
            // batch.
            LoadingResourceList.Clear();

            for (int i = 0; i < LoadingAudioList.Count; i++)
            {
                AudioClip resclip = AudioManager.GetAudio(LoadingAudioList[i]);
                if (resclip != null)
                {
                    // Dictionary.Add throws for an ID that is already present; the checks in
                    // PrepareLoadGUIScene keep cached IDs out of the queue.
                    AudioList.Add(LoadingAudioList[i], resclip);
                }
                else
                {
                    Debug.LogError("Can't find UI Audio:" + LoadingAudioList[i]);
                }
            }
            LoadingAudioList.Clear();

            foreach (UIScene scene in LoadingSceneList)
            {
                // The prefab is looked up by scene name. If it is missing, the scene is logged and
                // is neither instantiated nor recorded, but it is still dropped from
                // LoadingSceneList below.
                GameObject go = ResourceManager.sharedManager.GetPrefab(scene.Name);
                if (go == null)
                {
                    Debug.Log("ScenePrefab is null! :" + scene.Name);
                    continue;
                }
                // Deactivating the prefab first makes the clone start inactive, so its components
                // stay disabled until resources are bound. The loaded prefab asset is then
                // destroyed, leaving only the clone.
                go.SetActive(false);
                GameObject sceneobject = (GameObject)GameObject.Instantiate(go);
                GameObject.DestroyImmediate(go, true);
                sceneobject.name = scene.Name;

                // Scenes live under the UI camera. Scale is reset because assigning a parent keeps
                // the world scale, which would otherwise carry the parent's scale into localScale.
                sceneobject.transform.parent = uicamera.transform;
                sceneobject.transform.localScale = Vector3.one;

                UIResourceInfoRoot infoRoot = sceneobject.GetComponent<UIResourceInfoRoot>();
                // Runs while the clone is still inactive, so it completes before SetActive(true)
                // enables the scene's components.
                infoRoot.LoadResource();
                sceneobject.SetActive(true);
                scene.SceneObject = sceneobject;
                // Add throws if the name is already present; the existence check in
                // PrepareLoadGUIScene keeps loaded scenes out of the pending list.
                UsingSceneList.Add(scene.Name, scene);
            }

            string SceneNameString = string.Empty; 
            for (int i = 0; i < LoadingSceneList.Count; i++)
            {
                SceneNameString += LoadingSceneList[i].Name + ", ";
            }
            LoadingSceneList.Clear();

            UIGlobal.GameLoadEnd();

            // ReleaseAll runs only after a clearing load, once the new prefabs have been
            // instantiated and cached.
            if (ClearResource)
            {
                ClearResource = false;
                ResourceManager.sharedManager.ReleaseAll();
            }

            // Reset before the callback runs, so the callback can start another BeginLoadScene.
            Loading = false;
            if (GetFont("UIFont1") != null)
            {
            }

            if (OnAllLoadFinish != null)
            {
                // The field is cleared before the call, so a callback stored by a nested
                // BeginLoadScene inside the handler is not wiped.
                BeldeTo.NormalEvent finishevent = OnAllLoadFinish;
                OnAllLoadFinish = null;
                finishevent();
            }
        }

        /// <summary>
        /// Instantiates a scene at once from an already-loaded prefab, outside the batch lists. The
        /// scene is not recorded in UsingSceneList, so GUISceneExist and the destroy methods do not
        /// see it.
        /// </summary>
        static public void BuildSingleScene(string SceneName, List<string> ResourceName, BeldeTo.NormalEvent BuildFinish)
        {
            GameObject go = ResourceManager.sharedManager.GetPrefab(SceneName);
            if (go == null)
            {
                Debug.Log("ScenePrefab is null! :" + SceneName);
                return;
            }
            go.SetActive(false);
            GameObject sceneobject = (GameObject)GameObject.Instantiate(go);
            GameObject.DestroyImmediate(go, true);
            sceneobject.name = SceneName;
            
            sceneobject.transform.parent = uicamera.transform;
            sceneobject.transform.localScale = Vector3.one; 

	  		// Each listed name is cached under its own name; Dictionary.Add throws for a name
	  		// already cached, so only new names may be passed.
	  		for(int i=0;i<ResourceName.Count;i++)
            {
				GameObject SceneClone = ResourceManager.sharedManager.GetPrefab(ResourceName[i]);
				ResourcesList.Add(ResourceName[i], SceneClone);
			}

			UIResourceInfoRoot infoRoot = sceneobject.GetComponent<UIResourceInfoRoot>();
			infoRoot.LoadResource();
            sceneobject.SetActive(true);
            // BuildFinish runs before the method returns; if the scene prefab is missing, the
            // method returns early without calling it.
            if (BuildFinish != null)
            {
                BuildFinish();
            }
        }

        #endregion

        #region Resource

        /// <summary>
        /// Requests made while ResourceManager was busy, as names and their callbacks, waiting for
        /// Update to start them as one batch.
        /// </summary>
        static private List<string> PreapareLoadingList = new List<string>();
        static private List<BeldeTo.NormalEvent> PreapareLoadingFinishEventList = new List<BeldeTo.NormalEvent>();    

        /// <summary>
        /// Snapshot of the batch that Update started, read by PrepareResLoadFinish.
        /// </summary>
        static private List<string> LoadingList = new List<string>();
        static private List<BeldeTo.NormalEvent> LoadingFinishEventList = new List<BeldeTo.NormalEvent>();    

        /// <summary>
        /// Starts the deferred batch only when requests are waiting and ResourceManager is idle, so
        /// it has to be polled until then.
        /// </summary>
        static public void Update()
        {
            if (PreapareLoadingList.Count > 0 && !ResourceManager.sharedManager.IsLoading)
            {
                LoadingList.Clear();
                LoadingFinishEventList.Clear();
                
                // Requests are copied before the pending lists are cleared, so requests that
                // arrive while this batch loads wait for the next one instead of being lost.
                LoadingList.AddRange(PreapareLoadingList);
                LoadingFinishEventList.AddRange(PreapareLoadingFinishEventList);

                for (int i = 0; i < PreapareLoadingList.Count; i++)
                {
                    ResourceManager.sharedManager.AddLoadFile(UIResourcesPath + PreapareLoadingList[i], ResourceType.RT_Prefab, false);
                }
                PreapareLoadingList.Clear();
                PreapareLoadingFinishEventList.Clear();
                ResourceManager.sharedManager.StartLoadRescource(PrepareResLoadFinish);
            }
        }

        static private void PrepareResLoadFinish()
        {
            // A name that is already cached keeps its first prefab.
            for (int i = 0; i < LoadingList.Count; i++)
            {
                GameObject t = ResourceManager.sharedManager.GetPrefab(LoadingList[i]);
                if (!ResourcesList.ContainsKey(LoadingList[i]))
                {
                    ResourcesList.Add(LoadingList[i], t);
                }
            }

            // Callbacks run from a copy so the list can change while they execute; the batch lists
            // are cleared only afterwards.
            List<BeldeTo.NormalEvent> callEvent = new List<BeldeTo.NormalEvent>();
            callEvent.AddRange(LoadingFinishEventList);
            for (int i = 0; i < callEvent.Count; i++)
            {
                if (callEvent[i] != null) callEvent[i]();
            }

            LoadingList.Clear();
            LoadingFinishEventList.Clear();
        }

        /// <summary>
        /// Holds the one direct load started by LoadResource(string, ...). Only one can be in
        /// flight, because a call made while ResourceManager is busy is deferred instead.
        /// </summary>
        static private string LoadingResourceName;
        static private BeldeTo.NormalEvent ResLoadFinishEvent;

        /// <summary>
        /// The caller's list is stored by reference, not copied, so it must not change before
        /// ResourceListLoadFinish runs.
        /// </summary>
        static private List<string> LoadingResourceNList;
        static private BeldeTo.NormalEvent ResListLoadFinishEvent;

        /// <summary>
        /// A cached name completes at once and calls FinishEvent before returning. If the loader is
        /// busy, the request is deferred to Update; otherwise the prefab is loaded directly and
        /// ResourceLoadFinish caches it.
        /// </summary>
        static public void LoadResource(string ResourceName, BeldeTo.NormalEvent FinishEvent)
        {
            if (ResourcesList.ContainsKey(ResourceName))
            {
                if (FinishEvent != null) FinishEvent();
                return;
            }

            if (ResourceManager.sharedManager.IsLoading)
            {
                PreapareLoadingList.Add(ResourceName);
                PreapareLoadingFinishEventList.Add(FinishEvent);
                return;
            }
            LoadingResourceName = ResourceName;
            ResLoadFinishEvent = FinishEvent;
            ResourceManager.sharedManager.AddLoadFile(UIResourcesPath + ResourceName, ResourceType.RT_Prefab, false);
            ResourceManager.sharedManager.StartLoadRescource(ResourceLoadFinish);
        }

        static public void LoadResource(List<string> ResourceNameList, BeldeTo.NormalEvent FinishEvent)
        {
            // An empty list returns at once without calling FinishEvent.
            if (ResourceNameList.Count == 0)
            {
                return;
            }
            // While the loader is busy, only uncached names are deferred, with one callback entry
            // for the whole list.
            if (ResourceManager.sharedManager.IsLoading)
            {
                for (int i = 0; i < ResourceNameList.Count; i++)
                {
	            	string ResourceName = ResourceNameList[i];
	                if (ResourcesList.ContainsKey(ResourceName))
	                {
	                    continue;
	                }
	                PreapareLoadingList.Add(ResourceName);
				}
                PreapareLoadingFinishEventList.Add(FinishEvent);
                return;
            }
            // Cached names are skipped when queuing but stay in the stored list. For example, with
            // ["a","b"] and "a" cached, only "b" is loaded, and ResourceListLoadFinish skips "a"
            // through the same ContainsKey check.
            for (int i = 0; i < ResourceNameList.Count; i++)
            {
            	string ResourceName = ResourceNameList[i];
                if (ResourcesList.ContainsKey(ResourceName))
                {
                    continue;
                }
				ResourceManager.sharedManager.AddLoadFile(UIResourcesPath + ResourceName, ResourceType.RT_Prefab, false);
            }
            ResListLoadFinishEvent = FinishEvent;
            LoadingResourceNList = ResourceNameList;
            ResourceManager.sharedManager.StartLoadRescource(ResourceListLoadFinish);
        }

        static private void ResourceListLoadFinish()
        {
            for (int i = 0; i < LoadingResourceNList.Count; i++)
            {
                GameObject t = ResourceManager.sharedManager.GetPrefab(LoadingResourceNList[i]);
                
                if (!ResourcesList.ContainsKey(LoadingResourceNList[i]))
                {
                    ResourcesList.Add(LoadingResourceNList[i], t);
                }
            }

            if (ResListLoadFinishEvent != null)
            {
                // Cleared before the call, so a list load started inside the callback keeps its
                // own callback.
                BeldeTo.NormalEvent finishevent = ResListLoadFinishEvent;
                ResListLoadFinishEvent = null;
                finishevent();
            }
        }

        /// <summary>
        /// Caches the single prefab under its bare name and fires the stored callback once.
        /// </summary>
        static private void ResourceLoadFinish()
        {
            GameObject t = ResourceManager.sharedManager.GetPrefab(LoadingResourceName);
            ResourcesList.Add(LoadingResourceName, t);
            if (ResLoadFinishEvent != null)
            {
                BeldeTo.NormalEvent finishevent = ResLoadFinishEvent;
                ResLoadFinishEvent = null;
                finishevent();
            }
        }

        #endregion

        #region Destroy
        
        /// <summary>
        /// Keeping lives on the UISceneInfo that is shared with the catalog, so setting it also
        /// affects later loads of this scene. Removing and re-adding the same key leaves the
        /// dictionary contents unchanged.
        /// </summary>
        static public void ChangeSceneKeeping(string Name,bool Keeping)
        {
            foreach (KeyValuePair<string, UIScene> kvp in UsingSceneList)
            {
                if (kvp.Key == Name)
                {
                    UIScene Scene = kvp.Value;
                    Scene.SceneInfo.Keeping = Keeping;
                    UsingSceneList.Remove(Name);
                    UsingSceneList.Add(Name, Scene);
                    // This break is required: the dictionary changed during the enumeration, and
                    // another step of the foreach would throw.
                    break;
                }
            }
        }

        static public bool SceneLoaded(string Name)
        {
            return UsingSceneList.ContainsKey(Name);
        }

        /// <summary>
        /// Immediate version of DestroyScene: the scene object and, if requested, its resources and
        /// clips are destroyed at once, including their assets.
        /// </summary>
        static public void EnforceDestroyScene(string Name, bool EnforceDestroyResource)
        {
            UIScene Scene = null;
            UsingSceneList.TryGetValue(Name, out Scene);
            if (Scene != null)
            {
                // The scene is removed first, so the check below counts only other live scenes as
                // still using a resource.
                UsingSceneList.Remove(Name);
                MonoBehaviour.DestroyImmediate(Scene.SceneObject, true);

                if (EnforceDestroyResource)
                {
                    GameObject t;
                    AudioClip audiot;
                    string ResourceName;
                    int AudioID;
                    // A resource survives if any remaining scene lists it; for example, if scenes
                    // A and B both use atlas X, destroying A leaves X cached. An atlas has its
                    // texture and material destroyed before the atlas object.
                    for (int i = 0; i < Scene.SceneInfo.UseResource.Count; i++)
                    {
                        bool IsExist = false;
                        ResourceName = Scene.SceneInfo.UseResource[i];
                        foreach (KeyValuePair<string, UIScene> kvp in UsingSceneList)
                        {
                            if (kvp.Value.SceneInfo.UseResource.Contains(ResourceName))
                            {
                                IsExist = true;
                            }
                        }
                        if (!IsExist)
                        {
                            ResourcesList.TryGetValue(ResourceName, out t);
                            if (t != null)
                            {
                                if (t.GetComponent<UIAtlas>())
                                {
                                    MonoBehaviour.DestroyImmediate(t.GetComponent<UIAtlas>().spriteMaterial.mainTexture, true);
                                    MonoBehaviour.DestroyImmediate(t.GetComponent<UIAtlas>().spriteMaterial, true);
                                }

                                ResourcesList.Remove(ResourceName);
                                MonoBehaviour.DestroyImmediate(t, true);
                            }
                            else
                            {
                                Debug.LogWarning("Can't find UIResource, name:" + ResourceName);
                            }
                        }
                    }
                    // Clips are destroyed without checking whether other scenes still list them.
                    for (int i = 0; i < Scene.SceneInfo.UseAudio.Count; i++)
                    {
                        AudioID = Scene.SceneInfo.UseAudio[i];
                        AudioList.TryGetValue(AudioID, out audiot);
                        if (audiot != null)
                        {
                            MonoBehaviour.DestroyImmediate(audiot, true);
                            AudioList.Remove(AudioID);
                        }
                        else
                        {
                            Debug.LogWarning("Can't find UIAudio, ID:" + AudioID);
                        }
                    }
                }
            }
            else
            {
                Debug.LogWarning("Can't find UIScene, name:" + Name);
            }
        }
        
        
        /// <summary>
        /// Deferred version of EnforceDestroyScene: objects are destroyed at the end of the frame
        /// and atlas textures and materials after 5 seconds, with the same cache bookkeeping.
        /// </summary>
        static public void DestroyScene(string Name, bool EnforceDestroyResource)
        {
            UIScene Scene = null;
            UsingSceneList.TryGetValue(Name, out Scene);
            if (Scene != null)
            {
                UsingSceneList.Remove(Name);
                MonoBehaviour.Destroy(Scene.SceneObject);
                
                if (EnforceDestroyResource)
                {
                    GameObject t;
                    AudioClip audiot;
                    string ResourceName;
                    int AudioID;
                    for (int i = 0; i < Scene.SceneInfo.UseResource.Count; i++)
                    {
                        bool IsExist = false;
                        ResourceName = Scene.SceneInfo.UseResource[i];
                        foreach (KeyValuePair<string, UIScene> kvp in UsingSceneList)
                        {
                            if (kvp.Value.SceneInfo.UseResource.Contains(ResourceName))
                            {
                                IsExist = true;
                            }
                        }
                        if (!IsExist)
                        {
                            ResourcesList.TryGetValue(ResourceName, out t);
                            if (t != null)
                            {
                                if (t.GetComponent<UIAtlas>())
                                {
                                    MonoBehaviour.Destroy(t.GetComponent<UIAtlas>().spriteMaterial.mainTexture, 5.0f);
                                    MonoBehaviour.Destroy(t.GetComponent<UIAtlas>().spriteMaterial, 5.0f);
                                }

                                ResourcesList.Remove(ResourceName);
                                MonoBehaviour.Destroy(t);
                            }
                            else
                            {
                                Debug.LogWarning("Can't find UIResource, name:" + ResourceName);
                            }
                        }
                    }
                    for (int i = 0; i < Scene.SceneInfo.UseAudio.Count; i++)
                    {
                        AudioID = Scene.SceneInfo.UseAudio[i];
                        AudioList.TryGetValue(AudioID, out audiot);
                        if (audiot != null)
                        {
                            MonoBehaviour.Destroy(audiot);
                            AudioList.Remove(AudioID);
                        }
                        else
                        {
                            Debug.LogWarning("Can't find UIAudio, ID:" + AudioID);
                        }
                    }
                }
            }
            else
            {
                Debug.LogWarning("Can't find UIScene, name:" + Name);
            }
        }

        /// <summary>
        /// Destroys one cached resource at once, without checking which scenes use it, and asks
        /// ResourceManager to release its path. Unknown names are ignored.
        /// </summary>
        static public void EnforceDestroyResource(string ResourceName)
        {
            GameObject t;
            if (ResourcesList.TryGetValue(ResourceName, out t))
            {
                ResourceManager.sharedManager.ReleaseAsset(UIResourcesPath + ResourceName);
                if (t.GetComponent<UIAtlas>())
                {
                    MonoBehaviour.DestroyImmediate(t.GetComponent<UIAtlas>().spriteMaterial.mainTexture, true);
                    MonoBehaviour.DestroyImmediate(t.GetComponent<UIAtlas>().spriteMaterial, true);
                }
                ResourcesList.Remove(ResourceName);
                MonoBehaviour.DestroyImmediate(t, true);
            }
        }

        /// <summary>
        /// Destroys every scene not flagged Keeping and every cached prefab that no kept or pending
        /// scene uses. Example: kept scene A uses X, unkept B uses X and Y, and pending C uses Z;
        /// then B and Y are destroyed, while X and Z stay.
        /// </summary>
        static private void ClearScene()
        {
            List<string> BanDeletePath = new List<string>();
            List<int> BanDeleteID = new List<int>();

            for (int i = 0; i < LoadingSceneList.Count; i++)
            {
                BanDeletePath.AddRange(LoadingSceneList[i].SceneInfo.UseResource);
                BanDeleteID.AddRange(LoadingSceneList[i].SceneInfo.UseAudio);
            }

            List<string> ready_to_delete = new List<string>();
            // Keys to delete are collected and removed after the loop, because a dictionary cannot
            // change during foreach.
            foreach (KeyValuePair<string, UIScene> kvp in UsingSceneList)
            {
                if (kvp.Value.SceneInfo.Keeping)
                {
                    BanDeletePath.AddRange(kvp.Value.SceneInfo.UseResource);
                    BanDeleteID.AddRange(kvp.Value.SceneInfo.UseAudio);
                }
                else
                {
                    MonoBehaviour.Destroy(kvp.Value.SceneObject);
                    ready_to_delete.Add(kvp.Key);
                }
            }

            for (int i = 0; i < ready_to_delete.Count; i++)
            {
                UsingSceneList.Remove(ready_to_delete[i]);
            }
            ready_to_delete.Clear();

            foreach (KeyValuePair<string, GameObject> resource in ResourcesList)
            {
                if (!BanDeletePath.Contains(resource.Key))
                {
                    ready_to_delete.Add(resource.Key);
                    // An atlas has its material and texture destroyed along with the prefab
                    // object.
                    if (resource.Value != null && resource.Value.GetComponent<UIAtlas>())
                    {
                        MonoBehaviour.DestroyImmediate(resource.Value.GetComponent<UIAtlas>().spriteMaterial.mainTexture, true);
                        MonoBehaviour.DestroyImmediate(resource.Value.GetComponent<UIAtlas>().spriteMaterial, true);
                    }
                    MonoBehaviour.DestroyImmediate(resource.Value, true);
                }
            }
            List<int> audio_to_delete = new List<int>();
            // Unused clips are only dropped from AudioList here; unlike the prefabs, they are not
            // destroyed.
            foreach (KeyValuePair<int, AudioClip> kvp in AudioList)
            {
                if (!BanDeleteID.Contains(kvp.Key))
                {
                    audio_to_delete.Add(kvp.Key);
                }
            }

            for (int i = 0; i < ready_to_delete.Count; i++)
            {
                ResourcesList.Remove(ready_to_delete[i]);
            }
            ready_to_delete.Clear();

            for (int i = 0; i < audio_to_delete.Count; i++)
            {
                AudioList.Remove(audio_to_delete[i]);
            }
            audio_to_delete.Clear();

            UIGlobal.OnClearSence();
        }

        /// <summary>
        /// Clears the pending list first, so ClearScene protects only the resources of Keeping
        /// scenes. The dictionaries are then emptied, dropping even kept scenes and their resources
        /// from the caches without destroying them.
        /// </summary>
        static public void ClearAllResouce()
        {
            LoadingSceneList.Clear();
            ClearScene();
            UsingSceneList.Clear();
            LoadingResourceList.Clear();
            ResourcesList.Clear();

            LoadingAudioList.Clear();
            AudioList.Clear();

            UIGlobal.OnClearSence();
            ResourceManager.sharedManager.ReleaseAll();
        }

        /// <summary>
        /// Full teardown: destroying uiroot removes the camera and every scene under it, while the
        /// caches are emptied without destroying their prefabs. uicamera still refers to the
        /// destroyed camera afterwards, so Start must run again before any scene loads.
        /// </summary>
        static public void ClearAllSence()
        {
            UIGlobal.theMessageBarControl = null;
            UIGlobal.TheLoadControl = null;

            UIGlobal.OnClearSence();

            UsingSceneList.Clear();
            LoadingSceneList.Clear();

            ResourcesList.Clear();

            LoadingAudioList.Clear();
            AudioList.Clear();
            LoadingResourceList.Clear();

            MonoBehaviour.Destroy(uiroot);
            ResourceManager.sharedManager.ReleaseAll();
        }

        #endregion

        #region PublicFunction

        /// <summary>
        /// The font, atlas and prefab lookups take the bare resource name and return null when it
        /// is not cached. GetFont and GetAtlas also return null when the cached object lacks the
        /// component.
        /// </summary>
        static public UIFont GetFont(string FontName)
        {
            GameObject go;
            if (ResourcesList.TryGetValue(FontName, out go))
            {
                UIFont font = (go.GetComponent<UIFont>());
                return font;
            }
            return null;
        }

        static public UIAtlas GetAtlas(string AtlasName)
        {
            GameObject go;
            if (ResourcesList.TryGetValue(AtlasName, out go))
            {
                return go.GetComponent<UIAtlas>();
            }
            return null;
        }

        static public GameObject GetUIPrefab(string PrefabName)
        {
            GameObject go;
            if (ResourcesList.TryGetValue(PrefabName, out go))
            {
                return go;
            }
            return null;
        }

        static public AudioClip GetUIAudio(int AudioID)
        {
            AudioClip audio;
            if (AudioList.TryGetValue(AudioID, out audio))
            {
                return audio;
            }
            return null;
        }

        #endregion
    }
}
