/*
 * Loads two CSV tables into static lookups: rows of an ID plus eight audio IDs go into
 * AudioIndexList, and rows describing one audio clip go into AudioList. Each PrepareLoadFromFile
 * passes its LoadFromString to the file loader as a callback. That method splits the text, skips
 * row 0, builds an object per row with LoadSingleInfoFromString and adds it, keeping the first
 * entry for a repeated ID. The Reload path does the same through Modify, which replaces existing
 * entries, so a table can be refreshed in place. Both dictionaries are static and shared by every
 * caller.
 */
using UnityEngine;
using System.Collections.Generic;
using AudioSpace;

namespace AudioSpace
{
    public class TAudioIndex
    {
        /// <summary>
        /// Number of audio slots; LoadSingleInfoFromString reads exactly this many columns after
        /// the ID.
        /// </summary>
        public const int AudiosCount = 8;

        public int ID;
        /// <summary>
        /// Slots start at 0, and a slot stays 0 when its column is missing, empty, non-numeric or
        /// zero.
        /// </summary>
        public int[] Audios = new int[AudiosCount];
    }
    public static class AudioIndexList
    {
        /// <summary>
        /// Keyed by TAudioIndex.ID and filled only by AddAudioIndex and Modify.
        /// </summary>
        static Dictionary<int, TAudioIndex> IndexList = new Dictionary<int, TAudioIndex>();

        #region AddAudioIndex

        /// <summary>
        /// Returns false and logs a warning when the ID is already present, leaving the stored
        /// object unchanged.
        /// </summary>
        public static bool AddAudioIndex(TAudioIndex ThisAudioIndex)
        {
            if (IndexList.ContainsKey(ThisAudioIndex.ID) == false)
            {
                IndexList.Add(ThisAudioIndex.ID, ThisAudioIndex);
                return true;
            }
            else
            {
                Debug.LogWarning("AudioIndex is exists. ID:" + ThisAudioIndex.ID.ToString());
            }
            return false;
        }
        #endregion

        #region FindAudioIndex

    /// <summary>
    /// Returns null when no entry has that ID.
    /// </summary>
    public static TAudioIndex FindAudioIndex(int ID)
        {
            TAudioIndex result = null;
            IndexList.TryGetValue(ID, out result);
            return result;
        }
        #endregion

        #region Load From File
        public static void PrepareLoadFromFile(string FileName)
        {
            BeldeTo.FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }
        public static void LoadFromString(string Src)
        {
            string[][] result = CSVUtil.SplitCSV(Src);
            TAudioIndex info;
            // Starts at 1 so row 0 is never parsed; the logged line is i + 1 so that it is
            // one-based.
            for (int i = 1; i < result.Length; i++)
            {
                try
                {
                    // LoadSingleInfoFromString catches its own parse errors, so a malformed row
                    // still yields an object that is added with whatever fields were read before
                    // the error.
                    info = LoadSingleInfoFromString(result[i]);
                    AddAudioIndex(info);
                }
                catch
                {
                    UnityEngine.Debug.LogError("Load AudioIndex Error! At Line:" + (i + 1));
                    NGUIDebug.Log("Load AudioIndex Error! At Line:" + (i + 1));
                    continue;
                }
            }
        }
        #endregion

        #region Hotpatch
        /// <summary>
        /// Adds the entry or replaces the stored one with the same ID; returns true only when the
        /// ID was new and false after a replacement.
        /// </summary>
        public static bool Modify(TAudioIndex ThisAudioIndex)
        {
            if (IndexList.ContainsKey(ThisAudioIndex.ID) == false)
            {
                IndexList.Add(ThisAudioIndex.ID, ThisAudioIndex);
                return true;
            }
            else
            {
                IndexList.Remove(ThisAudioIndex.ID);
                IndexList.Add(ThisAudioIndex.ID, ThisAudioIndex);
            }
            return false;
        }
        
        public static void ReloadFromFile(string FileName)
        {
            BeldeTo.FileLoader.PrepareLoadFile(FileName, ReloadLoadFromString);
        }
        /// <summary>
        /// Same row handling as LoadFromString, but each row overwrites any entry with its ID; IDs
        /// absent from the new text keep their old entries.
        /// </summary>
        public static void ReloadLoadFromString(string Src)
        {
            string[][] result = CSVUtil.SplitCSV(Src);
            TAudioIndex info;
            for (int i = 1; i < result.Length; i++)
            {
                try
                {
                    info = LoadSingleInfoFromString(result[i]);

                    Modify(info);
                }
                catch
                {
                    UnityEngine.Debug.LogError("Load AudioIndex Error! At Line:" + (i + 1));
                    NGUIDebug.Log("Load AudioIndex Error! At Line:" + (i + 1));
                    continue;
                }
            }
        }
        #endregion

