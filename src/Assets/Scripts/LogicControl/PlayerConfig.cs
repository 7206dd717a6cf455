/*
 * Keeps the player's sound, picture, camera, control and language choices in static fields that
 * the rest of the client reads directly. LoadConfig replaces each field with the value stored
 * under its key and passes the field's current value as the default, so a key that was never saved
 * keeps the initial value. SaveConfig writes every field back under the same keys and then calls
 * PlayerPrefs.Save. Enums are stored as their int values and bools as 1 or 0, so LoadConfig and
 * SaveConfig must use the same key name and the same type for each setting.
 */
using UnityEngine;

/// <summary>
/// 玩家设置(声音、画面、操作、语言), 通过PlayerPrefs保存。
/// 启动时LoadConfig读取; 设置界面修改后SaveConfig写入。
/// </summary>
public static class PlayerConfig
{
    /// <summary>
    /// Stored as an int; High is 0, the value each quality field starts with.
    /// </summary>
    public enum TwoQualityLevel
    {
        High = 0,
        Low = 1,
    }

    /// <summary>
    /// Stored as an int like the two-level form; Low is 2.
    /// </summary>
    public enum ThreeQualityLevel
    {
        High = 0,
        Middle = 1,
        Low = 2,
    }

    // 语言表的L_ID: 语言列表以 NowLanguage - 1 为索引
    public enum LanguageType
    {
        /// <summary>
        /// This value, 1, gives index 0 in the language list.
        /// </summary>
        LanguageType_Chinese = 1,
    }

    // JoyStick.SetStickShowWay: 1 固定, 2 跟随按下位置
    public enum StickShowWay
    {
        StickShowWay_Fixed = 1,
        StickShowWay_Press = 2,
    }

    // 战斗快捷按钮; 值 - 1 为按钮图片索引(FightingScene.ChangeGameFunc)
    public enum ShortcuntView
    {
        /// <summary>
        /// Example: Shortcut_NearHero is 3, so its button shows image 2.
        /// </summary>
        Shortcut_CurrentTarget = 1,             // 攻击当前目标
        Shortcut_NearTarget = 2,                // 攻击最近的敌人
        Shortcut_NearHero = 3,                  // 攻击最近的敌方英雄
        Shortcut_BloodLittleHero = 4,           // 攻击血量最少的敌方英雄
        Shortcut_BloodLittleSoldier = 5,        // 攻击血量最少的敌方士兵
        Shortcut_ChangeTarget = 6,              // 切换目标
        Shortcut_ChangeBloodLittleSolider = 7,  // 切换到血量最少的敌方士兵
        Shortcut_ChangeNearHero = 8,            // 切换到最近的敌方英雄
        Shortcut_ChangeBloodLittleHero = 9,     // 切换到血量最少的敌方英雄
        Shortcut_IntellChange = 10,             // 智能切换
        Shortcut_ChangeNearSolider = 11,        // 切换到最近的敌方士兵
    }

    // 声音
    public static float MainSound = 1f;
    /// <summary>
    /// Volume levels stored as floats, each starting at 1; the mute flags below are stored apart
    /// from them, so muting keeps the level.
    /// </summary>
    public static float GroundSound = 1f;
    public static float SoundEffect = 1f;
    public static float Voice = 1f;
    public static bool GroundSoundIsMute = false;
    public static bool SoundEffectIsMute = false;
    public static bool VoiceIsMute = false;
    public static bool TalkIsOpen = true;
    /// <summary>
    /// Not a field here: reads and writes go straight to Game.GameAudioPath.NowAudioPath, so
    /// loading settings also changes that path.
    /// </summary>
    public static string NowAudioPath       // AudioManager播放语音所用的语言目录
    {
        get { return Game.GameAudioPath.NowAudioPath; }
        set { Game.GameAudioPath.NowAudioPath = value; }
    }

    // 画面
    public static ThreeQualityLevel TextureQuality = ThreeQualityLevel.High;
    public static TwoQualityLevel EffectQuality = TwoQualityLevel.High;
    public static TwoQualityLevel SceneQuality = TwoQualityLevel.High;
    public static TwoQualityLevel TerrainQuality = TwoQualityLevel.High;
    public static bool OpenSceneFog = true;
    /// <summary>
    /// Stored as a float like the volumes; it starts at 0.5.
    /// </summary>
    public static float SceneFogLight = 0.5f;

