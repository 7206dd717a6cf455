/*
 * Shows a 3D hero model, filmed by a separate preview camera, inside a UITexture, and loads the
 * hero's assets when they are needed. The public ShowActor turns a skin into a hero ID. It then
 * shows a loaded hero at once, or starts an asynchronous load whose callback, ResourceLoadFinish,
 * calls the private ShowActor. Init builds the camera lazily on the first display, so
 * ScaleToFullScreen must come before that. LoadedActorsHeroID records started loads, and going
 * past MaxActorCacheCount empties it and calls ReleaseAll. Hide and OnDestroy remove the model and
 * the camera.
 */
using System.Collections.Generic;
using UnityEngine;
using GameEngine;
using Game;
using GUIGlobal;
using BeldeTo;
using System;

public class UIActorPreview : MonoBehaviour
{
    /// <summary>
    /// 0 means nothing is showing. The private ShowActor compares against this so it does not show
    /// the same hero twice.
    /// </summary>
    public ushort ShowingActorHeroID = 0;
    /// <summary>
    /// Set from the start of LoadActorResource until ResourceLoadFinish. While it is set, the
    /// private ShowActor and RotationPreview do nothing.
    /// </summary>
    public bool Loading = false;
    public bool Inited = false;
    /// <summary>
    /// A hero is added when its load starts, not when it finishes.
    /// </summary>
    public List<ushort> LoadedActorsHeroID = new List<ushort>();
    public GameObject ShowingActor = null;
    public GameObject PreviewCamera = null;
    public UITexture PreviewTexture;
    public OnNormalEvent OnLoadFinish;
    public OnIntEvent OnShowActor;

    /// <summary>
    /// For example, with 2, the third different hero pushes the count to 3, which empties the
    /// cache.
    /// </summary>
    public int MaxActorCacheCount = 2;
    /// <summary>
    /// Keeps the requested hero through the asynchronous load so ResourceLoadFinish knows which one
    /// to show.
    /// </summary>
    ushort LoadingActorHeroID = 0;
    bool NeedPlayVoice = false;
    /// <summary>
    /// Extra local Z added to each hero's preview position. Init sets it to 50 in full-screen mode.
    /// </summary>
    float PosZOffset = 0f;
    bool NeedScaleToFullScreen = false;
    void Start()
    {
        GameGloble.mainCamera.transform.rotation = Quaternion.Euler(Vector3.zero);
        PreviewTexture = gameObject.GetComponent<UITexture>();
        // Stays hidden until Init or a successful show turns it on.
        PreviewTexture.enabled = false;
    }
    void Update()
    {

    }

    /// <summary>
    /// Runs only while Inited is false. Hide clears that flag, so the next show builds a new
    /// camera.
    /// </summary>
    void Init()
    {
        if (Inited == false)
        {
            PreviewTexture = gameObject.GetComponent<UITexture>();
            PreviewCamera = new GameObject("PreviewCamera");
            // With depth -2, this camera renders before cameras with a higher depth. The aspect is
            // fixed at 1.
            PreviewCamera.AddComponent<Camera>().depth = -2;
            PreviewCamera.GetComponent<Camera>().aspect = 1.0f;
            PreviewCamera.GetComponent<Camera>().backgroundColor = new Color32(53, 116, 130, 255);

            PreviewCamera.transform.position = new Vector3(0, 50, 0);
            // Only Init reads this flag, so ScaleToFullScreen has no effect after the first show
            // until Hide resets Inited.
            if (NeedScaleToFullScreen)
            {
                PosZOffset = 50f;
                PreviewTexture.transform.localScale = new Vector3(2000, 2000, 1);
                (PreviewCamera.AddComponent<PreviewCamera>() as PreviewCamera).ScaleToFullScreen();
            }
            else
            {
                PreviewCamera.AddComponent<PreviewCamera>();
            }

            PreviewCamera.GetComponent<PreviewCamera>().PreviewTexture = PreviewTexture;
            PreviewTexture.enabled = true;
            Inited = true;
        }
    }

