/*
 * Builds a level from a scene description file and hides far-away effect objects. PrepareLoadScene
 * asks FileLoader for the scene text; its callback parses the text into sceneData and turns each
 * listed object into a LoadNode. PrepareLoadObjectInfo reads a CSV of scene resources and
 * registers each row with ResourceManager, picking high or low terrain by player quality.
 * BuildScene then runs a coroutine that applies lightmaps and lighting, places the terrain and
 * every LoadNode under two roots, sorts non-static objects into four map quadrants, and calls the
 * finish callback. Each frame, Update toggles those quadrant objects by camera position, and Clear
 * tears everything down.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using SceneManagerSpace;
using GUIGlobal;

using Game;
using BeldeTo;
using LoadNode = SceneManagerSpace.LoadNode;

/// <summary>
/// 创建场景的管理器，协同完成场景内容的创建。
/// </summary>
namespace GameEngine
{
    public partial class SceneManager : MonoBehaviour
    {
        /// <summary>
        /// Set to whichever instance ran Awake last; other code reaches the manager through it.
        /// </summary>
        public static SceneManager sharedManager = null;
        void Awake()
        {
            sharedManager = this;
        }

        private const int RT_HighTerrain = 6;
        private const int RT_LowTerrain = 7;


        /// <summary>
        /// 场景数据
        /// </summary>
        private SceneInfo.SceneData sceneData;
        /// <summary>
        /// 用于存储光照贴图的数组
        /// </summary>
        private LightmapData[] lightMaps = null;
        /// <summary>
        /// 需要加载的资源列表【某个文件中解析出来】
        /// </summary>
        private List<LoadNode> LoadList = new List<LoadNode>();
        /// <summary>
        /// 所有的场景资源都挂在这个节点下面
        /// </summary>
        GameObject SceneRoot;
        /// <summary>
        /// 所有的特效类资源挂在这个节点下面
        /// </summary>
        GameObject SceneEffectRoot;

        /// <summary>
        /// Number of nodes queued by LoadScene. It reads zero after Clear or before a scene file
        /// has been parsed.
        /// </summary>
        public int LoadListCount
        {
            get
            {
                return this.LoadList.Count;
            }
        }

        /// <summary>
        /// 场景创建完成事件
        /// </summary>
        private event NormalEvent OnBuildFinish;
        /// <summary>
        /// Both roots are created here, so BuildScene and Clear need Start to have run first.
        /// </summary>
        void Start()
        {
            SceneRoot = new GameObject("Scene");
            SceneRoot.transform.position = Vector3.zero;
            SceneEffectRoot = new GameObject("SceneEffect");
            SceneEffectRoot.transform.position = Vector3.zero;
        }
        /// <summary>
        /// 设置地图大小
        /// </summary>
        /// <param name="Width">Width.</param>
        /// <param name="Height">Height.</param>
        float MapWidth;
        float MapHeight;
        /// <summary>
        /// Besides storing the size, this sets a band 118 units either side of the map centre on
        /// each axis. For a height of 512 the centre is 256, so UpZ is 374 and DownZ is 138.
        /// BuildScene also uses the centre to sort objects into quadrants, so this should be called
        /// before it.
        /// </summary>
        public void SetMapSize(float Width,float Height)
        {
            MapWidth = Width;
            MapHeight = Height;
            UpZ = Height / 2 + 118;
            DownZ = Height / 2 - 118;
            LeftX = Width / 2 - 118;
            RightX = Width / 2 + 118;
    	}

        float UpZ = new float();
        float DownZ = new float();
        float LeftX = new float();
        float RightX = new float();
        List<GameObject> LeftUpEffect = new List<GameObject>();
        List<GameObject> LeftDownEffect = new List<GameObject>();
        List<GameObject> RightUpEffect = new List<GameObject>();
        List<GameObject> RightDownEffect = new List<GameObject>();

        void Update()
        {
            bool IsUp = false;
            bool IsDown = false;
            bool IsLeft = false;
            bool IsRight = false;
            // The camera position decides which quadrant lists are checked. Above UpZ only the
            // upper lists are checked, below DownZ only the lower ones, and inside the band both;
            // x works the same way with LeftX and RightX. With a 512 by 512 map and the camera at
            // x 256, z 400, only LeftUpEffect and RightUpEffect are checked. Objects in unchecked
            // quadrants keep whatever active state they had.
            Vector3 campos = Game.GameGloble.mainCamera.transform.position;
            if (campos.z > UpZ)
                IsUp = true;
            else if (campos.z < DownZ)
                IsDown = true;
            else
            {
                IsUp = true;
                IsDown = true;
            }
            if (campos.x > RightX)
                IsRight = true;
            else if (campos.x < LeftX)
                IsLeft = true;
            else
            {
                IsRight = true;
                IsLeft = true;
            }
            if (IsUp)
            {
                if (IsLeft)
                {
                    for (int i = 0; i < LeftUpEffect.Count; i++)
                    {
                        // An object that BeCliped reports as clipped is deactivated, and any other
                        // object is activated. The activeInHierarchy checks skip SetActive when
                        // the state already matches.
                        if (Game.GameGloble.BeCliped(LeftUpEffect[i].transform.position))
                        {
							if (LeftUpEffect[i].activeInHierarchy)
							{
								LeftUpEffect[i].SetActive(false);
							}
						}
						else
						{
							if (!LeftUpEffect[i].activeInHierarchy)
							{
								LeftUpEffect[i].SetActive(true);
							}
						}
                    } 
                }
                if (IsRight)
                {
                    for (int i = 0; i < RightUpEffect.Count; i++)
                    {
                        if (Game.GameGloble.BeCliped(RightUpEffect[i].transform.position))
                        {
							if (RightUpEffect[i].activeInHierarchy)
							{
								RightUpEffect[i].SetActive(false);
							}
						}
						else
						{
							if (!RightUpEffect[i].activeInHierarchy)
							{
								RightUpEffect[i].SetActive(true);
							}
						}
                    } 
                }
            }
            if (IsDown)
            {
                if (IsLeft)
                {
                    for (int i = 0; i < LeftDownEffect.Count; i++)
                    {
                        if (Game.GameGloble.BeCliped(LeftDownEffect[i].transform.position))
                        {
							if (LeftDownEffect[i].activeInHierarchy)
							{
								LeftDownEffect[i].SetActive(false);
							}
						}
						else
						{
							if (!LeftDownEffect[i].activeInHierarchy)
							{
								LeftDownEffect[i].SetActive(true);
							}
						}
                    } 
                }
                if (IsRight)
                {
                    for (int i = 0; i < RightDownEffect.Count; i++)
                    {
                        if (Game.GameGloble.BeCliped(RightDownEffect[i].transform.position))
                        {
							if (RightDownEffect[i].activeInHierarchy)
							{
								RightDownEffect[i].SetActive(false);
							}
						}
						else
						{
							if (!RightDownEffect[i].activeInHierarchy)
							{
								RightDownEffect[i].SetActive(true);
							}
						}
                    } 
                }
            }
        } 

        /// <summary>
        /// 创建场景方法
        /// </summary>
        /// <param name="onFinish">创建完成</param>
        public void BuildScene(NormalEvent onFinish)
        {
            // Only one finish callback is held, so a second call before the first build ends
            // replaces it.
            OnBuildFinish = onFinish;
            StartCoroutine(BuildScene());
        }
        /// <summary>
        /// Reads sceneData, so a scene file must already have been parsed by OnLoadSceneFileFinish.
        /// </summary>
        IEnumerator BuildScene()
        {
            if (sceneData.LightMapCount > 0)//有光照贴图
            {
                // The array is reused if it already exists, and only slots that are still null get
                // a new LightmapData or texture; Clear sets it back to null. Near maps are fetched
                // only when LightMapMode is above zero.
                if (lightMaps == null)
                {
                    if (sceneData.LightMapCount > 0)//有光照贴图
                    {
                        lightMaps = new LightmapData[sceneData.LightMapCount];
                    }
                }
                for (int i = 0; i < sceneData.LightMapCount; ++i)
                {
                    if (lightMaps[i] == null)
                        lightMaps[i] = new LightmapData();
                    if (lightMaps[i].lightmapFar == null)
                    {
                        lightMaps[i].lightmapFar = ResourceManager.sharedManager.GetTexture("LightmapFar-" + i);
                    }

                    if (sceneData.LightMapMode > 0 && lightMaps[i].lightmapNear == null)
                    {
                        lightMaps[i].lightmapNear = ResourceManager.sharedManager.GetTexture("LightmapNear-" + i);
                    }
                }
                LightmapSettings.lightmapsMode = (LightmapsMode)sceneData.LightMapMode;//设置光照贴图模式（必须在任何光照贴图加载之前设置）
                LightmapSettings.lightmaps = lightMaps;
            }

            // Takes the first directional light returned, so the scene needs at least one for this
            // indexing to succeed.
            Light light = Light.GetLights(UnityEngine.LightType.Directional, 0)[0];
            light.color = new Color(sceneData.LightColor[0], sceneData.LightColor[1], sceneData.LightColor[2], sceneData.LightColor[3]);
            light.intensity = sceneData.LightIntensity;
            RenderSettings.ambientLight = new Color(sceneData.ambientLight[0], sceneData.ambientLight[1], sceneData.ambientLight[2], sceneData.ambientLight[3]);

            // Terrain choice follows the same quality setting that LoadObjectInfoFromString uses
            // to decide which terrain resource is registered. A name of "None" skips terrain
            // placement with a warning.
            SceneInfo.SceneObject Terrain;
            if (PlayerConfig.TerrainQuality == PlayerConfig.TwoQualityLevel.High) //判断用高模还是低模配置
                Terrain = sceneData.HighTerrain;
            else
                Terrain = sceneData.LowTerrain;
            if (Terrain.Name != "None")
            {
                GameObject TerrainObject = ResourceManager.sharedManager.GetSceneGameObject(Terrain.Name);
                if (TerrainObject != null)
                {
                    string name = TerrainObject.name;
                    // The copy gets the template's name back, because Instantiate appends a suffix
                    // to clone names.
                    TerrainObject = (GameObject)Instantiate(TerrainObject);
                    TerrainObject.name = name;
                    #region 场景物体静态标记
                    TerrainObject.isStatic = Terrain.IsStatic;
                    
                    #endregion
                    TerrainObject.transform.position = new Vector3(Terrain.Position[0], Terrain.Position[1], Terrain.Position[2]);
                    TerrainObject.transform.rotation = Quaternion.Euler(Terrain.Rotation[0], Terrain.Rotation[1], Terrain.Rotation[2]);
                    // The terrain's scale is multiplied component-wise into the prefab's own
                    // scale, whereas objects from LoadList below have their scale set outright.
                    TerrainObject.transform.localScale = Vector3.Scale(TerrainObject.transform.localScale, new Vector3(Terrain.Scale[0], Terrain.Scale[1], Terrain.Scale[2]));

                    #region 设置父节点
                    if (TerrainObject.isStatic)
                        TerrainObject.transform.parent = SceneRoot.transform;
                    else
                        TerrainObject.transform.parent = SceneEffectRoot.transform;
                    #endregion

                    #region 设置光照图索引
                    // Only a Terrain component gets a lightmap index here; without lightmaps it is
                    // set to -1.
                    if (TerrainObject.GetComponent<UnityEngine.Terrain>() != null)
                    {
                        if (sceneData.LightMapCount > 0)
                        {
                            TerrainObject.GetComponent<UnityEngine.Terrain>().lightmapIndex = Terrain.LightMapIndex;
                        }
                        else
                        {
                            TerrainObject.GetComponent<UnityEngine.Terrain>().lightmapIndex = -1;
                        }
                    }
                    #endregion
                }
                else
                    Debug.LogWarning("Terrain is null!");
            }
            else
                Debug.LogWarning("Terrain is None!");

            LoadNode TmpNode = null;
            {
                GameObject Tmp;
                string TmpName;
                // Each node is looked up by its Resource name. A missing resource only logs a
                // warning, and that node is skipped.
                for (int i = 0; i < LoadList.Count; ++i)
                {
                    TmpNode = LoadList[i];
                    Tmp = ResourceManager.sharedManager.GetSceneGameObject(TmpNode.Resource);
                    if (Tmp != null)
                    {
                        TmpName = Tmp.name;
                        Tmp = (GameObject)Instantiate(Tmp);
                        Tmp.name = TmpName;
                        #region 场景物体静态标记
                        Tmp.isStatic = TmpNode.sceneObj.IsStatic;
                        #endregion
                        Tmp.transform.position = new Vector3(TmpNode.sceneObj.Position[0], TmpNode.sceneObj.Position[1], TmpNode.sceneObj.Position[2]);
                        Tmp.transform.rotation = Quaternion.Euler(TmpNode.sceneObj.Rotation[0], TmpNode.sceneObj.Rotation[1], TmpNode.sceneObj.Rotation[2]);
                        Tmp.transform.localScale = new Vector3(TmpNode.sceneObj.Scale[0], TmpNode.sceneObj.Scale[1], TmpNode.sceneObj.Scale[2]);
                        if (TmpNode.sceneObj.IsStatic)
                            Tmp.transform.parent = SceneRoot.transform;
                        else
                        {
                            Tmp.transform.parent = SceneEffectRoot.transform;
                            // Non-static objects are filed by comparing their position with the
                            // map centre from SetMapSize. On a 512 by 512 map, an object at x 300,
                            // z 100 goes into RightDownEffect. Points exactly on a centre line
                            // count as left or down.
                            if (Tmp.transform.position.x > MapWidth / 2)
                            {
                                if (Tmp.transform.position.z > MapHeight / 2)
                                    RightUpEffect.Add(Tmp);
                                else
                                    RightDownEffect.Add(Tmp);
                            }
                            else
                            {
                                if (Tmp.transform.position.z > MapHeight / 2)
                                    LeftUpEffect.Add(Tmp);
                                else
                                    LeftDownEffect.Add(Tmp);
                            }
                            // Each object starts inactive, and Update turns it on once the
                            // camera's quadrant check finds it not clipped.
                            Tmp.SetActive(false);
                        }

                        #region 设置光照图索引
                        if (Tmp.GetComponent<Renderer>())
                        {
                            if (sceneData.LightMapCount > 0)//有光照贴图
                            {
                                // Index and tiling offset come from the scene data only when the
                                // scene has lightmaps.
                                Tmp.GetComponent<Renderer>().lightmapIndex = TmpNode.sceneObj.LightMapIndex;
                                Tmp.GetComponent<Renderer>().lightmapTilingOffset = TmpNode.sceneObj.lightmapTilingOffset;
                            }
                            else
                            {
                                Tmp.GetComponent<Renderer>().lightmapIndex = 255;
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        Debug.LogWarning("Not find resource:" + TmpNode.Resource);
                    }
                }
            }
            // Waits one frame after all objects are placed. It then destroys the resource root's
            // children and invokes the finish callback, which is cleared so it runs once.
            yield return null;

            ResourceManager.sharedManager.DestroyAllSceneResourceRootChildren(); 

            if (OnBuildFinish != null)
            {
                OnBuildFinish();
                OnBuildFinish = null;
            }
        }

        /// <summary>
        /// 将场景的资源加入到节点链表里面去
        /// </summary>
        /// <param name="Scene">Scene.</param>
        void LoadScene(SceneInfo.SceneData Scene)
        {
            // Appends to LoadList without clearing it, so parsing a second scene without Clear
            // queues both. Null entries in ObjectList are skipped.
            LoadNode tmpNode;
            SceneInfo.SceneObject tmpSceneObj =null;
            for (int i = 0; i < Scene.ObjectList.Count; i++)
            {
                tmpSceneObj = Scene.ObjectList[i];
                if (tmpSceneObj==null)
		    {
		      continue;
		    }
                tmpNode = new LoadNode();
                tmpNode.Resource = tmpSceneObj.Name;
                tmpNode.sceneObj = tmpSceneObj;

                LoadList.Add(tmpNode);
            }
        }
        /// <summary>
        /// 加载场景文本的事件，创建场景数据对象
        /// </summary>
        /// <param name="Text">Text.</param>
        void OnLoadSceneFileFinish(string Text)
        {
            // If parsing returns null, sceneData becomes null and no nodes are queued; the message
            // below is logged either way.
            sceneData = SceneInfo.SceneIO.LoadFromString(Text);
            if (sceneData != null)
            {
                LoadScene(sceneData);
            }
            Debug.Log("Load Scene Finish.");
        }
        /// <summary>
        /// 发送 场景文本加载请求
        /// </summary>
        /// <param name="SceneFile">Scene file.</param>
        public void PrepareLoadScene(string SceneFile)
        {
            // The path is prefixed with SceneResource/SceneFile/. Parsing happens later, in
            // OnLoadSceneFileFinish, when the loader calls back.
            FileLoader.PrepareLoadFile("SceneResource/SceneFile/" + SceneFile, new LoadFinishEvent(OnLoadSceneFileFinish));
        }
        /// <summary>
        /// 淸空场景资源
        /// </summary>
        public void Clear()
        {
			LeftUpEffect.Clear();
			LeftDownEffect.Clear();
			RightUpEffect.Clear();
			RightDownEffect.Clear();
			
			// GameObject.Destroy is deferred to the end of the frame, so childCount stays the same
			// while the loop walks the indices and every child is reached.
			for (int i =0; i<SceneRoot.transform.childCount;i++)
            {
                GameObject.Destroy(SceneRoot.transform.GetChild(i).gameObject);	
            }
            for (int i = 0;i<SceneEffectRoot.transform.childCount;i++)
            {
                GameObject.Destroy(SceneEffectRoot.transform.GetChild(i).gameObject);	
            }
			
			LoadList.Clear();
            sceneData = null;
            // Lightmaps are detached from LightmapSettings before the local array is emptied, so
            // the next BuildScene allocates and fetches them again.
            LightmapSettings.lightmaps = null;
            if (lightMaps != null && lightMaps.Length > 0)
            {
                for (int i = 0; i < lightMaps.Length; ++i)
                {
                    lightMaps[i] = null;
                }
                lightMaps = null;
            }
        }
        /// <summary>
        /// 发送加载场景物件的配置文件的请求
        /// </summary>
        /// <param name="FileName">File name.</param>
        public void PrepareLoadObjectInfo(string FileName)
        {
            // Rows are parsed later, by LoadObjectInfoFromString, when the loader calls back.
            FileLoader.PrepareLoadFile("SceneResource/" + FileName, LoadObjectInfoFromString);
        }

        /// <summary>
        /// 解析加载场景物件的配置文件的内容
        /// </summary>
        /// <param name="Src">Source.</param>
        void LoadObjectInfoFromString(string Src)
        {
            // Row 0 is skipped as a header. Each row starts with a file name, a ResourceType
            // number and a check-exists flag; a scene object row then has a mesh name followed by
            // material names up to the first empty cell. Any parse or index error is logged with
            // the row number, and the loop moves on to the next row.
            string[][] csvData = CSVUtil.SplitCSV(Src);

            for (int i = 1; i < csvData.Length; ++i)
            {
                int j = 0;
                try
                {
                    string fileName = csvData[i][j++];
                    ResourceType resourceType = (ResourceType)int.Parse(csvData[i][j++]);
                    bool bCheckExist = bool.Parse(csvData[i][j++]);
                    List<string> materialFilesList = new List<string>();
                    // Only the terrain matching the quality level is kept, and it is then treated
                    // as an ordinary prefab. With High quality, an RT_HighTerrain row is loaded
                    // from SceneResource/Prefab/ and an RT_LowTerrain row is dropped; Low quality
                    // does the reverse.
                    if (PlayerConfig.TerrainQuality == PlayerConfig.TwoQualityLevel.High) //判断用高模还是低模配置
                    {
                        if (resourceType == ResourceType.RT_HighTerrain)
                        {
                            resourceType = ResourceType.RT_Prefab;
                        }
                        else if (resourceType == ResourceType.RT_LowTerrain)
                            continue;
                    }
                    else if (PlayerConfig.TerrainQuality == PlayerConfig.TwoQualityLevel.Low)
                    {
                        if (resourceType == ResourceType.RT_HighTerrain)
                            continue;
                        if (resourceType == ResourceType.RT_LowTerrain)
                            resourceType = ResourceType.RT_Prefab;
                    }
                    if (resourceType == ResourceType.RT_SceneObject)
                    {
                        // Mesh and material paths go into the list passed to AddLoadFile; for
                        // every other type the list stays empty.
                        materialFilesList.Add("SceneResource/Mesh/" + csvData[i][j++]);
                        for (int materialIndex = j; materialIndex < csvData[i].Length; ++materialIndex)
                        {
                            if (csvData[i][materialIndex].Length != 0)
                            {
                                materialFilesList.Add("SceneResource/Material/" + csvData[i][materialIndex]);
                                ++j;
                            }
                            else
                                break;
                        }
                    
                    }
                    else if (resourceType == ResourceType.RT_Audio)
                    {
                        // For audio rows, the first column is a number that AudioManager turns
                        // into a path.
                        fileName = AudioManager.GetAudioPath(int.Parse(fileName));
                    }
                    else if (resourceType == ResourceType.RT_AudioPacked)
                    {
                        // A packed audio row registers its whole path list as RT_Audio here and is
                        // then kept out of AddLoadFile below.
                        ResourceManager.sharedManager.AddFileList(AudioManager.GetPackedPathList(int.Parse(fileName)), ResourceType.RT_Audio, false);
                    }
                    else
                    {
                        fileName = "SceneResource/Prefab/" + fileName;
                    }
                    if (resourceType != ResourceType.RT_AudioPacked)
						ResourceManager.sharedManager.AddLoadFile(fileName, resourceType, bCheckExist, materialFilesList);
                }
                catch (Exception e)
                {
                    Debug.LogError("Load SceneObject Info Error. Line:" + i);
                    Debug.LogError(e.ToString());
                }
            }
        }
    }
}

namespace SceneManagerSpace
{
    /// <summary>
    /// 保存资源 的名称和SceneObj 数据
    /// </summary>
    public class LoadNode
    {
        public LoadNode()
        {
        }
        /// <summary>
        /// Name used to look up the template in ResourceManager; LoadScene copies it from
        /// sceneObj.Name.
        /// </summary>
        public string Resource
        {
            get;
            set;
        }
        /// <summary>
        /// Placement data read by BuildScene: position, rotation, scale, static flag and lightmap
        /// index.
        /// </summary>
        public SceneInfo.SceneObject sceneObj
        {
            get;
            set;
        }
    }
}