    // 摄像机与操作
    public static float CameraMoveSpeed = 0.5f;
    public static float CameraSensitivity = 0.5f;
    public static bool IsFreeView = false;
    public static bool FixedViewCameraMove = false;
    public static bool IsJotStick = true;
    public static StickShowWay StickWay = StickShowWay.StickShowWay_Fixed;
    public static bool IsSimpleUI = false;
    public static bool IsSkillMove = true;
    public static bool IsUseSimpleAttackHandle = false;
    public static bool IsShowTowerCircle = true;
    /// <summary>
    /// Public backing field that other code can set directly, while the property below only reads
    /// it; its stored key drops the leading m.
    /// </summary>
    public static bool mIsAutoSprintToTaget = true;
    public static bool IsAutoSprintToTaget
    {
        get { return mIsAutoSprintToTaget; }
    }
    public static ShortcuntView OneShortcutKey = ShortcuntView.Shortcut_CurrentTarget;
    public static ShortcuntView TwoShortcutKey = ShortcuntView.Shortcut_NearHero;
    public static ShortcuntView ThreeShortcutKey = ShortcuntView.Shortcut_ChangeTarget;
    public static ShortcuntView FourShortcutKey = ShortcuntView.Shortcut_IntellChange;
    /// <summary>
    /// Plain ints with no enum; stored and restored unchanged.
    /// </summary>
    public static int OneShortcutIndex = 0;
    public static int TwoShortcutIndex = 0;
    public static ShortcuntView HeroHandle = ShortcuntView.Shortcut_ChangeNearHero;
    public static ShortcuntView SoliderHandle = ShortcuntView.Shortcut_ChangeNearSolider;

    // 其他
    public static LanguageType NowLanguage = LanguageType.LanguageType_Chinese;
    public static bool IsGuider = false;
    public static bool UseNetAddSpeed = false;
    public static int Tips = 0;             // 上次显示的加载提示

    public static void LoadConfig()
    {
        // Each read passes the field's own value as the default, so calling LoadConfig again with
        // nothing saved leaves every field as it is.
        MainSound = PlayerPrefs.GetFloat("MainSound", MainSound);
        GroundSound = PlayerPrefs.GetFloat("GroundSound", GroundSound);
        SoundEffect = PlayerPrefs.GetFloat("SoundEffect", SoundEffect);
        Voice = PlayerPrefs.GetFloat("Voice", Voice);
        GroundSoundIsMute = GetBool("GroundSoundIsMute", GroundSoundIsMute);
        SoundEffectIsMute = GetBool("SoundEffectIsMute", SoundEffectIsMute);
        VoiceIsMute = GetBool("VoiceIsMute", VoiceIsMute);
        TalkIsOpen = GetBool("TalkIsOpen", TalkIsOpen);
        // Goes through the property, so a saved path replaces the one in Game.GameAudioPath.
        NowAudioPath = PlayerPrefs.GetString("NowAudioPath", NowAudioPath);

        // Stored ints are cast back with no range check, so the field gets whatever number was
        // saved, listed in the enum or not.
        TextureQuality = (ThreeQualityLevel)PlayerPrefs.GetInt("TextureQuality", (int)TextureQuality);
        EffectQuality = (TwoQualityLevel)PlayerPrefs.GetInt("EffectQuality", (int)EffectQuality);
        SceneQuality = (TwoQualityLevel)PlayerPrefs.GetInt("SceneQuality", (int)SceneQuality);
        TerrainQuality = (TwoQualityLevel)PlayerPrefs.GetInt("TerrainQuality", (int)TerrainQuality);
        OpenSceneFog = GetBool("OpenSceneFog", OpenSceneFog);
        SceneFogLight = PlayerPrefs.GetFloat("SceneFogLight", SceneFogLight);

        CameraMoveSpeed = PlayerPrefs.GetFloat("CameraMoveSpeed", CameraMoveSpeed);
        CameraSensitivity = PlayerPrefs.GetFloat("CameraSensitivity", CameraSensitivity);
        IsFreeView = GetBool("IsFreeView", IsFreeView);
        FixedViewCameraMove = GetBool("FixedViewCameraMove", FixedViewCameraMove);
        IsJotStick = GetBool("IsJotStick", IsJotStick);
        StickWay = (StickShowWay)PlayerPrefs.GetInt("StickWay", (int)StickWay);
        IsSimpleUI = GetBool("IsSimpleUI", IsSimpleUI);
        IsSkillMove = GetBool("IsSkillMove", IsSkillMove);
        IsUseSimpleAttackHandle = GetBool("IsUseSimpleAttackHandle", IsUseSimpleAttackHandle);
        IsShowTowerCircle = GetBool("IsShowTowerCircle", IsShowTowerCircle);
        // Reads the key IsAutoSprintToTaget, without the m, the same key SaveConfig writes.
        mIsAutoSprintToTaget = GetBool("IsAutoSprintToTaget", mIsAutoSprintToTaget);
        OneShortcutKey = (ShortcuntView)PlayerPrefs.GetInt("OneShortcutKey", (int)OneShortcutKey);
        TwoShortcutKey = (ShortcuntView)PlayerPrefs.GetInt("TwoShortcutKey", (int)TwoShortcutKey);
        ThreeShortcutKey = (ShortcuntView)PlayerPrefs.GetInt("ThreeShortcutKey", (int)ThreeShortcutKey);
        FourShortcutKey = (ShortcuntView)PlayerPrefs.GetInt("FourShortcutKey", (int)FourShortcutKey);
        OneShortcutIndex = PlayerPrefs.GetInt("OneShortcutIndex", OneShortcutIndex);
        TwoShortcutIndex = PlayerPrefs.GetInt("TwoShortcutIndex", TwoShortcutIndex);
        HeroHandle = (ShortcuntView)PlayerPrefs.GetInt("HeroHandle", (int)HeroHandle);
        SoliderHandle = (ShortcuntView)PlayerPrefs.GetInt("SoliderHandle", (int)SoliderHandle);

        NowLanguage = (LanguageType)PlayerPrefs.GetInt("NowLanguage", (int)NowLanguage);
        IsGuider = GetBool("IsGuider", IsGuider);
        UseNetAddSpeed = GetBool("UseNetAddSpeed", UseNetAddSpeed);
        Tips = PlayerPrefs.GetInt("Tips", Tips);
    }

