using UnityEngine;
using Fabric;

/// <summary>
/// The game's audio calls, passed on to Fabric by event name (the SoundEvent name). Plays one
/// music at a time. An event plays at the volume of its prefab group; AjustVolumeByPrefab
/// changes the group and the events of it that are playing.
/// </summary>
public class FabricManager : Singleton<FabricManager>
{
    public float m_MusicFadeTime = 1.0f;

    private FabricManagerID.SoundEvent m_CurrentMusic = FabricManagerID.SoundEvent.NONE;
    // How far the current music's fade-in has gone, 0 to 1.
    private float m_MusicFade = 1.0f;

    public override void Awake()
    {
        m_DontDestroyOnLoad = true;
        base.Awake();
    }

    private void Update()
    {
        if (m_CurrentMusic != FabricManagerID.SoundEvent.NONE && m_MusicFade < 1.0f)
        {
            m_MusicFade = m_MusicFadeTime > 0 ? Mathf.Clamp01(m_MusicFade + Time.deltaTime / m_MusicFadeTime) : 1.0f;
            ApplyVolume(m_CurrentMusic);
        }
    }

    public void PlaySFX_2D(FabricManagerID.SoundEvent i_Event)
    {
        if (Post(i_Event, EventAction.PlaySound, null))
        {
            ApplyVolume(i_Event);
        }
    }

    public void StopSFX_2D(FabricManagerID.SoundEvent i_Event)
    {
        Post(i_Event, EventAction.StopSound, null);
    }

    /// <summary>
    /// Stops the current music and starts this one. With i_FadeIn (the menus' title music) it
    /// rises from silence over m_MusicFadeTime; without it (the level music, timed after the
    /// start sting) it starts at full volume.
    /// </summary>
    public void PlayMusic(FabricManagerID.SoundEvent i_Music, bool i_FadeIn)
    {
        StopMusic();
        if (Post(i_Music, EventAction.PlaySound, null))
        {
            m_CurrentMusic = i_Music;
            m_MusicFade = i_FadeIn ? 0.0f : 1.0f;
            ApplyVolume(i_Music);
        }
    }

    public void StopMusic()
    {
        if (m_CurrentMusic != FabricManagerID.SoundEvent.NONE)
        {
            Post(m_CurrentMusic, EventAction.StopSound, null);
            m_CurrentMusic = FabricManagerID.SoundEvent.NONE;
        }
    }

    public bool IsAudioPlaying(FabricManagerID.SoundEvent i_Event)
    {
        return EventManager.Instance.IsEventActive(i_Event.ToString());
    }

    public void ChangePitch(FabricManagerID.SoundEvent i_Event, float i_Pitch)
    {
        Post(i_Event, EventAction.SetPitch, i_Pitch);
    }

    public void AjustVolumeByPrefab(FabricManagerID.SoundPrefab i_Prefab, float i_Volume)
    {
        EventManager.Instance.SetGroupVolume(i_Prefab.ToString(), i_Volume);
        foreach (string l_Name in EventManager.Instance.ActiveEvents.ToArray())
        {
            if (GetPrefab(l_Name) == i_Prefab)
            {
                EventManager.Instance.PostEvent(l_Name, EventAction.SetVolume, GetVolume(l_Name));
            }
        }
    }

    public void MuteAll(bool i_Mute)
    {
        EventManager.Instance.Mute(i_Mute);
    }

    private bool Post(FabricManagerID.SoundEvent i_Event, EventAction i_Action, object i_Parameter)
    {
        if (i_Event == FabricManagerID.SoundEvent.NONE || i_Event == FabricManagerID.SoundEvent._UnSet_)
            return false;
        return EventManager.Instance.PostEvent(i_Event.ToString(), i_Action, i_Parameter);
    }

    private void ApplyVolume(FabricManagerID.SoundEvent i_Event)
    {
        Post(i_Event, EventAction.SetVolume, GetVolume(i_Event.ToString()));
    }

    private float GetVolume(string i_EventName)
    {
        float l_Volume = EventManager.Instance.GetGroupVolume(GetPrefab(i_EventName).ToString());
        if (i_EventName == m_CurrentMusic.ToString())
        {
            l_Volume *= m_MusicFade;
        }
        return l_Volume;
    }

    /// <summary>
    /// The prefab (Fabric group) an event belongs to, by its name prefix.
    /// </summary>
    private static FabricManagerID.SoundPrefab GetPrefab(string i_EventName)
    {
        if (i_EventName.StartsWith("mus_"))
            return FabricManagerID.SoundPrefab.MUSIC;
        if (i_EventName.StartsWith("UI_"))
            return FabricManagerID.SoundPrefab.HUD_UI;
        if (i_EventName.StartsWith("stng_"))
            return FabricManagerID.SoundPrefab.Stigners;
        return FabricManagerID.SoundPrefab.Game_SFX;
    }
}
