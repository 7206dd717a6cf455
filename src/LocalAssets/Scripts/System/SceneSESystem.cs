/*
 * Loads placed ambient sounds from a CSV table and creates one sound object per entry for the
 * current map. LoadFromString parses each row into a TSceneSEInfo kept in a dictionary by ID.
 * Initialize then instantiates the audio prefab for each entry whose map type matches, puts it
 * under a shared root object, and hands the entry to a SceneSESource. Clear destroys that root and
 * its children but keeps the loaded table for the next map.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using BeldeTo;
using SceneSESpace;

namespace SceneSESpace
{
	/// <summary>
	/// 场景音效信息
	/// </summary>
	public class TSceneSEInfo
	{
		/// <summary>
		/// 编号
		/// </summary>
		public int ID;
		/// <summary>
		/// 音效编号
		/// </summary>
		public int AudioID;
		/// <summary>
		/// 地图类型
		/// </summary>
		public byte MapType;
		/// <summary>
		/// 位置
		/// </summary>
		public Vector3 Position;
		/// <summary>
		/// 音效范围
		/// </summary>
		public float SERange;
		/// <summary>
		/// 最小播放间隔(S)
		/// </summary>
		public float MinCD;
		/// <summary>
		/// 最大播放间隔(S)
		/// </summary>
		public float MaxCD;
		/// <summary>
		/// 构造
		/// </summary>
		public TSceneSEInfo()
		{
		}
		/// <summary>
		/// 从字符串加载
		/// </summary>
		public void LoadFromString(string[] values, out int ErrorIndex)
		{
			// Expects nine columns: ID, name, audio ID, map type, X, Z, range, min cooldown and
			// max cooldown. All of them use strict parsing, so an empty cell fails the row.
			int index = 0;
			ErrorIndex = -1;
			try
			{
				ID = int.Parse(values[index++]);
				index++;    // 名称
				AudioID = int.Parse(values[index++]);
				MapType = byte.Parse(values[index++]);
				float PosX = float.Parse(values[index++]);
				// The table has no height column, so every sound sits at Y = 0.
				float PosY = 0;
				float PosZ = float.Parse(values[index++]);
				Position = new Vector3(PosX, PosY, PosZ);
				SERange = float.Parse(values[index++]);
				MinCD = float.Parse(values[index++]);
				MaxCD = float.Parse(values[index++]);
			}
			catch
			{
				// ErrorIndex is one past the failing column; fields read before the failure are
				// kept.
				ErrorIndex = index;
			}
		}
		
	}
}

/// <summary>
/// 场景音效管理器
/// </summary>
public static class SceneSEManager
{
	/// <summary>
	/// 音效物体列表
	/// </summary>
	private static List<SceneSESource> ObjectList = new List<SceneSESource>();
	/// <summary>
	/// 场景音效集合对象
	/// </summary>
	private static GameObject SceneSERoot = null;
	/// <summary>
	/// 场景音效列表
	/// </summary>
	private static Dictionary<int, SceneSESpace.TSceneSEInfo> InfoList = new Dictionary<int, SceneSESpace.TSceneSEInfo>();

	/// <summary>
	/// 准备
	/// </summary>
	public static void Initialize(int MapType)
	{
		// Without the audio prefab, no root is created and nothing is spawned.
		if (AudioManager.AudioPrefab == null)
		{
			Debug.LogWarning("AudioPrefab is null!");
			return;
		}
		SceneSERoot = new GameObject("SceneSERoot");
		SceneSERoot.transform.position = Vector3.zero;
		GameObject tmpObject;
		SceneSESpace.SceneSESource tmpSceneSESource;
		foreach (KeyValuePair<int, SceneSESpace.TSceneSEInfo> pair in InfoList)
		{
			// The stored byte is compared as an integer with the requested map type.
			if (pair.Value.MapType == MapType)
			{
				tmpObject = (GameObject)GameObject.Instantiate(AudioManager.AudioPrefab);
				// Each object is named after its entry ID.
				tmpObject.name = pair.Value.ID.ToString();
				tmpObject.transform.parent = SceneSERoot.transform;
				tmpSceneSESource = tmpObject.AddComponent<SceneSESource>();
				tmpSceneSESource.Initialize(pair.Value);
				ObjectList.Add(tmpSceneSESource);
			}
		}
	}

	/// <summary>
	/// 清除
	/// </summary>
	public static void Clear()
	{
		if (SceneSERoot != null)
		{
			// Destroying the root also destroys every spawned sound object under it.
			GameObject.Destroy(SceneSERoot);
		}
		ObjectList.Clear();
	}

	/// <summary>
	/// 得到列表数
	/// </summary>
	public static int GetListCount()
	{
		return InfoList.Count;
	}

	/// <summary>
	/// 添加信息
	/// </summary>
	public static bool Add(SceneSESpace.TSceneSEInfo ThisInfo)
	{
		if (!InfoList.ContainsKey(ThisInfo.ID))
		{
			InfoList.Add(ThisInfo.ID, ThisInfo);
			return true;
		}
		else 
		{
			Debug.LogWarning("SceneSEInfo is exists. ID:" + ThisInfo.ID.ToString());
			return false;
		}
	}

	/// <summary>
	/// 搜索
	/// </summary>
	public static SceneSESpace.TSceneSEInfo Find(int ID)
	{
		SceneSESpace.TSceneSEInfo tmpInfo = null;
		InfoList.TryGetValue(ID, out tmpInfo);
		return tmpInfo;
	}

	/// <summary>
	/// 从文件加载信息
	/// </summary>
	public static void PrepareLoadFromFile(string FileName)
	{
		FileLoader.PrepareLoadFile(FileName, LoadFromString);
	}
	/// <summary>
	/// 从字符串加载信息
	/// </summary>
	public static void LoadFromString(string Src)
	{
		string[][] tmpCSVDatas = CSVUtil.SplitCSV(Src);
		SceneSESpace.TSceneSEInfo tmpInfo;
		int ErrorIndex = -1;
		// Row 0 is a header; for a duplicate ID the first entry is kept and a warning is logged.
		for (int i = 1; i < tmpCSVDatas.Length; i++)
		{
			try
			{
				ErrorIndex = -1;
				tmpInfo = new SceneSESpace.TSceneSEInfo();
				tmpInfo.LoadFromString(tmpCSVDatas[i], out ErrorIndex);
				Add(tmpInfo);
			}
			catch
			{
				Debug.LogError("Load SceneSEInfo Error! At Line:" + (i + 1).ToString() + "  Index:" + ErrorIndex);
				NGUIDebug.Log("Load SceneSEInfo Error! At Line:" + (i + 1).ToString() + "  Index:" + ErrorIndex);
			}
		}
	}
}