    /// <summary>
    /// Writes every setting in one pass, changed or not, under the keys LoadConfig reads.
    /// </summary>
    public static void SaveConfig()
    {
        PlayerPrefs.SetFloat("MainSound", MainSound);
        PlayerPrefs.SetFloat("GroundSound", GroundSound);
        PlayerPrefs.SetFloat("SoundEffect", SoundEffect);
        PlayerPrefs.SetFloat("Voice", Voice);
        SetBool("GroundSoundIsMute", GroundSoundIsMute);
        SetBool("SoundEffectIsMute", SoundEffectIsMute);
        SetBool("VoiceIsMute", VoiceIsMute);
        SetBool("TalkIsOpen", TalkIsOpen);
        PlayerPrefs.SetString("NowAudioPath", NowAudioPath);

        PlayerPrefs.SetInt("TextureQuality", (int)TextureQuality);
        PlayerPrefs.SetInt("EffectQuality", (int)EffectQuality);
        PlayerPrefs.SetInt("SceneQuality", (int)SceneQuality);
        PlayerPrefs.SetInt("TerrainQuality", (int)TerrainQuality);
        SetBool("OpenSceneFog", OpenSceneFog);
        PlayerPrefs.SetFloat("SceneFogLight", SceneFogLight);

        PlayerPrefs.SetFloat("CameraMoveSpeed", CameraMoveSpeed);
        PlayerPrefs.SetFloat("CameraSensitivity", CameraSensitivity);
        SetBool("IsFreeView", IsFreeView);
        SetBool("FixedViewCameraMove", FixedViewCameraMove);
        SetBool("IsJotStick", IsJotStick);
        PlayerPrefs.SetInt("StickWay", (int)StickWay);
        SetBool("IsSimpleUI", IsSimpleUI);
        SetBool("IsSkillMove", IsSkillMove);
        SetBool("IsUseSimpleAttackHandle", IsUseSimpleAttackHandle);
        SetBool("IsShowTowerCircle", IsShowTowerCircle);
        SetBool("IsAutoSprintToTaget", mIsAutoSprintToTaget);
        PlayerPrefs.SetInt("OneShortcutKey", (int)OneShortcutKey);
        PlayerPrefs.SetInt("TwoShortcutKey", (int)TwoShortcutKey);
        PlayerPrefs.SetInt("ThreeShortcutKey", (int)ThreeShortcutKey);
        PlayerPrefs.SetInt("FourShortcutKey", (int)FourShortcutKey);
        PlayerPrefs.SetInt("OneShortcutIndex", OneShortcutIndex);
        PlayerPrefs.SetInt("TwoShortcutIndex", TwoShortcutIndex);
        PlayerPrefs.SetInt("HeroHandle", (int)HeroHandle);
        PlayerPrefs.SetInt("SoliderHandle", (int)SoliderHandle);

        PlayerPrefs.SetInt("NowLanguage", (int)NowLanguage);
        SetBool("IsGuider", IsGuider);
        SetBool("UseNetAddSpeed", UseNetAddSpeed);
        PlayerPrefs.SetInt("Tips", Tips);
        // Writes the stored values to disk now instead of when the application quits, so settings
        // survive a crash after saving.
        PlayerPrefs.Save();
    }

    private static bool GetBool(string Key, bool DefaultValue)
    {
        // Any nonzero stored int reads as true; a missing key falls back to the default as 1 or 0
        // and so returns it unchanged.
        return PlayerPrefs.GetInt(Key, DefaultValue ? 1 : 0) != 0;
    }

    private static void SetBool(string Key, bool Value)
    {
        // Bools are kept as the ints 1 and 0 because PlayerPrefs stores only ints, floats and
        // strings.
        PlayerPrefs.SetInt(Key, Value ? 1 : 0);
    }
}
