/*
 * The component registers itself in UIVoiceGlobal.theFightVoice on Awake, and Start hides the
 * recording sign. Start then applies PlayerConfig: with voice on it uses the saved mute flag and
 * volume, otherwise it mutes the source.
 */
using UnityEngine;
using GUIGlobal;

/// <summary>
/// 战斗中的语音: 录音中的提示, 语音的播放音量(语音开关 PlayerConfig.TalkIsOpen)
/// </summary>
public class FightVoice : MonoBehaviour
{
    public GameObject RecordingSign;    //录音中的提示(按住说话)
    public AudioSource VoiceSource;     //语音播放

    void Awake()
    {
        UIVoiceGlobal.theFightVoice = this;
    }

    void Start()
    {
        SetVoiceActive(false);
        if (PlayerConfig.TalkIsOpen)
        {
            LoadVolume();
        }
        else
        {
            OutVoice();
        }
    }

    void OnDestroy()
    {
        // This clears the shared reference only if it still points here, so destroying an older
        // copy keeps a newer one registered.
        if (UIVoiceGlobal.theFightVoice == this)
        {
            UIVoiceGlobal.theFightVoice = null;
        }
    }

    /// <summary>
    /// 显示/隐藏录音中的提示
    /// </summary>
    public void SetVoiceActive(bool active)
    {
        RecordingSign.SetActive(active);
    }

    /// <summary>
    /// 语音开关切换时收起正在进行的录音
    /// </summary>
    public void TakeInVoice()
    {
        SetVoiceActive(false);
    }

    /// <summary>
    /// 打开语音: 按设置的语音音量播放
    /// </summary>
    public void LoadVolume()
    {
        // Mute follows VoiceIsMute, so the voice can stay silent even when it is switched on.
        VoiceSource.mute = PlayerConfig.VoiceIsMute;
        VoiceSource.volume = PlayerConfig.Voice;
    }

    /// <summary>
    /// 关闭语音
    /// </summary>
    public void OutVoice()
    {
        VoiceSource.mute = true;
    }
}