    public void ScaleToFullScreen()
    {
        NeedScaleToFullScreen = true;
    }

    /// <summary>
    /// Returns true only if the hero was already loaded and is shown now. A new load returns false,
    /// and the model appears later through ResourceLoadFinish. A SkinIndex of 0 or less means the
    /// base hero; for example, SkinIndex 2 uses hero.Skins[1].
    /// </summary>
    public bool ShowActor(UInt16 HeroID, Int32 SkinIndex, Boolean PlayVoice)
    {
        ushort RoleHeroID = 0;
        if (SkinIndex > 0)
        {
            TyHero hero = HeroList.FindHero(HeroID);
            if (hero == null)
            {
                Debug.LogWarning("Can't find Hero, ID: " + HeroID.ToString());
                return false;
            }
            RoleHeroID = hero.Skins[SkinIndex - 1];
        }
        else
        {
            RoleHeroID = HeroID;
        }
        // Both the base hero and the skin's hero must exist in HeroList.
        if (HeroList.FindHero(RoleHeroID) == null)
        {
            Debug.LogWarning("Can't find Hero, ID: " + RoleHeroID.ToString());
            return false;
        }

        NeedPlayVoice = PlayVoice;
        // Paired with UIGlobal.GameLoadEnd, which the private ShowActor and OnDisable call.
        UIGlobal.GameShowRoundLoad(new Vector2(-300, 70f), 1f);
        if (LoadedActorsHeroID.Contains(RoleHeroID))
        {
            return ShowActor(RoleHeroID, PlayVoice);
        }
        else
        {
            LoadActorResource(RoleHeroID);
            return false;
        }
    }
    /// <summary>
    /// Returns false while a load is running or if this hero is already showing. Otherwise it
    /// replaces the current model with a new instance parented to the preview camera.
    /// </summary>
    bool ShowActor(ushort HeroID, Boolean PlayVoice)
    {
        if (Loading == true)
        {
            return false;
        }
        if (Inited == false)
        {
            Init();
        }
        // Called before the same-hero check, so it also runs when the method returns false below.
        UIGlobal.GameLoadEnd();

        if (ShowingActorHeroID == HeroID)
        {
            return false;
        }
        if (ShowingActor != null)
        {
            DestroyImmediate(ShowingActor, true);
            ShowingActor = null;
        }

        // Set before the prefab lookup, so a missing prefab still counts as showing this hero and
        // a repeated call returns false.
        ShowingActorHeroID = HeroID;
        ushort RoleID = HeroList.FindHero(HeroID).RoleID;
        GameObject prefab = ResourceManager.sharedManager.GetPrefab(RoleList.FindRole(RoleID).Model);
        if (prefab != null)
        {
            ShowingActor = (GameObject)Instantiate(prefab);
            ShowingActor.transform.parent = PreviewCamera.transform;
            // The position is relative to the preview camera it is parented to.
            ShowingActor.transform.localPosition = HeroList.FindHero(HeroID).PreviewPosition + new Vector3(0, 0, PosZOffset);
            ShowingActor.transform.localRotation = Quaternion.Euler(HeroList.FindHero(HeroID).PreviewRotation);
            ActorController controller = ShowingActor.AddComponent<ActorController>();
            controller.role = RoleList.FindRole(RoleID);
            controller.Reset();
        }
        else
        {
            Debug.LogWarning(string.Format("Actor role is not exists. RoleID:{0:0} Role:{1}",
               RoleID, RoleList.FindRole(RoleID).Model));
        }

        if (OnShowActor != null)
        {
            OnShowActor(HeroID);
        }
        PreviewTexture.enabled = true;
        // Uses the same SelectedVoice > 0 test that LoadActorResource uses to decide whether to
        // load the voice asset.
        if (PlayVoice && RoleList.FindRole(RoleID).SelectedVoice > 0)
        {
            AudioManager.PlayUniqueSE(true, RoleList.FindRole(RoleID).SelectedVoice);
        }
        return true;
    }
    /// <summary>
    /// Queues the skill atlas, every asset path and the voice if there is one, then starts a load
    /// that calls ResourceLoadFinish.
    /// </summary>
    void LoadActorResource(UInt16 HeroID)
    {
        if (LoadedActorsHeroID.Contains(HeroID))
        {
            return;
        }

        ushort RoleID = HeroList.FindHero(HeroID).RoleID;

        Loading = true;
        LoadingActorHeroID = HeroID;
        // Added before the cap check. For example, with cap 2 and A and B cached, adding C makes
        // 3. The list is then emptied, C included, and the showing model is destroyed.
        LoadedActorsHeroID.Add(HeroID);
        if (LoadedActorsHeroID.Count > MaxActorCacheCount)
        {
            if (ShowingActor != null)
            {
                GameObject.DestroyImmediate(ShowingActor, true);
                ShowingActor = null;
            }
            LoadedActorsHeroID.Clear();
            GameEngine.ResourceManager.sharedManager.ReleaseAll();
        }

        //待机/胜利POSE
        GameEngine.ResourceManager.sharedManager.AddLoadFile(RoleList.FindRole(RoleID).SkillAtlasAsset, GameEngine.ResourceType.RT_Prefab, false);
        //资源需求
        List<string> AssetPathList = RoleList.FindRole(RoleID).AllAssetPath;
        GameEngine.ResourceManager.sharedManager.AddFileList(AssetPathList, GameEngine.ResourceType.RT_Prefab, false);

        //语音
        if (RoleList.FindRole(RoleID).SelectedVoice > 0)
        {
            ResourceManager.sharedManager.AddLoadFile(RoleList.FindRole(RoleID).SelectedVoiceAsset, ResourceType.RT_Audio, false);
        }

        ResourceManager.sharedManager.StartLoadRescource(new NormalEvent(ResourceLoadFinish));
    }

