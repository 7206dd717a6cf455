/*
 * Drives one placed ambient sound: Initialize sets up the object's AudioSource from the table
 * entry and the audio list, and Update replays non-looping clips at random intervals.
 */
using System;
using UnityEngine;
using BeldeTo;
using SceneSESpace;
using AudioSpace;

namespace SceneSESpace
{
	/// <summary>
	/// 场景音效物体
	/// </summary>
	public class SceneSESource : MonoBehaviour
	{
		/// <summary>
		/// 音效源
		/// </summary>
		private AudioSource SelfAudioSource;
		/// <summary>
		/// 信息
		/// </summary>
		private TSceneSEInfo SelfInfo;
		/// <summary>
		/// 音频信息
		/// </summary>
		private TAudio SelfAudioInfo;
		/// <summary>
		/// 下一次播放时间
		/// </summary>
		private float NextPlayTime = -1;

		/// <summary>
		/// 初始化
		/// </summary>
		public void Initialize(TSceneSEInfo ThisInfo)
		{
			SelfInfo = ThisInfo;
			// The prefab must carry an AudioSource; without one, setup stops here and Update does
			// nothing.
			SelfAudioSource = gameObject.GetComponent<AudioSource>();
			if (SelfAudioSource == null)
			{
				Debug.LogWarning("AudioSource is null!");
				return;
			}
			transform.position = SelfInfo.Position;
			NextPlayTime = Time.time + UnityEngine.Random.Range(SelfInfo.MinCD, SelfInfo.MaxCD);
			SelfAudioInfo = AudioList.FindAudioInfo(SelfInfo.AudioID);
			SelfAudioSource.playOnAwake = false;
			// Volume is set once, as the clip's volume times the BGM and main volumes.
			SelfAudioSource.volume = SelfAudioInfo.Volume * AudioManager.BGMVolume * AudioManager.MainVolume;
			SelfAudioSource.loop = SelfAudioInfo.Loop;
			// Linear rolloff makes the sound fade to silence at SERange from the object.
			SelfAudioSource.rolloffMode = AudioRolloffMode.Linear;
			SelfAudioSource.maxDistance = SelfInfo.SERange;
			SelfAudioSource.clip = AudioManager.GetAudio(SelfInfo.AudioID);
			AudioManager.AddSceneSEPlayers(SelfAudioSource);
			// The first play comes after the clip's delay; looping clips rely on this call alone.
			SelfAudioSource.PlayDelayed(SelfAudioInfo.PlayDelay);
		}

		/// <summary>
		/// 循环
		/// </summary>
		void Update()
		{
			if (SelfAudioSource != null)
			{
				if (!SelfAudioInfo.Loop)
				{
					// Non-looping clips replay whenever the timer passes. With MinCD 5 and MaxCD
					// 10 the next play is 5 to 10 seconds later, and Play restarts the clip if it
					// is still playing.
					if (Time.time >= NextPlayTime)
					{
						SelfAudioSource.Play();
						NextPlayTime = Time.time + UnityEngine.Random.Range(SelfInfo.MinCD, SelfInfo.MaxCD);
					}
				}
			}
		}
	}
}
