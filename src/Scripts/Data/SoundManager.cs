/*
 * Plays music and effects from the sounds bundle through two AudioSources added to GameManager's
 * object; the music one loops. Clips are cached by name after their first load. Each play call
 * checks the sound setting. The last requested music name is kept even while sound is off, so
 * StartSound can resume it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 声音名（也用在预制体里）
/// </summary>
public static class SoundName
{
    public const string bgm_normal = "bgm_normal";
    public const string bgm_fight = "bgm_fight";
    public const string bgm_nightClub = "bgm_nightClub";
    public const string bgm_secret = "bgm_secret";
    public const string bgm_m7_succeed = "bgm_m7_succeed";
    public const string bgm_m7_failure = "bgm_m7_failure";
    public const string effect_button = "effect_button";
    public const string effect_clickCat = "effect_clickCat";
    public const string effect_cry = "effect_cry";
    public const string effect_doorOpen = "effect_doorOpen";
    public const string effect_failed = "effect_failed";
    public const string effect_fight = "effect_fight";
    public const string effect_glassBreak = "effect_glassBreak";
    public const string effect_guitar = "effect_guitar";
    public const string effect_hungry = "effect_hungry";
    public const string effect_intimidate = "effect_intimidate";
    public const string effect_mio = "effect_mio";
    public const string effect_pickup = "effect_pickup";
    public const string effect_success = "effect_success";
    public const string effect_threaten = "effect_threaten";
    public const string effect_use = "effect_use";
    public const string effect_water = "effect_water";
}

/// <summary>
/// 音乐和音效，声音关闭时不播放
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager m_Instance;
    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Added on first access, so GameManager.Instance must already be set. AddComponent
                // runs Awake at once on an active object, so both sources exist before Instance
                // returns.
                m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
            }
            return m_Instance;
        }
    }

    private AudioSource m_EffectSource;
    private AudioSource m_BGMSource;
    /// <summary>
    /// 当前的音乐
    /// </summary>
    private string m_BGMName = SoundName.bgm_normal;
    /// <summary>
    /// A name's clip is stored even when the bundle returns null, so a missing name is looked up
    /// only once.
    /// </summary>
    private Dictionary<string, AudioClip> m_Clips = new Dictionary<string, AudioClip>();

    void Awake()
    {
        m_EffectSource = gameObject.AddComponent<AudioSource>();
        m_BGMSource = gameObject.AddComponent<AudioSource>();
        m_BGMSource.loop = true;
    }

    private AudioClip GetClip(string Name)
    {
        AudioClip clip;
        if (!m_Clips.TryGetValue(Name, out clip))
        {
            clip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, Name);
            m_Clips.Add(Name, clip);
        }
        return clip;
    }

    public void PlayEffect(string Name)
    {
        if (!GameDataManager.IsOpenSound)
            return;
        // One effect source is shared, so a new effect cuts off any effect still playing.
        m_EffectSource.clip = GetClip(Name);
        m_EffectSource.Play();
    }

    public void PlayBGM(string Name)
    {
        // The name is saved before the sound check, so a call made while muted still decides what
        // StartSound resumes.
        m_BGMName = Name;
        if (!GameDataManager.IsOpenSound)
            return;
        m_BGMSource.clip = GetClip(Name);
        // Play restarts the clip from the start even if it is already playing.
        m_BGMSource.Play();
    }

    public void PlayBGM()
    {
        PlayBGM(SoundName.bgm_normal);
    }

    public void StopBGM()
    {
        // m_BGMName is kept, so StartSound replays this music.
        m_BGMSource.Stop();
    }

    public void StopSound()
    {
        m_BGMSource.Stop();
        m_EffectSource.Stop();
    }

    public void StartSound()
    {
        // Replays the remembered music from its start, but still does nothing while IsOpenSound is
        // false. Save the setting as on before calling this.
        PlayBGM(m_BGMName);
    }
}