    /// <summary>
    /// Clears Loading first, because the private ShowActor does nothing while it is set.
    /// </summary>
    void ResourceLoadFinish()
    {
        this.Loading = false;
        if (OnLoadFinish != null)
        {
            OnLoadFinish();
        }
      
        // NeedPlayVoice holds the choice from the most recent public ShowActor call.
        ShowActor(LoadingActorHeroID, NeedPlayVoice);
    }

    /// <summary>
    /// Clears Inited, so the next show rebuilds the camera, and also clears the list of loaded
    /// heroes.
    /// </summary>
    public void Hide()
    {
        if (ShowingActor != null)
        {
            GameObject.Destroy(ShowingActor);
            ShowingActor = null;
            ShowingActorHeroID = 0;
        }

        if (PreviewCamera != null)
        {
            GameObject.Destroy(PreviewCamera);
            PreviewCamera = null;
        }

        LoadedActorsHeroID.Clear();
        Loading = false;
        Inited = false;
    }

    public void RotationPreview(Vector3 EulerAngle)
    {
        if (Loading)
        {
            return;
        }
        if (ShowingActor == null)
        {
            return;
        }
        // Adds to the current angles, so calls build on each other. For example, (0,10,0) twice
        // turns the model 20 degrees about Y.
        ShowingActor.transform.localRotation = Quaternion.Euler(EulerAngle + ShowingActor.transform.localRotation.eulerAngles);
    }

    /// <summary>
    /// Leaves the model and the camera in place.
    /// </summary>
    void OnDisable()
    {
        UIGlobal.GameLoadEnd();
        if (PreviewTexture) PreviewTexture.enabled = false;

    }

    /// <summary>
    /// Also destroys the UITexture component, which Hide does not.
    /// </summary>
    void OnDestroy()
    {
        if (ShowingActor != null)
        {
            GameObject.Destroy(ShowingActor);
            ShowingActor = null;
        }

        if (PreviewCamera != null)
        {
            GameObject.Destroy(PreviewCamera);
            PreviewCamera = null;
        }

        LoadedActorsHeroID.Clear();

		if (PreviewTexture != null) {
			GameObject.Destroy(PreviewTexture);
			PreviewTexture = null;
		}
    }

}
