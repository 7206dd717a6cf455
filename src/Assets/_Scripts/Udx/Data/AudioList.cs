/*
 * Holds packed audio groups, each an ID with a list of audio IDs. They are loaded from a CSV table
 * through FileLoader into a static dictionary, which FindAudioPacked reads.
 */
using System;
using BeldeTo;
using System.Collections.Generic;
using UnityEngine;

namespace AudioSpace
{
	public class TAudioPacked {
		public int ID;
		public List<int> AudioList = new List<int>();
	}
	
	public static class AudioPackedList {
		private static Dictionary<int, TAudioPacked> PackedList = new Dictionary<int, TAudioPacked>();
		
		/// <summary>
		/// The first entry for an ID is kept; later duplicates are logged and dropped.
		/// </summary>
		private static bool AddAudioPacked(TAudioPacked ThisAudioPacked) {
			if (!PackedList.ContainsKey(ThisAudioPacked.ID)) {
				PackedList.Add(ThisAudioPacked.ID, ThisAudioPacked);
				return true;
			}
			else {
				Debug.LogWarning("AudioPacked is exists. ID:" + ThisAudioPacked.ID);
				return false;	
			}
		}
		/// <summary>
		/// Returns null, with a warning, when the ID is absent.
		/// </summary>
		public static TAudioPacked FindAudioPacked(int ID) {
			TAudioPacked ThisAudioPacked = null;
			PackedList.TryGetValue(ID, out ThisAudioPacked);
			if (ThisAudioPacked == null) {
				Debug.LogWarning("Can't Find AudioPacked, ID:" + ID);
			}
			return ThisAudioPacked;
		}
		
		public static void PrepareLoadFromFile(string FileName) {
            FileLoader.PrepareLoadFile(FileName, LoadFromString);
		}
		
        /// <summary>
        /// Row 0 is skipped as a header. Column 0 must parse as the ID, or int.Parse throws and the
        /// row is logged with a 1-based line and column. Later cells that are not integers are
        /// skipped, so cells 5, 12, empty, 7 yield ID 5 with {12, 7}.
        /// </summary>
        public static void LoadFromString(string Src) {
            string[][] Table = CSVUtil.SplitCSV(Src);
			int TempID;
			int CurIndex;
            for (int i = 1; i < Table.Length; i++)
            {
                CurIndex = 0;
				try {
					TAudioPacked ThisAudioPacked = new TAudioPacked();
					ThisAudioPacked.ID = int.Parse(Table[i][CurIndex++]);
					for (int j = CurIndex;j < Table[i].Length; j++) {
						if (int.TryParse(Table[i][CurIndex++],out TempID)) {
							ThisAudioPacked.AudioList.Add(TempID);
						}
					}
					AddAudioPacked(ThisAudioPacked);
				}
				catch {
					Debug.LogError("Load AudioPacked Error! At Line:" + (i+1) + " Index:" + (CurIndex+1));	
				}
			}
		}			
	}
}
