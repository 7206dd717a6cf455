/*
 * Holds the catalog of UI scene descriptions, keyed by scene name and filled from CSV text.
 * PrepareLoadFromFile passes LoadFromString to the file loader as its callback, and FindScene
 * returns null for unknown names.
 */
using System;
using System.Collections.Generic;
using GUIBase;
using UnityEngine;

public static class UISceneList
{
    static private Dictionary<string, UISceneInfo> SceneList = new Dictionary<string, UISceneInfo>();

    static public UISceneInfo FindScene(string SceneName)
    {
        UISceneInfo Result = null;
        SceneList.TryGetValue(SceneName, out Result);
        return Result;
    }

    #region Load
    static public void PrepareLoadFromFile(string FileName)
    {
        BeldeTo.FileLoader.PrepareLoadFile(FileName, LoadFromString);
    }

    static public void LoadFromString(string Src)
    {
        string[][] strWord = CSVUtil.SplitCSV(Src);

        UISceneInfo Info;
        int Index = 0;
        // Row 0 is a header. The columns are scene name, Keeping flag, prefab name and audio pack
        // ID, then resource names up to the first empty cell; a pack ID of 0 or less leaves
        // UseAudio empty.
        for (int i = 1; i < strWord.Length; i++)
        {
            try
            {
                Info = new UISceneInfo();
                Index = 0;
                Info.SceneName = strWord[i][Index++];
                Info.Keeping = bool.Parse(strWord[i][Index++]);
                Info.ScenePrefabName = strWord[i][Index++];
                Info.AudioPackedID = int.Parse(strWord[i][Index++]);

                if (Info.AudioPackedID > 0)
                {
                    Info.UseAudio = AudioManager.GetPackedAudioIDList(Info.AudioPackedID);
                }

                for (int j = Index; j < strWord[i].Length; j++)
                {
                    if (!string.IsNullOrEmpty(strWord[i][j]))
                    {
                        Info.UseResource.Add(strWord[i][j]);
                    }
                    else
                    {
                        break;
                    }
                }

                // Add throws on a duplicate scene name. As with a parse failure, the catch logs
                // the row and column index and skips the row, so the first entry is kept.
                SceneList.Add(Info.SceneName, Info);
            }
            catch
            {
                Debug.LogError("Load UI Scene failed, Line:" + i + ", Index:" + Index);
            }
        }
    }
    #endregion
}