        /// <summary>
        /// Column 0 is the ID and columns 1 to 8 fill the slots. Example: the row 5,101,0,abc gives
        /// ID 5 and slots 101,0,0; reading column 4 then throws, Index:4 is logged, and the
        /// remaining slots keep 0.
        /// </summary>
        static TAudioIndex LoadSingleInfoFromString(string[] values)
        {
            int index = 0;
            int tmpInt;
            TAudioIndex info = new TAudioIndex();
            try
            {
                info.ID = int.Parse(values[index++]);
                for (int j = 0; j < TAudioIndex.AudiosCount; j++)
                {
                    // TryParse rejects blanks and text without throwing, so only reading past the
                    // end of the row throws here.
                    if (int.TryParse(values[index], out tmpInt) && tmpInt != 0)
                    {
                        info.Audios[j] = tmpInt;
                    }
                    else
                    {
                        info.Audios[j] = 0;
                    }
                    index++;
                }
            }
            catch
            {
                UnityEngine.Debug.LogError("Load AudioIndex Error! Index:" + index);
                NGUIDebug.Log("Load AudioIndex Error! Index:" + index);
            }
            return info;
        }
    }
    #region class TAudio
    /// <summary>
    /// One row of the audio table: clip name, delay before playing, play type, loop flag and
    /// volume.
    /// </summary>
    public class TAudio
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID;
        public string AudioName;
        public float PlayDelay;
        public TAudioPlayType SourceType;
        public bool Loop;
        public float Volume;
    }
    #endregion

    #region class AudioList
    public static class AudioList
    {
        /// <summary>
        /// Keyed by TAudio.ID; filled by AddAudio and Modify.
        /// </summary>
        private static Dictionary<int, TAudio> InfoList = new Dictionary<int, TAudio>();

        public static int GetListCount()
        {
            return InfoList.Count;
        }

        #region AddActorInfo
        /// <summary>
        /// Returns false and logs a warning for an ID already present, keeping the stored object.
        /// </summary>
        public static bool AddAudio(TAudio ThisAudio)
        {
            if (InfoList.ContainsKey(ThisAudio.ID) == false)
            {
                InfoList.Add(ThisAudio.ID, ThisAudio);
                return true;
            }
            else
            {
                Debug.LogWarning("Audio is exists. ID:" + ThisAudio.ID.ToString());
            }
            return false;
        }
        #endregion

        #region FindActorInfo

        public static TAudio FindAudioInfo(int ID)
        {
            TAudio result = null;
            InfoList.TryGetValue(ID, out result);
            return result;
        }

        #endregion



        #region Load From File

        public static void PrepareLoadFromFile(string FileName)
        {
            BeldeTo.FileLoader.PrepareLoadFile(FileName, LoadFromString);
        }

        public static void LoadFromString(string Src)
        {
            string[][] result = CSVUtil.SplitCSV(Src);
            TAudio info;
            for (int i = 1; i < result.Length; i++)
            {
                try
                {
                    info = LoadSingleInfoFromString(result[i]);
                    AddAudio(info);
                }
                catch
                {
                    UnityEngine.Debug.LogError("Load AudioInfo Error! At Line:" + (i + 1));
                    NGUIDebug.Log("Load AudioInfo Error! At Line:" + (i + 1));
                    continue;
                }
            }
        }
        #endregion
        #region Hotpatch
        /// <summary>
        /// Inserts or replaces by ID and returns true in both cases.
        /// </summary>
        public static bool Modify(TAudio ThisAudio)
        {
            if (InfoList.ContainsKey(ThisAudio.ID) == false)
            {
                InfoList.Add(ThisAudio.ID, ThisAudio);
                return true;
            }
            else
            {
                InfoList.Remove(ThisAudio.ID);
                InfoList.Add(ThisAudio.ID, ThisAudio);
            }
            return true;
        }
        public static void ReloadFromFile(string FileName)
        {
            BeldeTo.FileLoader.PrepareLoadFile(FileName, ReloadLoadFromString);
        }
        public static void ReloadLoadFromString(string Src)
        {
            string[][] result = CSVUtil.SplitCSV(Src);
            TAudio info;
            for (int i = 1; i < result.Length; i++)
            {
                try
                {
                    info = LoadSingleInfoFromString(result[i]);

                    Modify(info);
                }
                catch
                {
                    UnityEngine.Debug.LogError("Load AudioInfo Error! At Line:" + (i + 1));
                    NGUIDebug.Log("Load AudioInfo Error! At Line:" + (i + 1));
                    continue;
                }
            }
        }
        #endregion

        /// <summary>
        /// Columns in order are ID, name, delay, play type as an integer cast to TAudioPlayType
        /// without a range check, loop flag as an integer passed to MyCommon.IntToBool, and volume.
        /// Each read advances index before parsing, so a failure logs the column after the failing
        /// one: a bad delay in column 2 logs Index:3.
        /// </summary>
        static TAudio LoadSingleInfoFromString(string[] values)
        {
            int index = 0;
            TAudio info = new TAudio();
            try
            {
                info.ID = int.Parse(values[index++]);
                info.AudioName=values[index++];
                info.PlayDelay = float.Parse(values[index++]);
                info.SourceType=(TAudioPlayType)(int.Parse(values[index++]));
                info.Loop = MyCommon.IntToBool(int.Parse(values[index++]));
                info.Volume = float.Parse(values[index++]);
                
                // Clamps to 0..1, so 1.5 becomes 1 and -0.2 becomes 0; when an earlier column
                // fails this line is skipped and Volume stays 0.
                info.Volume = Mathf.Clamp01(info.Volume);
            }
            catch
            {
                UnityEngine.Debug.LogError("Load AudioInfo Error! Index:" + index);
                NGUIDebug.Log("Load AudioInfo Error! Index:" + index);
            }
            return info;
        }

    }
    #endregion
}
