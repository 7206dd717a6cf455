/*
 * Plays hero voice lines from two CSV tables. A hero table maps each hero ID to seven voice-group
 * IDs, one slot per voice kind. A group table holds each group's chance, cooldown range, listener
 * rule, volume for non-main actors and up to ten audio IDs. HeroVoiceManager parses both tables
 * into dictionaries keyed by ID, resolves a hero and voice kind to a group, and asks that group to
 * play. Groups are stored once by their own ID, so heroes naming the same group share its cooldown
 * timer and its pool of remaining clips.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameEngine;
using BeldeTo;

namespace HeroVoiceSpace
{
	/// <summary>
	/// 英雄语音组信息
	/// </summary>
	public class THeroVoiceGroup
	{
		/// <summary>
		/// 编号
		/// </summary>
		private int mID;
		public int ID
		{
			get { return mID; }
		}
		/// <summary>
		/// 播放几率
		/// </summary>
		private int mPlayProbability;
		/// <summary>
		/// 最小间隔时间
		/// </summary>
		private float mMinCD;
		/// <summary>
		/// 最大间隔时间
		/// </summary>
		private float mMaxCD;
		/// <summary>
		/// 听者类型
		/// </summary>
		private HeroVoiceListenerType mListenerType;
		/// <summary>
		/// 听者不是主机时的音量
		/// </summary>
		private float mOtherListenerVolume;
		/// <summary>
		/// 随机类型
		/// </summary>
		private HeroVoiceRandomType mRandomType;

		/// <summary>
		/// 语音ID
		/// </summary>
		private List<int> mAudiosID;

		/// <summary>
		/// 剩余音频
		/// </summary>
		private List<int> RemainderAudioList;
		/// <summary>
		/// 下一次可以播放的时间
		/// </summary>
		private float LastCanPlayTime;

		/// <summary>
		/// 构造
		/// </summary>
		public THeroVoiceGroup()
		{
		}

		/// <summary>
		/// 初始化
		/// </summary>
		public void Initialize()
		{
			// Starts the cooldown: the group cannot play until a random moment between mMinCD and
			// mMaxCD seconds from now; for example, 3 and 8 give a wait of 3 to 8 seconds.
			LastCanPlayTime = Time.time + UnityEngine.Random.Range(mMinCD, mMaxCD);
		}

		/// <summary>
		/// 准备读取组资源
		/// </summary>
		public void PrepareLoadGroupResource(NormalEvent OnLoadFinish)
		{
			// Builds one resource path per audio ID and queues them all as audio in a single
			// request, passing OnLoadFinish to the resource manager as the completion callback.
			List<string> tmpFileList = new List<string>();
			for (int i = 0; i < mAudiosID.Count; i++)
			{
				tmpFileList.Add(AudioManager.GetAudioPath(mAudiosID[i]));
			}
			ResourceManager.sharedManager.AddFileList(tmpFileList, ResourceType.RT_Audio, false, OnLoadFinish);
		}

		/// <summary>
		/// 播放语音
		/// </summary>
		public void PlayVoice(ActorController ThisActor, AudioSource ThisAudioSource)
		{
			// The checks run in a set order: a busy source, a leader-only group played for another
			// actor, or an unexpired cooldown each return before the cooldown is touched.
			if (ThisAudioSource.isPlaying)
			{
				return;
			}
			if (mListenerType == HeroVoiceListenerType.Leader)
			{
				if (ThisActor != Game.GameGloble.MainActor)
				{
					return;
				}
			}
			if (Time.time < LastCanPlayTime)
			{
				return;
			}
			// The cooldown restarts before the chance roll, so a failed roll still blocks this
			// group until the next window.
			LastCanPlayTime = Time.time + UnityEngine.Random.Range(mMinCD, mMaxCD);
			// The roll is an integer from 1 to 99, and the clip plays only if the roll is at most
			// mPlayProbability; for example, 30 lets rolls 1 to 30 through, while 100 lets every
			// roll pass.
			if (UnityEngine.Random.Range(1, 100) > mPlayProbability)
			{
				return;
			}
			int ID = 0;
			// With an empty pool, Range(0, 0) returns 0, the clamp below turns it into -1, and ID
			// stays 0 for the play call.
			int i = UnityEngine.Random.Range(0, RemainderAudioList.Count);
			if (i >= RemainderAudioList.Count)
			{
				i = RemainderAudioList.Count - 1;
			}
			if (i >= 0)
			{
				ID = RemainderAudioList[i];
				// In Reject mode a picked clip leaves the pool until every clip has played once,
				// then the pool refills from the full list; other modes allow repeats. With clips
				// A, B and C, after A and C are drawn only B can come next.
				if (mRandomType == HeroVoiceRandomType.Reject)
				{
					RemainderAudioList.RemoveAt(i);
					if (RemainderAudioList.Count <= 0)
					{
						RemainderAudioList.AddRange(mAudiosID);
					}
				}
			}
			float volume = 1;
			// Only the main actor hears full volume; any other actor gets the group's configured
			// volume.
			if (ThisActor != Game.GameGloble.MainActor)
			{
				volume = mOtherListenerVolume;
			}
			AudioManager.PlaySE(ID, ThisAudioSource, volume);
		}

		/// <summary>
		/// 播放随机语音
		/// </summary>
		public void PlaySelectedVoice()
		{
			// Picks a clip by the same pool rules as PlayVoice but skips the busy, listener,
			// cooldown and chance checks, and plays through PlayUniqueSE instead of a given
			// AudioSource.
			int ID = 0;
			int i = UnityEngine.Random.Range(0, RemainderAudioList.Count);
			if (i >= RemainderAudioList.Count)
			{
				i = RemainderAudioList.Count - 1;
			}
			if (i >= 0)
			{
				ID = RemainderAudioList[i];
				if (mRandomType == HeroVoiceRandomType.Reject)
				{
					RemainderAudioList.RemoveAt(i);
					if (RemainderAudioList.Count <= 0)
					{
						RemainderAudioList.AddRange(mAudiosID);
					}
				}
			}
			AudioManager.PlayUniqueSE(ID);
		}
		/// <summary>
		/// 从字符串加载
		/// </summary>
		public void LoadFromString(string[] values, out int ErrorIndex)
        {
			// Expects eighteen columns: ID, name, chance, min cooldown, max cooldown, listener
			// type, other-listener volume, random type, then exactly ten audio ID columns. Errors
			// are caught here, so the caller always gets an object, which keeps the fields set
			// before the failure.
			int index = 0;
			ErrorIndex = -1;
			try
			{
				// Only the ID uses int.Parse; the other columns go through MyCommon helpers that
				// are given a default (100 for chance, 0 elsewhere).
				mID = int.Parse(values[index++]);
				index++;	// 名称
				mPlayProbability = MyCommon.StringToIntDef(values[index++], 100);
				mMinCD = MyCommon.StringToFloatDef(values[index++], 0f);
				mMaxCD = MyCommon.StringToFloatDef(values[index++], 0f);
				mListenerType = (HeroVoiceListenerType)MyCommon.StringToIntDef(values[index++], 0);
				mOtherListenerVolume = MyCommon.StringToFloatDef(values[index++], 0f);
				mRandomType = (HeroVoiceRandomType)MyCommon.StringToIntDef(values[index++], 0);
				mAudiosID = new List<int>();
				RemainderAudioList = new List<int>();
				// IDs of zero or less mark empty slots and are skipped; each kept ID goes into
				// both the full list and the starting pool.
				for (int i = 0; i < 10; i++)
				{
					int value = MyCommon.StringToIntDef(values[index++], 0);
					if (value > 0)
					{
						mAudiosID.Add(value);
						RemainderAudioList.Add(value);
					}
				}
			}
			catch
			{
				// Each read moves index past its column before parsing, so ErrorIndex is one more
				// than the failing column; a bad ID, for example, gives 1.
				ErrorIndex = index;
			}
		}
	}

	/// <summary>
	/// 英雄语音信息
	/// </summary>
	public class THeroVoiceInfo
	{
		/// <summary>
		/// 编号
		/// </summary>
		public int ID;

		/// <summary>
		/// 组编号
		/// </summary>
		public int[] VoiceGroups = new int[HeroVoiceManager.HeroVoiceGroupCount];

		/// <summary>
		/// 构造
		/// </summary>
		public THeroVoiceInfo()
		{
		}
		/// <summary>
		/// 从字符串加载
		/// </summary>
		public void LoadFromString(string[] values, out int ErrorIndex)
		{
			// Expects nine columns: ID, name, then one group ID per voice slot. As in the group
			// loader, errors are caught and reported only through ErrorIndex.
			int index = 0;
			ErrorIndex = -1;
			try
			{
				ID = int.Parse(values[index++]);
				index++;	// 名称
				// Slot i holds the group for voice kind i, so slot 0 is the Selected group; a
				// value of 0 means the slot has no group.
				for (int i = 0; i < HeroVoiceManager.HeroVoiceGroupCount; i++)
				{
					VoiceGroups[i] = MyCommon.StringToIntDef(values[index++], 0);
				}
			}
			catch
			{
				ErrorIndex = index;
			}
		}
	}
}

/// <summary>
/// 英雄语音管理器
/// </summary>
public static class HeroVoiceManager
{
	/// <summary>
	/// 语音种类枚举
	/// </summary>
	public enum HeroVoiceType
	{
		/// <summary>
		/// Each value's integer is used as an index into THeroVoiceInfo.VoiceGroups.
		/// </summary>
		Selected,
		Idle,
		Move,
		Damaged,
		Skill1,
		Skill2,
		Skill3,
		Skill4,
	}

	/// <summary>
	/// 语音种类数
	/// </summary>
	public const int HeroVoiceGroupCount = 7;

	/// <summary>
	/// 语音信息列表
	/// </summary>
	private static Dictionary<int, HeroVoiceSpace.THeroVoiceInfo> InfoList = new Dictionary<int, HeroVoiceSpace.THeroVoiceInfo>();
	/// <summary>
	/// 语音组列表
	/// </summary>
	private static Dictionary<int, HeroVoiceSpace.THeroVoiceGroup> GroupList = new Dictionary<int, HeroVoiceSpace.THeroVoiceGroup>();
	/// <summary>
	/// 准备状态
	/// </summary>
	private static bool Initialized = false;

	/// <summary>
	/// 准备
	/// </summary>
	public static void Initialize()
	{
		// Restarts the cooldown of every group loaded so far, so it belongs after the group table
		// is loaded. Until this has run, PlayHeroVoice and ResetHeroGroupsCD do nothing.
		foreach(KeyValuePair<int, HeroVoiceSpace.THeroVoiceGroup> pair in GroupList)
		{
			pair.Value.Initialize();
		}
		Initialized = true;
	}

	/// <summary>
	/// 结束
	/// </summary>
	public static void End()
	{
		Initialized = false;
	}

	/// <summary>
	/// 重置英雄组CD
	/// </summary>
	public static void ResetHeroGroupsCD(int HeroID)
	{
		// Restarts the cooldown of every group this hero names, which also affects any other hero
		// sharing those groups.
		if (!Initialized)
		{
			return;
		}
		if (HeroID <= 0)
		{
			return;
		}
		HeroVoiceSpace.THeroVoiceInfo tmpHeroVoiceInfo = FindInfo(HeroID);
		if (tmpHeroVoiceInfo == null)
		{
			return;
		}
		HeroVoiceSpace.THeroVoiceGroup tmpHeroVoiceGroup;
		for (int i = 0; i < HeroVoiceGroupCount; i++)
		{
			if (tmpHeroVoiceInfo.VoiceGroups[i] > 0)
			{
				tmpHeroVoiceGroup = FindGroup(tmpHeroVoiceInfo.VoiceGroups[i]);
				if (tmpHeroVoiceGroup != null)
				{
					tmpHeroVoiceGroup.Initialize();
				}
			}
		}
	}

	/// <summary>
	/// 播放语音
	/// </summary>
	public static void PlayHeroVoice(int HeroID, HeroVoiceType VoiceType, ActorController ThisActor, AudioSource ThisAudioSource)
	{
		if (!Initialized)
		{
			return;
		}
		if (HeroID <= 0)
		{
			return;
		}
		HeroVoiceSpace.THeroVoiceInfo tmpHeroVoiceInfo = FindInfo(HeroID);
		if (tmpHeroVoiceInfo == null)
		{
			return;
		}
		// Voice kinds past the seven slots, such as Skill4 with value 7, return here and play
		// nothing.
		if ((int)VoiceType > tmpHeroVoiceInfo.VoiceGroups.Length - 1)
		{
			return;
		}
		if (tmpHeroVoiceInfo.VoiceGroups[(int)VoiceType] <= 0)
		{
			return;
		}
		// A nonzero slot that names no loaded group is logged as a warning, and also shown on
		// screen in debug mode.
		HeroVoiceSpace.THeroVoiceGroup tmpHeroVoiceGroup = FindGroup(tmpHeroVoiceInfo.VoiceGroups[(int)VoiceType]);
		if (tmpHeroVoiceGroup == null)
		{
			Debug.LogWarning("Can't find HeroVoiceGroup, HeroID:" + HeroID.ToString() + "  Type:" + VoiceType);
			if (GameDebugger.DebugMode)
			{
				NGUIDebug.Log("Can't find HeroVoiceGroup, HeroID:" + HeroID.ToString() + "  Type:" + VoiceType);
			}
			return;
		}
		tmpHeroVoiceGroup.PlayVoice(ThisActor, ThisAudioSource);
	}

	/// <summary>
	/// 准备加载选中语音
	/// </summary>
	public static void PrepareLoadSelectVoice(int HeroID, NormalEvent OnLoadFinish)
	{
		// A HeroID of 0 or less returns without calling OnLoadFinish. A missing hero or Selected
		// group still calls it, below.
		if (HeroID <= 0)
		{
			return;
		}
		HeroVoiceSpace.THeroVoiceInfo tmpHeroVoiceInfo = FindInfo(HeroID);
		if (tmpHeroVoiceInfo == null)
        {
			OnLoadFinish();
			return;
		}
		if (tmpHeroVoiceInfo.VoiceGroups.Length <= 0)
		{
			return;
		}
		// Only the Selected group's clips are queued for loading.
		HeroVoiceSpace.THeroVoiceGroup tmpHeroVoiceGroup = FindGroup(tmpHeroVoiceInfo.VoiceGroups[0]);
		if (tmpHeroVoiceGroup == null)
		{
			Debug.LogWarning("Can't find HeroVoiceGroup, HeroID:" + HeroID.ToString() + "  Type:Selected");
			if (GameDebugger.DebugMode)
			{
				NGUIDebug.Log("Can't find HeroVoiceGroup, HeroID:" + HeroID.ToString() + "  Type:Selected");
			}
			OnLoadFinish();
			return;
		}
		tmpHeroVoiceGroup.PrepareLoadGroupResource(OnLoadFinish);
	}

	/// <summary>
	/// 播放英雄选择语音
	/// </summary>
	public static void PlayHeroSelectVoice(int HeroID)
	{
		// Unlike PlayHeroVoice, this path does not check Initialized, and the Selected group plays
		// without cooldown or chance.
		if (HeroID <= 0)
		{
			return;
		}
		HeroVoiceSpace.THeroVoiceInfo tmpHeroVoiceInfo = FindInfo(HeroID);
		if (tmpHeroVoiceInfo == null)
		{
			Debug.LogWarning("Can't find HeroVoice Info, HeroID:" + HeroID.ToString());
			if (GameDebugger.DebugMode)
			{
				NGUIDebug.Log("Can't find HeroVoice Info, HeroID:" + HeroID.ToString());
			}
			return;
		}
		if (tmpHeroVoiceInfo.VoiceGroups.Length <= 0)
		{
			return;
		}
		HeroVoiceSpace.THeroVoiceGroup tmpHeroVoiceGroup = FindGroup(tmpHeroVoiceInfo.VoiceGroups[0]);
		if (tmpHeroVoiceGroup == null)
		{
			Debug.LogWarning("Can't find HeroVoiceGroup, HeroID:" + HeroID.ToString() + "  Type:Selected");
			if (GameDebugger.DebugMode)
			{
				NGUIDebug.Log("Can't find HeroVoiceGroup, HeroID:" + HeroID.ToString() + "  Type:Selected");
			}
			return;
		}
		tmpHeroVoiceGroup.PlaySelectedVoice();
	}

	/// <summary>
	/// 添加语音信息
	/// </summary>
	private static bool AddVoiceInfo(HeroVoiceSpace.THeroVoiceInfo ThisInfo)
	{
		// On a duplicate ID the first entry stays and the later one is dropped with a warning.
		if (!InfoList.ContainsKey(ThisInfo.ID))
		{
			InfoList.Add(ThisInfo.ID, ThisInfo);
			return true;
		}
		else 
		{
			Debug.LogWarning("VoiceInfo is exists. ID:" + ThisInfo.ID.ToString());
			return false;
		}
	}

	/// <summary>
	/// 搜索信息
	/// </summary>
	private static HeroVoiceSpace.THeroVoiceInfo FindInfo(int ID)
	{
		HeroVoiceSpace.THeroVoiceInfo tmpInfo = null;
		// Returns null when the ID is missing; every caller checks for that.
		InfoList.TryGetValue(ID, out tmpInfo);
		return tmpInfo;
	}

	/// <summary>
	/// 添加语音组
	/// </summary>
	private static bool AddVoiceGroup(HeroVoiceSpace.THeroVoiceGroup ThisGroup)
	{
		if (!GroupList.ContainsKey(ThisGroup.ID))
		{
			GroupList.Add(ThisGroup.ID, ThisGroup);
			return true;
		}
		else
        {
			Debug.LogWarning("Group is exists. ID:" + ThisGroup.ID.ToString());
			return false;
		}
	}

	/// <summary>
	/// 搜索语音组
	/// </summary>
	private static HeroVoiceSpace.THeroVoiceGroup FindGroup(int ID)
	{
		HeroVoiceSpace.THeroVoiceGroup tmpGroup = null;
		GroupList.TryGetValue(ID, out tmpGroup);
		return tmpGroup;
	}

	/// <summary>
	/// 从文件加载信息列表
	/// </summary>
	public static void PrepareLoadInfoListFromFile(string FileName)
	{
		// Passes the file name to FileLoader, with LoadInfoListFromString as the callback that
		// receives the file's text.
		FileLoader.PrepareLoadFile(FileName, LoadInfoListFromString);
	}
	/// <summary>
	/// 从字符串加载信息列表
	/// </summary>
	public static void LoadInfoListFromString(string Src)
	{
		string[][] tmpCSVDatas = CSVUtil.SplitCSV(Src);
		HeroVoiceSpace.THeroVoiceInfo tmpInfo;
		int ErrorIndex = -1;
		// Row 0 is skipped as a header; the logged line, i + 1, is the 1-based row.
		for (int i = 1; i < tmpCSVDatas.Length; i++)
		{
			try
			{
				tmpInfo = new HeroVoiceSpace.THeroVoiceInfo();
				// Parse errors are caught inside LoadFromString, so a row with bad data is still
				// added with whatever fields were read.
				tmpInfo.LoadFromString(tmpCSVDatas[i], out ErrorIndex);
				AddVoiceInfo(tmpInfo);
			}
			catch
			{
				Debug.LogError("Load HeroVoiceInfo Error! At Line:" + (i + 1).ToString() + "  Index:" + ErrorIndex);
				NGUIDebug.Log("Load HeroVoiceInfo Error! At Line:" + (i + 1).ToString() + "  Index:" + ErrorIndex);
			}
		}
	}

	/// <summary>
	/// 从文件加载组列表
	/// </summary>
	public static void PrepareLoadGroupListFromFile(string FileName)
	{
		FileLoader.PrepareLoadFile(FileName, LoadGroupListFromString);
	}
	/// <summary>
	/// 从字符串加载组列表
	/// </summary>
	public static void LoadGroupListFromString(string Src)
	{
		// Same flow as the info list: the header row is skipped, each row is parsed and added, and
		// duplicates are dropped.
		string[][] tmpCSVDatas = CSVUtil.SplitCSV(Src);
		HeroVoiceSpace.THeroVoiceGroup tmpGroup;
		int ErrorIndex = -1;
		for (int i = 1; i < tmpCSVDatas.Length; i++)
		{
			try
			{
				tmpGroup = new HeroVoiceSpace.THeroVoiceGroup();
				tmpGroup.LoadFromString(tmpCSVDatas[i], out ErrorIndex);
				AddVoiceGroup(tmpGroup);
			}
			catch
			{
				Debug.LogError("Load HeroVoiceGroup Error! At Line:" + (i + 1).ToString() + "  Index:" + ErrorIndex);
				NGUIDebug.Log("Load HeroVoiceGroup Error! At Line:" + (i + 1).ToString() + "  Index:" + ErrorIndex);
			}
		}
	}
}
