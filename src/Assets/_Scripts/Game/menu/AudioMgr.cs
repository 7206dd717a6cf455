/*
 * Static sound manager that turns audio IDs into clips and plays them through Unity AudioSources.
 * Start creates a root object for pooled players, and puts a BGM source and a single-sound source
 * on the camera's listener object. The PlaySE overloads look up each ID's TAudio entry and route
 * it by SourceType to one of three places: a source on a given object, a pooled source moved to a
 * point, or a source on the listener. Every source the class creates or is handed goes into one of
 * three lists, so SetMute, the volume setters, StopAllAudio and Clear can reach it later. Output
 * volumes are built as products of master, category and per-entry factors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Game;
using GameEngine;
using BeldeTo;
using AudioSpace;

/// <summary>
/// 音效管理器
/// </summary>
public static class AudioManager
{

	/// <summary>
	/// Scratch fields shared by many methods and overwritten on each call, so a value read from
	/// them holds only within the call that set it. GetAudioPlayer and AddAudioSource write
	/// TempSource too, so callers use their return value rather than the field.
	/// </summary>
	private static AudioClip TempClip = null;
	private static AudioSource TempSource = null;
	private static TAudio TempAudioInfo = null;
	private static TAudioIndex TempAudioIndex = null;

    public const int SEID_GetGold = 42;

    public const int SEID_TowerAttackHint = 90;

	/// <summary>
	/// Master and category factors that are multiplied together: with all three at 0.50, a sound
	/// effect whose entry Volume is 1 plays at 0.25.
	/// </summary>
	public static float MainVolume = 0.50f;
	public static float SEVolume = 0.50f;
	public static float BGMVolume = 0.50f;
	/// <summary>
	/// Max audible distance given to sources configured here; PlaySceneSE uses the caller's
	/// distance instead.
	/// </summary>
	public static float MaxDistance = 150.0f;
	/// <summary>
	/// Applied to each source as it is configured, and pushed to all tracked sources by SetMute.
	/// </summary>
	public static bool Mute = false;
	/// <summary>
	/// Sources for object-bound, point and caller-supplied sounds. Entries can become destroyed
	/// Unity objects, which the reverse loops below remove.
	/// </summary>
	private static List<AudioSource> AudioPlayers = new List<AudioSource>();
	/// <summary>
	/// Sources added to the listener object for global sounds, reused whenever one is idle.
	/// </summary>
	private static List<AudioSource> GlobalAudioPlayers = new List<AudioSource>();
	/// <summary>
	/// Sources registered through AddSceneSEPlayers; ChangeBGMVolume sets their volume from the BGM
	/// factor, not the SE one.
	/// </summary>
	private static List<AudioSource> SceneSEPlayers = new List<AudioSource>();

	/// <summary>
	/// Last BGM ID started, kept so ChangeBGMVolume can reapply that entry's per-entry Volume.
	/// </summary>
	private static int NowPlayBGMID = 1;
	private static AudioSource BGMPlayer;
	private static AudioSource UniqueSEPlayer;
	/// <summary>
	/// Multiplier for sounds not from the main actor: 0.5 master * 0.5 SE * 0.8 entry volume gives
	/// 0.2, and times 0.6 gives 0.12.
	/// </summary>
	private static float OtherActorVolumeDec = 0.6f;
    /// <summary>
    /// Parent of the pooled point players made by GetAudioPlayer; only Start sets it, and Clear and
    /// GetAudioPlayer read its transform, so Start must run first.
    /// </summary>
    private static GameObject AudioRoot = null;

    public static GameObject AudioPrefab = null;
	/// <summary>
	/// Returns the main camera's GlobalListener object, or null when there is no main camera.
	/// </summary>
	private static GameObject Listener{
		get {
			if (GameGloble.mainCamera) {
				return GameGloble.mainCamera.GlobalListener;
			}
			return null;
		}
	}
	
	/// <summary>
	/// Must run before playback: it sets AudioRoot and the two listener-bound sources that PlayBGM,
	/// PlayUniqueSE, SetMute and the volume setters use directly. Without a main camera it logs and
	/// returns after creating AudioRoot, leaving those two sources unset.
	/// </summary>
	public static void Start() {
        AudioRoot = new GameObject("Audios");
        if (GameGloble.mainCamera == null)
        {
			Debug.LogError("Can't Find Main Camera!!!");
            return;
        }
		// A listener is added to the camera first, so that AddAudioSource below has an object to
		// attach to.
		if (Listener == null) {
			GameGloble.mainCamera.AddListener();
		}
		UniqueSEPlayer = AddAudioSource(Listener);
		UniqueSEPlayer.volume = SEVolume * MainVolume;
		
		BGMPlayer = AddAudioSource(Listener);
		BGMPlayer.volume = BGMVolume * MainVolume;
		BGMPlayer.loop = true;
    }
	
	/// <summary>
	/// Drops the scratch references and the prefab, destroys every tracked AudioSource component,
	/// then destroys each child object under AudioRoot. BGMPlayer and UniqueSEPlayer are not
	/// touched, so playback through them still works after a Clear.
	/// </summary>
	public static void Clear() {
		TempClip = null;
		TempSource = null;
		TempAudioInfo = null;
		TempAudioIndex = null;

		AudioPrefab = null;    		
		
		// The Unity truth test skips entries that were already destroyed.
		for (int i = 0;i < AudioPlayers.Count; i++) {
			if (AudioPlayers[i]) {
				UnityEngine.Object.Destroy(AudioPlayers[i]);
			}
		}
		AudioPlayers.Clear();
		for (int i = 0;i < GlobalAudioPlayers.Count; i++) {
			if (GlobalAudioPlayers[i]) {
				UnityEngine.Object.Destroy(GlobalAudioPlayers[i]);
			}
		}
		GlobalAudioPlayers.Clear();
		for (int i = 0;i < SceneSEPlayers.Count; i++) {
			if (SceneSEPlayers[i]) {
				UnityEngine.Object.Destroy(SceneSEPlayers[i]);
			}
		}
		SceneSEPlayers.Clear();
		// Destroys whole child GameObjects, unlike the loops above, which destroy only the
		// AudioSource components.
		for (int i = AudioRoot.transform.childCount-1; i >= 0; i--) {
			UnityEngine.Object.Destroy(AudioRoot.transform.GetChild(i).gameObject);			
		}
	}
	
	/// <summary>
	/// Registers a source owned elsewhere so that mute, SE volume changes and StopAllAudio reach
	/// it.
	/// </summary>
	public static void AddAudioPlayers(AudioSource ThisAudioSource) {
		AudioPlayers.Add(ThisAudioSource);		
	}

	public static void AddSceneSEPlayers(AudioSource ThisAudioSource) {
		SceneSEPlayers.Add(ThisAudioSource);
	}
	
    /// <summary>
    /// The Prepare methods hand a table file to its list class for loading; the Reload methods
    /// reload a table by name.
    /// </summary>
    public static void PrepareLoadFromFile(string Name)
    {
        AudioList.PrepareLoadFromFile(Name);
    }
	
	public static void PrepareLoadIndexList(string Name) {
		AudioIndexList.PrepareLoadFromFile(Name);
	}
	
	public static void PrepareLoadPackedList(string Name) {
		AudioPackedList.PrepareLoadFromFile(Name);
	}
	
	public static void ReloadFromFile(string Name) {
		AudioList.ReloadFromFile(Name);
		
	}
	
	public static void ReloadIndexList(string Name) {
		AudioIndexList.ReloadFromFile(Name);
	}
	
	/// <summary>
	/// Resolves the ID to an AudioName through AudioList and loads the clip from ResourceManager;
	/// when no clip is found it logs the ID and name and returns null.
	/// </summary>
	public static AudioClip GetAudio(int AudioID) {
		TempClip = ResourceManager.sharedManager.GetAudio(AudioList.FindAudioInfo(AudioID).AudioName);
		if (TempClip == null) {
			Debug.LogWarning("Can't Find Audio, ID:" + AudioID + ", Name:" + AudioList.FindAudioInfo(AudioID).AudioName);
			if (GameDebugger.DebugMode) NGUIDebug.Log("Can't Find Audio, ID:" + AudioID + ", Name:" + AudioList.FindAudioInfo(AudioID).AudioName);	
		}
		return TempClip;
	}
		
	/// <summary>
	/// Plays a sound with no position. Entries typed ByObject or Point need a source or a position,
	/// so they log a warning and fall back to the listener-bound global path; SourceType values
	/// other than these three play nothing.
	/// </summary>
	public static void PlaySE(bool IsMainActorAudio,int AudioID) {
		TempAudioInfo = AudioList.FindAudioInfo(AudioID);
		if (TempAudioInfo == null) {
			Debug.LogWarning("Can't Find Audio, ID:" + AudioID);
			if (GameDebugger.DebugMode) NGUIDebug.Log("Can't Find Audio, ID:" + AudioID);		
			return;
		}
		switch (TempAudioInfo.SourceType)
		{
			case TAudioPlayType.ByObject:
			case TAudioPlayType.Point:
				Debug.LogWarning("This Audio Need More Parameter! AudioID:" + AudioID);
				PlaSEAtGloble(IsMainActorAudio,TempAudioInfo);
				break;
            case TAudioPlayType.Globle:
				PlaSEAtGloble(IsMainActorAudio,TempAudioInfo);
                break;
		}
	}

    /// <summary>
    /// Plays a clip the caller has already loaded on a global listener source; the ID is used only
    /// to look up the entry's Volume.
    /// </summary>
    public static void UIPlaySE(int ID,AudioClip audioClip) {
        if (audioClip == null) {
            Debug.LogWarning("Audio ID:" + ID + " is null");
            if (GameDebugger.DebugMode)
                NGUIDebug.Log("Audio ID:" + ID + " is null");
            return;
        }
        
        TempSource = null;
		// Keeps the last idle source found. When every source is playing, a new one is added to
		// the listener and pooled.
		for (int i = 0;i < GlobalAudioPlayers.Count; i++) {
			if (!GlobalAudioPlayers[i].isPlaying) {
				TempSource = GlobalAudioPlayers[i];
			}
		}
		if (TempSource == null) {
			TempSource = AddAudioSource(Listener);
			GlobalAudioPlayers.Add(TempSource);
		}
		TempSource.clip = audioClip;
        TempSource.volume = SEVolume * MainVolume * AudioList.FindAudioInfo(ID).Volume;
		TempSource.Play();
        // Cleared so the scratch field holds no source once the call ends.
        TempSource = null;
    }
	
	/// <summary>
	/// Routes by the entry's SourceType. ByObject plays on or under Source, so the sound follows
	/// it. Point plays a pooled source at Source's current position and does not follow it. Globle
	/// ignores Source. A null Source for the first two logs a warning and plays nothing.
	/// </summary>
	public static void PlaySE(bool IsMainActorAudio,int AudioID,GameObject Source) {
		TempAudioInfo = AudioList.FindAudioInfo(AudioID);
		if (TempAudioInfo == null) {
			Debug.LogWarning("Can't Find Audio, ID:" + AudioID);
			if (GameDebugger.DebugMode) NGUIDebug.Log("Can't Find Audio, ID:" + AudioID);		
			return;
		}
		switch (TempAudioInfo.SourceType)
		{
            case TAudioPlayType.ByObject:
                if (Source != null)
                {
					PlaySEAtSource(IsMainActorAudio,TempAudioInfo,Source);	
                }
                else {
					Debug.LogWarning("Audio Source is null!");	                	
                }
                break;
            case TAudioPlayType.Point:
                if (Source != null)
                {
					PlaySEAtPoint(IsMainActorAudio,TempAudioInfo,Source.transform.position);	
                }
                else {
					Debug.LogWarning("Audio Source is null!");	                	
                }
                break;
            case TAudioPlayType.Globle:
				PlaSEAtGloble(IsMainActorAudio,TempAudioInfo);
                break;
		}
	}
	
	/// <summary>
	/// Plays at Pos through a pooled source whatever the entry's SourceType is.
	/// </summary>
	public static void PlaySE(bool IsMainActorAudio,int AudioID,Vector3 Pos) {
		TempAudioInfo = AudioList.FindAudioInfo(AudioID);
		if (TempAudioInfo == null) {
			Debug.LogWarning("Can't Find Audio, ID:" + AudioID);
			if (GameDebugger.DebugMode) NGUIDebug.Log("Can't Find Audio, ID:" + AudioID);		
			return;
		}
		PlaySEAtPoint(IsMainActorAudio,TempAudioInfo,Pos);
	}
	
	/// <summary>
	/// Plays the audio IDs in an index entry through the Source overload. It reads at most eight
	/// slots and stops at the first value not above zero, so with Audios {12, 7, 0, 5} only 12 and
	/// 7 play.
	/// </summary>
	public static void PlaySEByIndex(bool IsMainActorAudio,int AudioIndex,GameObject Source) {
		TempAudioIndex = AudioIndexList.FindAudioIndex(AudioIndex);
		if (TempAudioIndex == null) {
			Debug.LogWarning("Can't Find AudioIndex, ID:" + AudioIndex);
			if (GameDebugger.DebugMode) NGUIDebug.Log("Can't Find AudioIndex, ID:" + AudioIndex);		
			return;
		}
		for (int i=0;i < 8; i++) {
			if (TempAudioIndex.Audios[i] > 0) {
				PlaySE(IsMainActorAudio,TempAudioIndex.Audios[i],Source);
			}
			else {
				break;
			}
		}
	}

    /// <summary>
    /// Configures and starts a source the caller owns, scaling the entry volume by VolumeScale. It
    /// then tracks the source in AudioPlayers so later mute, volume and stop calls reach it; the
    /// Contains check keeps it from being added twice.
    /// </summary>
    public static void PlaySE(int ThisAudioID, AudioSource ThisAudioSource, float VolumeScale)
    {
		if (ThisAudioSource == null) {
			Debug.LogWarning("AudioSource is null, AudioID:" + ThisAudioID);	
			if (GameDebugger.DebugMode) NGUIDebug.Log("AudioSource is null, AudioID:" + ThisAudioID);			
			return;	
		}
		TAudio ThisAudioInfo = AudioList.FindAudioInfo(ThisAudioID);
		if (ThisAudioInfo == null) {
			Debug.LogWarning("Can't Find Audio, ID:" + ThisAudioID);
			if (GameDebugger.DebugMode) NGUIDebug.Log("Can't Find Audio, ID:" + ThisAudioID);		
			return;
		}
		ThisAudioSource.maxDistance = MaxDistance;
        ThisAudioSource.playOnAwake = false;
		ThisAudioSource.minDistance = 0.0f;
		ThisAudioSource.dopplerLevel = 0.0f;
        ThisAudioSource.volume = SEVolume * MainVolume * ThisAudioInfo.Volume * VolumeScale;
        ThisAudioSource.loop = ThisAudioInfo.Loop;
        ThisAudioSource.mute = Mute;
        ThisAudioSource.clip = GetAudio(ThisAudioInfo.AudioName);
        // PlayDelayed takes the entry's PlayDelay in seconds.
        ThisAudioSource.PlayDelayed(ThisAudioInfo.PlayDelay);
		if (!AudioPlayers.Contains(ThisAudioSource)) AudioPlayers.Add(ThisAudioSource);
    }
	
	/// <summary>
	/// Same steps as the overload above, but with a caller-given max distance and no volume scale;
	/// the source is tracked in AudioPlayers, not SceneSEPlayers.
	/// </summary>
	public static void PlaySceneSE(int ThisAudioID, AudioSource ThisAudioSource,float ThisMaxDistance)
    {
		if (ThisAudioSource == null) {
			Debug.LogWarning("AudioSource is null, AudioID:" + ThisAudioID);	
			if (GameDebugger.DebugMode) NGUIDebug.Log("AudioSource is null, AudioID:" + ThisAudioID);			
			return;	
		}
		TAudio ThisAudioInfo = AudioList.FindAudioInfo(ThisAudioID);
		if (ThisAudioInfo == null) {
			Debug.LogWarning("Can't Find Audio, ID:" + ThisAudioID);
			if (GameDebugger.DebugMode) NGUIDebug.Log("Can't Find Audio, ID:" + ThisAudioID);		
			return;
		}
		ThisAudioSource.maxDistance = ThisMaxDistance;
        ThisAudioSource.playOnAwake = false;
		ThisAudioSource.minDistance = 0.0f;
		ThisAudioSource.dopplerLevel = 0.0f;
        ThisAudioSource.volume = SEVolume * MainVolume * ThisAudioInfo.Volume;
        ThisAudioSource.loop = ThisAudioInfo.Loop;
        ThisAudioSource.mute = Mute;
        ThisAudioSource.clip = GetAudio(ThisAudioInfo.AudioName);
        ThisAudioSource.PlayDelayed(ThisAudioInfo.PlayDelay);
		if (!AudioPlayers.Contains(ThisAudioSource)) AudioPlayers.Add(ThisAudioSource);
    }
	
	/// <summary>
	/// Plays through the single shared UniqueSEPlayer and stops whatever it played before, so at
	/// most one of these sounds plays at a time. Sounds not from the main actor are scaled by
	/// OtherActorVolumeDec.
	/// </summary>
	public static void PlayUniqueSE(bool IsMainActorAudio,int AudioID)
	{
		UniqueSEPlayer.Stop();
		UniqueSEPlayer.clip = GetAudio(AudioID);
		if (IsMainActorAudio) {
			UniqueSEPlayer.volume = FindAudioInfo(AudioID).Volume * SEVolume * MainVolume;
		}
		else {
			UniqueSEPlayer.volume = FindAudioInfo(AudioID).Volume * SEVolume * MainVolume * OtherActorVolumeDec;
		}
		UniqueSEPlayer.Play();
	}

    public static void PlayUniqueSE(int AudioID)
    {
        UniqueSEPlayer.Stop();
        UniqueSEPlayer.clip = GetAudio(AudioID);
        UniqueSEPlayer.volume = FindAudioInfo(AudioID).Volume * SEVolume * MainVolume;
        UniqueSEPlayer.Play();
    }

    /// <summary>
    /// Plays a clip the caller has loaded on the unique player; the ID is used only for its Volume.
    /// </summary>
    public static void PlayUniqueSE(int AudioID,AudioClip ThisAudioCilp)
    {
        UniqueSEPlayer.Stop();
        UniqueSEPlayer.clip = ThisAudioCilp;
        UniqueSEPlayer.volume = FindAudioInfo(AudioID).Volume * SEVolume * MainVolume;
        UniqueSEPlayer.Play();
    }
	
	/// <summary>
	/// Replaces the looping BGM. The ID is stored first so that later ChangeBGMVolume calls reapply
	/// this entry's Volume.
	/// </summary>
	public static void PlayBGM(int AudioID) {
        NowPlayBGMID = AudioID;
		BGMPlayer.Stop();
		BGMPlayer.clip = GetAudio(AudioID);
		BGMPlayer.volume = FindAudioInfo(AudioID).Volume * BGMVolume * MainVolume;
		BGMPlayer.Play();
	}

    /// <summary>
    /// Like PlayBGM but takes a clip the caller has loaded; a null clip logs a warning and leaves
    /// the current BGM playing.
    /// </summary>
    public static void UIPlayBGM(int ID, AudioClip audioClip) {
        if (audioClip == null) {
            Debug.LogWarning("Audio ID:" + ID + " is null");
            if (GameDebugger.DebugMode)
                NGUIDebug.Log("Audio ID:" + ID + " is null");
            return;
        }
        
        NowPlayBGMID = ID;
        BGMPlayer.Stop();
        BGMPlayer.clip = audioClip;
        BGMPlayer.volume = BGMVolume * MainVolume * AudioList.FindAudioInfo(ID).Volume;
        BGMPlayer.Play();
	}
	
	public static bool BGMisPlaying() {
		return BGMPlayer.isPlaying;
	}
	
	public static void StopBGM() {
		StopAudioSource(BGMPlayer);
	}
	
	/// <summary>
	/// Stops each known source and clears its clip. Destroyed list entries are removed, and walking
	/// each list backwards keeps the remaining indices valid after RemoveAt.
	/// </summary>
	public static void StopAllAudio() {
		StopAudioSource(BGMPlayer);
		StopAudioSource(UniqueSEPlayer);
		for (int i = AudioPlayers.Count-1;i >= 0; i--) {
			if (AudioPlayers[i]) {
				StopAudioSource(AudioPlayers[i]);
			}
			else {
				AudioPlayers.RemoveAt(i);
			}
		}
		for (int i = GlobalAudioPlayers.Count-1;i >= 0; i--) {
			if (GlobalAudioPlayers[i]) {
				StopAudioSource(GlobalAudioPlayers[i]);
			}
			else {
				GlobalAudioPlayers.RemoveAt(i);
			}
		}
		for (int i = SceneSEPlayers.Count-1;i >= 0; i--) {
			if (SceneSEPlayers[i]) {
				StopAudioSource(SceneSEPlayers[i]);
			}
			else {
				SceneSEPlayers.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// Maps audio IDs to load paths through GetAudioPath. Unknown IDs are logged and skipped, so
	/// the result can be shorter than IDList and its positions need not line up with the input.
	/// </summary>
	public static List<string> GetPathList(List<int> IDList) {
		List<string> ReturnList = new List<string>();
		for(int i = 0 ; i < IDList.Count ; i++) {
			TempAudioInfo = AudioList.FindAudioInfo(IDList[i]);
			if (TempAudioInfo == null) {
				Debug.LogWarning("Can't Find Audio, ID:" + IDList[i]);
				if (GameDebugger.DebugMode) NGUIDebug.Log("Can't Find Audio, ID:" + IDList[i]);		
				continue;
		    }
            string ThisPath = GetAudioPath(TempAudioInfo.AudioName);
            ReturnList.Add(ThisPath);
        }
        return ReturnList;
    }

    /// <summary>
    /// Same mapping, applied to the ID list stored under a packed entry.
    /// </summary>
    public static List<string> GetPackedPathList(int PackedID) {
        List<string> ReturnList = new List<string>();
        List<int> IDList = AudioPackedList.FindAudioPacked(PackedID).AudioList;
		for(int i = 0 ; i < IDList.Count ; i++) {
			TempAudioInfo = AudioList.FindAudioInfo(IDList[i]);
			if (TempAudioInfo == null) {
				Debug.LogWarning("Can't Find Audio, ID:" + IDList[i]);
				if (GameDebugger.DebugMode) NGUIDebug.Log("Can't Find Audio, ID:" + IDList[i]);		
				continue;
		    }
			string ThisPath = GetAudioPath(TempAudioInfo.AudioName);
			ReturnList.Add(ThisPath);
        }
        return ReturnList;
	}

    /// <summary>
    /// Returns the packed entry's own list rather than a copy, so changes the caller makes alter
    /// the stored entry.
    /// </summary>
    public static List<int> GetPackedAudioIDList(int PackedID)
    {
        return AudioPackedList.FindAudioPacked(PackedID).AudioList;
    }

	/// <summary>
	/// Like GetPackedPathList, but returns the AudioName values without resolving paths.
	/// </summary>
	public static List<string> GetPackedNameList(int PackedID) {
        List<string> ReturnList = new List<string>();
        List<int> IDList = AudioPackedList.FindAudioPacked(PackedID).AudioList;
		for(int i = 0 ; i < IDList.Count ; i++) {
			TempAudioInfo = AudioList.FindAudioInfo(IDList[i]);
			if (TempAudioInfo == null) {
				Debug.LogWarning("Can't Find Audio, ID:" + IDList[i]);
				if (GameDebugger.DebugMode) NGUIDebug.Log("Can't Find Audio, ID:" + IDList[i]);		
				continue;
		    }
			ReturnList.Add(TempAudioInfo.AudioName);
        }
        return ReturnList;
	}
	
	/// <summary>
	/// When the current audio path is the "AudioResource/" folder, it is used directly. Otherwise
	/// NowAudioPath + name is preferred if FilePathContrller.GetPath maps it to an existing file,
	/// with "AudioResource/" + name as the fallback. For a name "hit" with no file present, the
	/// result is "AudioResource/hit".
	/// </summary>
	public static string GetAudioPath(string audioName) {
		string path;
		if(string.Equals("AudioResource/", GameAudioPath.NowAudioPath)) {
			path = "AudioResource/" + audioName;
		} else {
			path = GameAudioPath.NowAudioPath + audioName;
			string realPath = FilePathContrller.GetPath(path);
			//如果實體路徑底下沒有該資源 則使用AudioResource底下的
			if(!File.Exists(realPath)) {
				path = "AudioResource/" + audioName;
			}
		}
		return path;
	}
	
	/// <summary>
	/// An unknown ID yields "AudioResource/" followed by the number, so ID 42 gives
	/// "AudioResource/42".
	/// </summary>
	public static string GetAudioPath(int ID) {
		if (AudioList.FindAudioInfo(ID) != null) {
			var path = GetAudioPath(AudioList.FindAudioInfo(ID).AudioName);
			return path;
		}
		else {
			Debug.Log("Can't Find Audio, ID:" + ID);
			if (GameDebugger.DebugMode) NGUIDebug.Log("Can't Find Audio, ID:" + ID);
			return "AudioResource/" + ID;	
		}
	}
	
	public static TAudio FindAudioInfo(int ID) {
		return AudioList.FindAudioInfo(ID);
	}
	
	public static TAudioIndex FindAudioIndexInfo(int ID) {
		return AudioIndexList.FindAudioIndex(ID);
	}
	
	/// <summary>
	/// Stores the flag for sources created later and pushes it to all current ones, removing
	/// destroyed entries along the way.
	/// </summary>
	public static void SetMute(bool Value) {
		Mute = Value;
		BGMPlayer.mute = Mute;
		UniqueSEPlayer.mute = Mute;
		for (int i = AudioPlayers.Count-1;i >= 0; i--) {
			if (AudioPlayers[i]) {
				AudioPlayers[i].mute = Mute;
			}
			else {
				AudioPlayers.RemoveAt(i);
			}
		}
		for (int i = GlobalAudioPlayers.Count-1;i >= 0; i--) {
			if (GlobalAudioPlayers[i]) {
				GlobalAudioPlayers[i].mute = Mute;
			}
			else {
				GlobalAudioPlayers.RemoveAt(i);
			}
		}
		for (int i = SceneSEPlayers.Count-1;i >= 0; i--) {
			if (SceneSEPlayers[i]) {
				SceneSEPlayers[i].mute = Mute;
			}
			else {
				SceneSEPlayers.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// Reapplies both category volumes with the new master value. Those setters force 0 when the
	/// matching PlayerConfig mute flag is set, so a muted category's stored volume becomes 0 here
	/// too.
	/// </summary>
	public static void ChangeMainVolume(float Value) {
		MainVolume = Value;
		ChangeBGMVolume(BGMVolume);
		ChangeSEVolume(SEVolume);
	}
	
	/// <summary>
	/// With GroundSoundIsMute set, the stored BGMVolume itself becomes 0, not just the output.
	/// </summary>
	public static void ChangeBGMVolume(float Value) {
        if (PlayerConfig.GroundSoundIsMute)
        {
            Value = 0.0f;
        }

		BGMVolume = Value;
        // Reapplies the current BGM entry's Volume when NowPlayBGMID is found; otherwise the bare
        // product is used.
        if (AudioList.FindAudioInfo(NowPlayBGMID) != null)
        {
            BGMPlayer.volume = BGMVolume * MainVolume * AudioList.FindAudioInfo(NowPlayBGMID).Volume;
        }
        else {
            BGMPlayer.volume = BGMVolume * MainVolume;   
        }
		for (int i = SceneSEPlayers.Count-1;i >= 0; i--) {
			if (SceneSEPlayers[i]) {
				SceneSEPlayers[i].volume = BGMVolume * MainVolume;	
			}
			else {
				SceneSEPlayers.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// Forced to 0 when SoundEffectIsMute is set. The unique player and each tracked SE source is
	/// then set to MainVolume * SEVolume, without its per-entry Volume or the actor reduction.
	/// </summary>
	public static void ChangeSEVolume(float Value) {
        if (PlayerConfig.SoundEffectIsMute)
        {
            Value = 0.0f;
        }

		SEVolume = Value;
		UniqueSEPlayer.volume = MainVolume * SEVolume;	
		for (int i = AudioPlayers.Count-1;i >= 0; i--) {
			if (AudioPlayers[i]) {
				AudioPlayers[i].volume = MainVolume * SEVolume;
			}
			else {
				AudioPlayers.RemoveAt(i);
			}
		}
		for(int i = GlobalAudioPlayers.Count-1;i >= 0; i--) {
			if (GlobalAudioPlayers[i]) {
				GlobalAudioPlayers[i].volume = MainVolume * SEVolume;
			}
			else {
				GlobalAudioPlayers.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// Name-based load used by the play paths; it logs and returns null when ResourceManager has no
	/// clip.
	/// </summary>
	private static AudioClip GetAudio(string Name) {
		TempClip = ResourceManager.sharedManager.GetAudio(Name);
		if (TempClip == null) {
			Debug.LogWarning("Can't Find Audio, Name:" + Name);
			if (GameDebugger.DebugMode) NGUIDebug.Log("Can't Find Audio, Name:" + Name);	
		}
		return TempClip;
	}
	
	/// <summary>
	/// Returns an idle pooled source under AudioRoot, scanning from the end and removing destroyed
	/// entries; the parent check passes over sources registered from outside. If none is free, it
	/// creates one from AudioPrefab, or a bare object with linear rolloff, and parents it under
	/// AudioRoot. With three tracked sources the new object is named AudioPlayer4.
	/// </summary>
	private static AudioSource GetAudioPlayer() {
		for(int i = AudioPlayers.Count-1;i >= 0; i--) {
			if (AudioPlayers[i]) {
				if (!AudioPlayers[i].isPlaying && AudioPlayers[i].transform.parent == AudioRoot.transform) {
					return AudioPlayers[i];	
				}
			}
			else {
				AudioPlayers.RemoveAt(i);
			}	
		}
        GameObject NewGameObject;
        if (AudioPrefab != null)
        {
            NewGameObject = (GameObject)UnityEngine.Object.Instantiate(AudioPrefab);
            TempSource = NewGameObject.GetComponent<AudioSource>();
            TempSource.playOnAwake = false;
            TempSource.maxDistance = MaxDistance;
            TempSource.minDistance = 0.0f;
            TempSource.dopplerLevel = 0.0f;
        }
        else {
			NewGameObject = new GameObject();
			TempSource = NewGameObject.AddComponent<AudioSource>();
            TempSource.rolloffMode = AudioRolloffMode.Linear;
            TempSource.playOnAwake = false;
			TempSource.maxDistance = MaxDistance;
			TempSource.minDistance = 0.0f;
			TempSource.dopplerLevel = 0.0f;
		}
        NewGameObject.name = "AudioPlayer" + (AudioPlayers.Count + 1);
		NewGameObject.transform.parent = AudioRoot.transform;
		TempSource.mute = Mute;
		TempSource.loop = false;
		AudioPlayers.Add(TempSource);
		return TempSource;
	}    
	
	/// <summary>
	/// Reuses the last idle AudioSource on Source or its children. If all are busy or there are
	/// none, it adds one: an AudioPrefab instance parented at Source's origin, or a component on
	/// Source itself. Either way the sound moves with Source.
	/// </summary>
	private static void PlaySEAtSource(bool IsMainActorAudio,TAudio ThisAudioInfo,GameObject Source) {
		AudioSource[] ChildSources = Source.GetComponentsInChildren<AudioSource>();
		TempSource = null;
		if (ChildSources.Length > 0) {
			for (int i = 0;i < ChildSources.Length; i++) {
				if (!ChildSources[i].isPlaying) {
					TempSource = ChildSources[i];
				}
			}
		}
		if (TempSource == null) {
			if (AudioPrefab != null) {	
                var tempObject = (GameObject)UnityEngine.Object.Instantiate(AudioPrefab);
                TempSource = tempObject.GetComponent<AudioSource>();
                tempObject.transform.parent = Source.transform;
                tempObject.transform.localPosition = Vector3.zero;
			}
			else {
				TempSource = Source.AddComponent<AudioSource>();
				TempSource.rolloffMode = AudioRolloffMode.Linear;
			}	

			TempSource.maxDistance = MaxDistance;
            TempSource.playOnAwake = false;
			TempSource.minDistance = 0.0f;
			TempSource.dopplerLevel = 0.0f;
		}	
		TempSource.clip = GetAudio(ThisAudioInfo.AudioName);
		if (IsMainActorAudio) {
			TempSource.volume = SEVolume * MainVolume * ThisAudioInfo.Volume;
		}
		else {
			TempSource.volume = SEVolume * MainVolume * ThisAudioInfo.Volume * OtherActorVolumeDec;
		}
		TempSource.loop = ThisAudioInfo.Loop;
		TempSource.mute = Mute;
		TempSource.PlayDelayed(ThisAudioInfo.PlayDelay);
		if (!AudioPlayers.Contains(TempSource)) AudioPlayers.Add(TempSource);
	}
	
	/// <summary>
	/// Moves a pooled source to Pos. Looping is forced off here whatever the entry's Loop flag
	/// says.
	/// </summary>
	private static void PlaySEAtPoint(bool IsMainActorAudio,TAudio ThisAudioInfo,Vector3 Pos) {
		TempSource = GetAudioPlayer();
		TempSource.transform.position = Pos;
		TempSource.clip = GetAudio(ThisAudioInfo.AudioName);
		if (IsMainActorAudio) {
			TempSource.volume = SEVolume * MainVolume * ThisAudioInfo.Volume;
		}
		else {
			TempSource.volume = SEVolume * MainVolume * ThisAudioInfo.Volume * OtherActorVolumeDec;
		}
		TempSource.loop = false;
		TempSource.mute = Mute;
		TempSource.PlayDelayed(ThisAudioInfo.PlayDelay);
	}
	
	/// <summary>
	/// Reuses the last idle listener-bound source or adds a new one. It plays at once without
	/// PlayDelay, and looping stays off as AddAudioSource set it.
	/// </summary>
	private static void PlaSEAtGloble(bool IsMainActorAudio,TAudio ThisAudioInfo) {		
		TempSource = null;
		for (int i = 0;i < GlobalAudioPlayers.Count; i++) {
			if (!GlobalAudioPlayers[i].isPlaying) {
				TempSource = GlobalAudioPlayers[i];
			}
		}
		if (TempSource == null) {
			TempSource = AddAudioSource(Listener);
			GlobalAudioPlayers.Add(TempSource);
		}
		TempSource.clip = GetAudio(ThisAudioInfo.AudioName);
		if (IsMainActorAudio) {
			TempSource.volume = SEVolume * MainVolume * ThisAudioInfo.Volume;
		}
		else {
			TempSource.volume = SEVolume * MainVolume * ThisAudioInfo.Volume * OtherActorVolumeDec;
		}
		TempSource.Play();
		TempSource = null;		
	}
	
	/// <summary>
	/// Adds a source to Parent with this class's defaults: the current Mute, no auto-play, no loop,
	/// linear rolloff and MaxDistance.
	/// </summary>
	private static AudioSource AddAudioSource(GameObject Parent) {
		TempSource = Parent.AddComponent<AudioSource>();
		TempSource.mute = Mute;
		TempSource.playOnAwake = false;
		TempSource.loop = false;
        TempSource.rolloffMode = AudioRolloffMode.Linear;
		TempSource.maxDistance = MaxDistance;
		return TempSource;
	}
	
	/// <summary>
	/// Clearing the clip after stopping leaves the source idle and holding no clip until it is next
	/// played.
	/// </summary>
	private static void StopAudioSource(AudioSource SourceToStop) {
		SourceToStop.Stop();
		SourceToStop.clip = null;
	}
	    
}
