/*
 * Loads asset bundles one file at a time in a coroutine and caches the meshes, materials, prefabs,
 * textures, audio clips and assembled scene objects in name-keyed TResourceLists. Callers queue
 * files with AddLoadFile or AddFileList into a pending list, and StartLoadRescource only raises a
 * flag. On the next Update with no batch running, the pending list moves into LoadList, the batch
 * finish callbacks are handed over, and LoadRescource starts. The coroutine records each processed
 * file in AssetFileList, counts it and fires its own callback, then sets LoadFinish when LoadList
 * is empty so Update can reset the counters and fire the batch callbacks. Lookup methods read the
 * caches by name, and release methods drop entries using the resource names each file record
 * collected while loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ResourceSpace;
using BeldeTo;



namespace GameEngine
{
    /// <summary>
    /// Update must run every frame for queued work to start and for batch callbacks to fire, so the
    /// component has to be enabled on an active GameObject.
    /// </summary>
    public class ResourceManager : MonoBehaviour
    {
        public const string ActorResourcePath = "ActorResource/";
        public const string SceneResourcePath = "SceneResource/";
        /// <summary>
        /// Effect assets share the actor prefix, so both resolve to "ActorResource/".
        /// </summary>
        public const string EffectResourcePath = ActorResourcePath;
        public const string WeaponResourcePath = "WeaponResource/";

        /// <summary>
        /// Scene sub-paths are built by concatenation, e.g. the mesh path is "SceneResource/Mesh/".
        /// </summary>
        public const string SceneObjectMeshResourcePath = SceneResourcePath + "Mesh/";
        public const string SceneObjectMaterialResourcePath = SceneResourcePath + "Material/";

        public const string ScenePrefabResourcePath = SceneResourcePath + "Prefab/";
        public const string SceneFilePath = SceneResourcePath + "SceneFile/";

        /// <summary>
        /// Assigned in Awake, so it is null until an instance has woken, and each later instance
        /// that wakes replaces it.
        /// </summary>
        public static ResourceManager sharedManager = null;

        /// <summary>
        /// Files of the batch now being loaded; index 0 is the file the coroutine is working on,
        /// and it is removed only after it has been processed.
        /// </summary>
        private List<AssetFile> LoadList = new List<AssetFile>();
        /// <summary>
        /// Records of files already processed, successful or not; used to reject repeat requests
        /// and to look up which resource names to release.
        /// </summary>
        private List<AssetFile> AssetFileList = new List<AssetFile>();

        /// <summary>
        /// Name-keyed caches, one per kind, where the first object stored under a name wins;
        /// GameObjectList holds scene objects assembled here, while PrefabList holds GameObjects
        /// taken straight from bundles.
        /// </summary>
        private TResourceList PrefabList = new TResourceList();
        private TResourceList GameObjectList = new TResourceList();
        private TResourceList MeshList = new TResourceList();
        private TResourceList MaterialList = new TResourceList();
        private TResourceList TextureList = new TResourceList();
        private TResourceList AudioList = new TResourceList();

        //这个场景GameObject的Root
        private static GameObject SceneResourceRoot;

        /// <summary>
        /// Progress of the current download, copied from the WWW each frame.
        /// </summary>
        public float nowLoadProgress;
        /// <summary>
        /// Fraction of the batch done, NowLoadCount / AllLoadCount, or 1 when nothing is counted.
        /// </summary>
        public float AllLoadProgress;

        /// <summary>
        /// Batch callbacks for the running load, taken from PrepareListLoadFinishEvents when the
        /// batch starts.
        /// </summary>
        private NormalEvent LoadFinishEvents;
        /// <summary>
        /// Set by the coroutine when LoadList is drained and consumed by Update.
        /// </summary>
        private bool LoadFinish = false;

        /// <summary>
        /// Set by StartLoadRescource; a pending batch only starts on an Update frame where no load
        /// is running.
        /// </summary>
        private bool PrepareLoading = false;
        private List<AssetFile> PrepareLoadList = new List<AssetFile>();
        private NormalEvent PrepareListLoadFinishEvents;

        private WWW nowLoadWWW;
        private bool Loading = false;
        /// <summary>
        /// NowLoadCount counts files processed in this run; AllLoadCount counts files accepted by
        /// AddLoadFile since the last reset, including ones queued while a batch is running.
        /// </summary>
        private int NowLoadCount = 0;
        private int AllLoadCount = 0;
        private string mNowLoadAssetName = string.Empty;


        public int LoadListCount { get { return LoadList.Count; } }
        public bool IsLoading { get { return Loading; } }
        public string nowLoadAssetName { get { return mNowLoadAssetName; } }
        // Use this for initialization
        void Awake()
        {
            sharedManager = this;
            // Scene objects are parented under this inactive root, so they stay in the hierarchy
            // without being rendered or updated.
            SceneResourceRoot = new GameObject("SceneResourceRoot");
            SceneResourceRoot.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {
            if (nowLoadWWW != null)
            {
                nowLoadProgress = nowLoadWWW.progress;
            }
            // While a batch runs, progress is recomputed each frame; for example, 4 files counted
            // and 1 done gives 0.25.
            if (Loading)
            {
                if (AllLoadCount != 0)
                {
                    AllLoadProgress = (float)NowLoadCount / (float)AllLoadCount;
                }
                else
                {
                    AllLoadProgress = 1.0f;
                }
                // Counters are reset before the callbacks run, and Loading stays true until after
                // them, so a StartLoadRescource call made inside a callback is picked up on the
                // next frame once Loading is cleared.
                if (LoadFinish)
                {

                    NowLoadCount = 0;
                    AllLoadCount = 0;
                    AllLoadProgress = 1.0f;

                    // The delegate is detached before it is invoked, so the batch callbacks fire
                    // at most once and the field is null while they run.
                    if (LoadFinishEvents != null) { NormalEvent TempLoadFinishEvent = LoadFinishEvents; LoadFinishEvents = null; TempLoadFinishEvent(); }

                    Loading = false;
                    LoadFinish = false;
                }
            }
            else if (PrepareLoading)
            {
                // Starting a batch replaces LoadList with the pending list, so anything left in
                // LoadList, such as files from a stopped load, is dropped.
                LoadList.Clear();
                LoadList.AddRange(PrepareLoadList);
                PrepareLoadList.Clear();


                LoadFinishEvents = PrepareListLoadFinishEvents;
                PrepareListLoadFinishEvents = null;

                // Started by name so StopLoadRescource can stop it with the string form of
                // StopCoroutine.
                StartCoroutine("LoadRescource");
                Loading = true;
                PrepareLoading = false;
            }
        }

        /// <summary>
        /// Works through LoadList head first until it is empty, yielding on each download and
        /// choosing a path by the file's Type: RT_SceneObject builds a GameObject from separate
        /// mesh and material bundles, RT_Audio loads a clip, and every other type takes matching
        /// objects from one bundle.
        /// </summary>
        IEnumerator LoadRescource()
        {
            NowLoadCount = 0;
            Loading = true;
            while (LoadList.Count > 0)
            {
                AssetFile NowAssetFile = LoadList[0];
                mNowLoadAssetName = NowAssetFile.AssetName;
                // For scene objects, ResourcesNames must already hold the mesh bundle name at
                // index 0, followed by one material bundle name per renderer material; each is
                // loaded from "<name>.unity3d" only if its cache does not already have it.
                if (NowAssetFile.Type == ResourceType.RT_SceneObject)//整个直接加载
                {
                    GameObject TempGameObject = new GameObject(NowAssetFile.AssetName);
                    // Parented under the inactive root, so the assembled object stays hidden.
                    TempGameObject.transform.parent = SceneResourceRoot.transform;
                    Object TempMesh;
                    if (!MeshList.Get(NowAssetFile.ResourcesNames[0], out TempMesh))
                    {
                        nowLoadWWW = new WWW(FilePathContrller.GetWWWPath(NowAssetFile.ResourcesNames[0] + ".unity3d"));
                        yield return nowLoadWWW;
                        // Add returns the first bundle object whose type is exactly Mesh, or null
                        // when the download failed or nothing matched.
                        TempMesh = MeshList.Add(NowAssetFile.ResourcesNames[0], nowLoadWWW, NowAssetFile.Keeping, typeof(Mesh));
                        if (TempMesh == null)
                        {
                            Debug.LogError(NowAssetFile.AssetName + "'s Mesh is NULL");
                        }
                        else
                        {
                            // Unload(false) frees the bundle itself while the extracted mesh stays
                            // usable.
                            nowLoadWWW.assetBundle.Unload(false);
                        }
                        nowLoadWWW.Dispose();
                        nowLoadWWW = null;
                    }
                    TempGameObject.AddComponent<MeshFilter>().mesh = (Mesh)TempMesh;

                    // Slot i-1 holds the material named at ResourcesNames[i]; e.g. names [rock,
                    // mossA, mossB] give two materials, and a material that is not found leaves a
                    // null slot.
                    Material[] TempAllMaterials = new Material[NowAssetFile.ResourcesNames.Count - 1];
                    for (int i = 1; i < NowAssetFile.ResourcesNames.Count; i++)
                    {
                        Object TempMaterial = null;
                        if (!MaterialList.Get(NowAssetFile.ResourcesNames[i], out TempMaterial))
                        {
                            nowLoadWWW = new WWW(FilePathContrller.GetWWWPath(NowAssetFile.ResourcesNames[i] + ".unity3d"));
                            yield return nowLoadWWW;
                            TempMaterial = MaterialList.Add(NowAssetFile.ResourcesNames[i], nowLoadWWW, NowAssetFile.Keeping, typeof(Material));
                            if (TempMaterial == null)
                            {
                                Debug.LogError(NowAssetFile.AssetName + "'s Material is NULL");
                            }
                            else
                            {
                                nowLoadWWW.assetBundle.Unload(false);
                            }
                            nowLoadWWW.Dispose();
                            nowLoadWWW = null;
                        }
                        TempAllMaterials[i - 1] = (Material)TempMaterial;
                    }
                    TempGameObject.AddComponent<MeshRenderer>().materials = TempAllMaterials;
                    TempGameObject.GetComponent<MeshRenderer>().castShadows = false;
                    TempGameObject.GetComponent<MeshRenderer>().receiveShadows = false;

                    // Stored under the asset name so GetSceneGameObject and ReleaseAsset can find
                    // it.
                    GameObjectList.Add(NowAssetFile.AssetName, TempGameObject, NowAssetFile.Keeping);

                    AssetFileList.Add(LoadList[0]);

                }
                else if (NowAssetFile.Type == ResourceType.RT_Audio)
                {

                    // Audio names carry their own extension, so no ".unity3d" suffix is appended
                    // here.
                    nowLoadWWW = new WWW(FilePathContrller.GetWWWPath(NowAssetFile.AssetName));
                    nowLoadProgress = nowLoadWWW.progress;
                    yield return nowLoadWWW;

                    if (nowLoadWWW == null)
                    {
                        Debug.LogError("Load Resource: " + FilePathContrller.GetWWWPath(NowAssetFile.AssetName) + " failed!");
                    }
                    else if (nowLoadWWW.error != null)
                    {
                        // On error nothing is cached, but the file is still recorded, counted and
                        // given its callback below.
                        Debug.LogError(nowLoadWWW.error);
                        NGUIDebug.Log(nowLoadWWW.error);
                        nowLoadWWW = null;
                    }
                    else
                    {
                        string Extension = System.IO.Path.GetExtension(NowAssetFile.AssetName);
                        Object ThisObject;
                        if (Extension == ".unity3d")
                        {
                            Object[] objects = nowLoadWWW.assetBundle.LoadAll();
                            ThisObject = objects[0];
                        }
                        else
                        {
                            ThisObject = nowLoadWWW.audioClip;
                        }

                        if (ThisObject != null)
                        {

                            ResourceType NowObjectType;
                            //判断是什么类型的素材
                            if (ThisObject.GetType() == typeof(AudioClip))
                            { NowObjectType = ResourceType.RT_Audio; }
                            else
                            { NowObjectType = ResourceType.RT_Unknow; }

                            // The requested type is RT_Audio in this branch, so this only demotes
                            // objects whose exact type is not AudioClip.
                            if (NowObjectType != NowAssetFile.Type) { NowObjectType = ResourceType.RT_Unknow; }//如果不是这个类型的素材,跳过下面的添加

                            //根据素材的类型运行对应的添加方法
                            if (NowObjectType == ResourceType.RT_Audio)
                            {
                                // Cached under the file name with its extension, and that name is
                                // added to ResourcesNames so ReleaseAsset can later remove it.
                                AudioList.Add(System.IO.Path.GetFileName(NowAssetFile.AssetName), (AudioClip)ThisObject, NowAssetFile.Keeping);
                                NowAssetFile.ResourcesNames.Add(System.IO.Path.GetFileName(NowAssetFile.AssetName));
                            }
                        }
                        // Only bundle downloads have an assetBundle to unload.
                        if (Extension == ".unity3d")
                        {
                            nowLoadWWW.assetBundle.Unload(false);
                        }
                        nowLoadWWW.Dispose();
                        nowLoadWWW = null;
                    }
                }
                else
                {
                    // Prefabs, textures and any other type come from one bundle
                    // "<AssetName>.unity3d", whose objects are filtered by exact runtime type.
                    nowLoadWWW = new WWW(FilePathContrller.GetWWWPath(NowAssetFile.AssetName + ".unity3d"));
                    nowLoadProgress = nowLoadWWW.progress;
                    yield return nowLoadWWW;

                    if (nowLoadWWW == null)
                    {
                        Debug.LogError("Load Resource: " + FilePathContrller.GetWWWPath(NowAssetFile.AssetName) + ".unity3d failed!");
                    }
                    else if (nowLoadWWW.error != null)
                    {
                        Debug.LogError(nowLoadWWW.error);
                        NGUIDebug.Log(nowLoadWWW.error);
                        nowLoadWWW = null;
                    }
                    else
                    {
                        Object[] objects = nowLoadWWW.assetBundle.LoadAll();
                        foreach (Object obj in objects)
                        {

                            if (obj != null)
                            {
                                ResourceType NowObjectType;
                                //判断是什么类型的素材
                                if (obj.GetType() == typeof(GameObject))
                                { NowObjectType = ResourceType.RT_Prefab; }
                                else if (obj.GetType() == typeof(Texture2D))
                                { NowObjectType = ResourceType.RT_Texture; }
                                else
                                { NowObjectType = ResourceType.RT_Unknow; }

                                // Objects of a different kind than the requested Type are skipped,
                                // so a bundle holding both prefabs and textures yields only the
                                // requested kind, and a request of any type other than RT_Prefab
                                // or RT_Texture adds nothing.
                                if (NowObjectType != NowAssetFile.Type) { continue; }//如果不是这个类型的素材,跳过下面的内容

                                //根据素材的类型运行对应的添加方法
                                if (NowObjectType == ResourceType.RT_Prefab)
                                {
                                    PrefabList.Add(obj.name, (GameObject)obj, NowAssetFile.Keeping);
                                    // Each cached object's name is appended so the file record
                                    // lists what to release.
                                    NowAssetFile.ResourcesNames.Add(obj.name);
                                }
                                else if (NowObjectType == ResourceType.RT_Texture)
                                {
                                    TextureList.Add(obj.name, (Texture2D)obj, NowAssetFile.Keeping);
                                    NowAssetFile.ResourcesNames.Add(obj.name);
                                }
                            }
                        }

                        nowLoadWWW.assetBundle.Unload(false);
                        nowLoadWWW.Dispose();
                        nowLoadWWW = null;
                    }
                }

                // Recorded whether or not the load succeeded, so a failed name is still treated as
                // present by AddLoadFile until it is released.
                AssetFileList.Add(NowAssetFile);

                if (LoadList.Count > 0)
                {
                    LoadList.RemoveAt(0);
                }
                mNowLoadAssetName = string.Empty;
                // Counted after processing, which advances AllLoadProgress on the next Update.
                NowLoadCount++;

                // The per-file callback is read and cleared before it is invoked, and it runs
                // inside the coroutine before the next file starts.
                if (NowAssetFile.AssetLoadFinish != null)
                {
                    NormalEvent AssetLoadFinishEvent = NowAssetFile.AssetLoadFinish;
                    NowAssetFile.AssetLoadFinish = null;
                    AssetLoadFinishEvent();
                }

            }
            // Update sees this flag on a later frame and fires the batch callbacks.
            LoadFinish = true;
        }

        /// <summary>
        /// Linear search of processed files by name; a match returns a new AssetFile carrying the
        /// name, type, Keeping flag and the same ResourcesNames list, but not the per-file
        /// callback. With no match the out value is an empty AssetFile and the result is false.
        /// </summary>
        private bool FindAssetFile(string AssetName, out AssetFile ThisAssetFile)
        {
            ThisAssetFile = new AssetFile();
            for (int a = 0; a < AssetFileList.Count; a++)
            {
                if (AssetFileList[a].AssetName == AssetName)
                {
                    ThisAssetFile.AssetName = AssetFileList[a].AssetName;
                    ThisAssetFile.Type = AssetFileList[a].Type;
                    ThisAssetFile.Keeping = AssetFileList[a].Keeping;
                    ThisAssetFile.ResourcesNames = AssetFileList[a].ResourcesNames;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True when the name is in the running batch, the pending list or the processed records;
        /// AddLoadFile uses it to drop repeats.
        /// </summary>
        private bool AssetFileExist(string AssetName)
        {
            for (int a = 0; a < LoadList.Count; a++)
            {
                if (LoadList[a].AssetName == AssetName)
                {
                    return true;
                }
            }
            for (int a = 0; a < PrepareLoadList.Count; a++)
            {
                if (PrepareLoadList[a].AssetName == AssetName)
                {
                    return true;
                }
            }
            for (int a = 0; a < AssetFileList.Count; a++)
            {
                if (AssetFileList[a].AssetName == AssetName)
                {
                    return true;
                }
            }
            return false;
        }
        ///<summary>
        /// 释放资源
        ///<param name="ResourceName">名称</param>
        ///<param name="Type">类型</param>
        ///</summary>
        private void ReleaseResource(string ResourceName, ResourceType Type)
        {
            // A scene object's names mix one mesh with its materials, so each name is tried
            // against both caches.
            switch (Type)
            {
                case ResourceType.RT_SceneObject:
                    MeshList.RemoveAsset(ResourceName);
                    MaterialList.RemoveAsset(ResourceName);
                    break;
                case ResourceType.RT_Prefab:
                    PrefabList.RemoveAsset(ResourceName);
                    break;
                case ResourceType.RT_Texture:
                    TextureList.RemoveAsset(ResourceName);
                    break;
                case ResourceType.RT_Audio:
                    AudioList.RemoveAsset(ResourceName);
                    break;
            }
            Resources.UnloadUnusedAssets();
        }

        ///<summary>
        /// 添加资源文件请求
        ///<param name="AssetName">名称(不带后缀)</param>
        ///<param name="Type">类型</param>
        ///<param name="Keeping">是否保留</param>
        ///</summary>
        public void AddLoadFile(string AssetName, ResourceType Type, bool Keeping)
        {
            // Overloads without a name list pass an empty one, which suits prefab, texture and
            // audio files whose names are filled in while loading; a scene object needs the list
            // overload because its mesh name must be at index 0.
            AddLoadFile(AssetName, Type, Keeping, new List<string>(), null);
        }
        ///<summary>
        /// 添加资源文件请求
        ///<param name="AssetName">名称(不带后缀)</param>
        ///<param name="Type">类型</param>
        ///<param name="Keeping">是否保留</param>
        ///<param name="ThisFileLoadFinish">委托</param>
        ///</summary>
        public void AddLoadFile(string AssetName, ResourceType Type, bool Keeping, NormalEvent ThisFileLoadFinish)
        {
            AddLoadFile(AssetName, Type, Keeping, new List<string>(), ThisFileLoadFinish);
        }
        ///<summary>
        /// 添加资源文件请求
        ///<param name="AssetName">名称(不带后缀)</param>
        ///<param name="Type">类型</param>
        ///<param name="Keeping">是否保留</param>
        ///<param name="ResourcesNames">资源名列表</param>
        ///</summary>
        public void AddLoadFile(string AssetName, ResourceType Type, bool Keeping, List<string> ResourcesNames)
        {
            AddLoadFile(AssetName, Type, Keeping, ResourcesNames, null);
        }
        ///<summary>
        /// 添加资源文件请求
        ///<param name="AssetName">名称(不带后缀)</param>
        ///<param name="Type">类型</param>
        ///<param name="Keeping">是否保留</param>
        ///<param name="ResourcesNames">资源名列表</param>
        ///<param name="ThisFileLoadFinish">委托</param>
        ///</summary>
        public void AddLoadFile(string AssetName, ResourceType Type, bool Keeping, List<string> ResourcesNames, NormalEvent ThisFileLoadFinish)
        {
            // Empty names, and names already queued, loading or loaded, are ignored, and in that
            // case ThisFileLoadFinish is never called.
            if (string.IsNullOrEmpty(AssetName)) { return; }
            if (AssetFileExist(AssetName)) { return; }
            AssetFile ThisAsset = new AssetFile();
            ThisAsset.AssetName = AssetName;
            ThisAsset.Type = Type;
            ThisAsset.Keeping = Keeping;
            // ResourcesNames must not be null; it is copied here so the names appended during
            // loading do not change the caller's list.
            ThisAsset.ResourcesNames = new List<string>();
            for (int a = 0; a < ResourcesNames.Count; a++)
            {
                ThisAsset.ResourcesNames.Add(ResourcesNames[a]);
            }
            ThisAsset.AssetLoadFinish = ThisFileLoadFinish;
            // Files only enter the pending list, and nothing loads until StartLoadRescource and
            // the next idle Update.
            PrepareLoadList.Add(ThisAsset);
            // Counted even while a batch runs, feeding the denominator of AllLoadProgress.
            AllLoadCount++;
        }
        ///<summary>
        /// 添加资源文件队列完成工作
        ///<param name="OnLoadFinish">委托</param>
        ///</summary>
        public void AddFinishEvent(NormalEvent OnLoadFinish)
        {
            if (OnLoadFinish != null)
            {
                // Callbacks accumulate as a multicast delegate until the next batch starts, then
                // all fire once when that batch ends.
                PrepareListLoadFinishEvents += OnLoadFinish;
            }
        }
        ///<summary>
        /// 添加资源文件队列
        ///<param name="FileNameList">名称列表(不带后缀)</param>
        ///<param name="Type">类型</param>
        ///<param name="Keeping">是否保留</param>
        ///<param name="OnLoadFinish">委托</param>
        ///</summary>
        public void AddFileList(List<string> FileNameList, ResourceType Type, bool Keeping, NormalEvent OnLoadFinish)
        {
            // An empty list returns before the callback is registered, so OnLoadFinish is never
            // called for it.
            if (FileNameList.Count <= 0) { return; }
            foreach (string a in FileNameList)
            {
                AddLoadFile(a, Type, Keeping);
            }
            if (OnLoadFinish != null)
            {
                PrepareListLoadFinishEvents += OnLoadFinish;
            }
        }
        ///<summary>
        /// 添加资源文件队列
        ///<param name="FileNameList">名称列表(不带后缀)</param>
        ///<param name="Type">类型</param>
        ///<param name="Keeping">是否保留</param>
        ///</summary>
        public void AddFileList(List<string> FileNameList, ResourceType Type, bool Keeping)
        {
            if (FileNameList.Count <= 0) { return; }
            foreach (string a in FileNameList)
            {
                AddLoadFile(a, Type, Keeping);
            }
        }
        ///<summary>
        /// 添加资源文件队列并启动载入
        ///<param name="FileNameList">名称列表(不带后缀)</param>
        ///<param name="Type">类型</param>
        ///<param name="Keeping">是否保留</param>
        ///<param name="OnLoadFinish">委托</param>
        ///</summary>
        public void AddFileListAndBeginLoad(List<string> FileNameList, ResourceType Type, bool Keeping, NormalEvent OnLoadFinish)
        {
            // With an empty list no load is started and OnLoadFinish is never registered.
            if (FileNameList.Count <= 0) { return; }
            foreach (string a in FileNameList)
            {
                AddLoadFile(a, Type, Keeping);
            }
            if (OnLoadFinish != null)
            {
                PrepareListLoadFinishEvents += OnLoadFinish;
            }
            StartLoadRescource();
        }
        ///<summary>
        ///获得游戏场景物件 资源,请注意避免使用本函数取得Prefab.<br>
        ///Description:获得游戏场景物件 资源,请注意避免使用本函数取得Prefab.
        ///<param name="ObjName">场景物件 名称(注意:不带后缀)</param>
        ///<returns>素材内存副本(返回前注意释放)</returns>
        ///</summary>
        public GameObject GetSceneGameObject(string ObjName)
        {
            // Assembled scene objects are searched before prefabs; the cached object itself is
            // returned, or null when neither cache has the name.
            Object OutObject = null;
            if (GameObjectList.Get(ObjName, out OutObject))
            {
                return (GameObject)OutObject;
            }
            if (PrefabList.Get(ObjName, out OutObject))
            {
                return (GameObject)OutObject;
            }
            return null;
        }
        ///<summary>
        /// 获取Prefab资源
        ///<param name="ObjName">场景物件 名称(注意:不带后缀)</param>
        ///<returns>素材内存副本(返回前注意释放)</returns>
        ///</summary>
        public GameObject GetPrefab(string ObjName)
        {
            Object OutObject = null;
            if (PrefabList.Get(ObjName, out OutObject))
            {
                return (GameObject)OutObject;
            }
            return null;
        }
        ///<summary>
        /// 获取贴图资源
        ///<param name="AssetName">贴图名称(不带后缀)</param>
        ///<returns>素材内存副本(返回前注意释放)</returns>
        ///</summary>
        public Texture2D GetTexture(string AssetName)
        {
            Object OutObject = null;
            if (TextureList.Get(AssetName, out OutObject))
            {
                return (Texture2D)OutObject;
            }
            return null;
        }
        ///<summary>
        /// 获取音频资源
        ///<param name="AssetName">音频名称</param>
        ///<returns>素材内存副本(返回前注意释放)</returns>
        ///</summary>
        public AudioClip GetAudio(string AssetName)
        {
            // Audio is keyed by file name including its extension, as stored during loading.
            Object OutObject = null;
            if (AudioList.Get(AssetName, out OutObject))
            {
                return (AudioClip)OutObject;
            }
            return null;
        }
        ///<summary>
        ///开始载入资源文件队列
        ///</summary>
        public void StartLoadRescource()
        {
            // Only raises a flag; the batch starts in Update, and only when no other batch is
            // running.
            PrepareLoading = true;
            AllLoadProgress = 0.0f;
        }
        ///<summary>
        ///开始载入资源文件队列
        ///<param name="OnLoadFinish">委托</param>
        ///</summary>
        public void StartLoadRescource(NormalEvent OnLoadFinish)
        {
            AddFinishEvent(OnLoadFinish);
            PrepareLoading = true;
            AllLoadProgress = 0.0f;
        }
        ///<summary>
        ///终止载入资源文件队列
        ///</summary>
        public void StopLoadRescource()
        {
            // Stopping skips LoadFinish, so batch callbacks are not fired and the counters stay as
            // they are; the remaining LoadList entries are replaced when the next batch starts.
            if (Loading)
            {
                StopCoroutine("LoadRescource");
                Loading = false;
            }
            else
            {
                Debug.LogWarning("No Rescource Loading!");
            }
        }
        ///<summary>
        ///清空当前场景
        ///</summary>
        public void DestroyAllSceneResourceRootChildren()
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed and indexing
            // by a reaches every child.
            for (int a = 0; a < SceneResourceRoot.transform.childCount; a++)
            {
                Destroy(SceneResourceRoot.transform.GetChild(a).gameObject);
            }
            // Only the scene-object cache is emptied; AssetFileList still holds those files, so
            // AddLoadFile keeps rejecting their names.
            GameObjectList.RemoveAllAsset();
        }
        ///<summary>
        ///释放资源集合
        ///<param name="AssetNameList">资源名称集合(不带后缀)</param>
        ///</summary>
        public void ReleaseAsset(List<string> AssetNameList)
        {
            for (int a = 0; a < AssetNameList.Count; a++)
            {
                ReleaseAsset(AssetNameList[a]);
            }
        }
        ///<summary>
        ///释放资源
        ///<param name="AssetName">资源名称(不带后缀)</param>
        ///</summary>
        public void ReleaseAsset(string AssetName)
        {
            AssetFile OutFile;
            if (FindAssetFile(AssetName, out OutFile))//如果能找到资料档就
            {
                // Each resource name collected while loading is removed from the cache for the
                // file's type, and scene objects also drop their assembled GameObject from
                // GameObjectList by asset name.
                for (int a = 0; a < OutFile.ResourcesNames.Count; a++)
                {
                    ReleaseResource(OutFile.ResourcesNames[a], OutFile.Type);
                }
                if (OutFile.Type == ResourceType.RT_SceneObject)
                {
                    GameObjectList.RemoveAsset(AssetName);
                }
                AssetFileList.Remove(OutFile);
                Resources.UnloadUnusedAssets();
            }
            else
            {
                Debug.Log("Can't Find AssetFile:" + AssetName);
            }

        }
        ///<summary>
        /// 释放所有资源
        ///</summary>
        public void ReleaseAll()
        {
            // Drops every cache reference and queue without destroying the objects, then
            // UnloadUnusedAssets frees whatever nothing else references.
            nowLoadWWW = null;
            MeshList.Clear();
            MaterialList.Clear();
            GameObjectList.Clear();
            PrefabList.Clear();
            TextureList.Clear();
			AudioList.Clear();
            LoadList.Clear();
            PrepareLoadList.Clear();
            AssetFileList.Clear();
            NowLoadCount = 0;
            AllLoadCount = 0;
            Resources.UnloadUnusedAssets();
        }
        public void EnforceReleaseAll()
        {
            nowLoadWWW = null;
            // Unlike ReleaseAll, this destroys every cached object with DestroyImmediate, assets
            // included, before the caches are cleared.
            MeshList.EnforceRemoveAllAsset();
            MaterialList.EnforceRemoveAllAsset();
            GameObjectList.EnforceRemoveAllAsset();
            PrefabList.EnforceRemoveAllAsset();
            TextureList.EnforceRemoveAllAsset();
			AudioList.EnforceRemoveAllAsset();
            LoadList.Clear();
            PrepareLoadList.Clear();
            AssetFileList.Clear();
            NowLoadCount = 0;
            AllLoadCount = 0;
            Resources.UnloadUnusedAssets();
        }
        ///<summary>
        /// 释放所有不被标记为Keeping的资源
        ///</summary>
        public void ReleaseAllNoKeeping()
        {
            nowLoadWWW = null;
            // Entries flagged Keeping stay in their caches, but AssetFileList is cleared outright,
            // so ReleaseAsset can no longer find the files those kept entries came from.
            MeshList.RemoveAllNoKeeping();
            MaterialList.RemoveAllNoKeeping();
            GameObjectList.RemoveAllNoKeeping();
            PrefabList.RemoveAllNoKeeping();
            TextureList.RemoveAllNoKeeping();
			AudioList.RemoveAllNoKeeping();
            LoadList.Clear();
            PrepareLoadList.Clear();
            AssetFileList.Clear();
            NowLoadCount = 0;
            AllLoadCount = 0;
            Resources.UnloadUnusedAssets();

        }
    }
}
