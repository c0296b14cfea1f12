/*
 * Runs one level scene as a single live instance: it times the run, counts star gems and the
 * sticker through collectable events, and at the end merges the earned stars into the current
 * profile, saves, and opens the unlock, result or fail popup. Start stops the old music, locks all
 * input, pauses physics and subscribes to the collectable and power-up events; OnDestroy resumes
 * and unsubscribes. A SlowTime power-up or SetLowpassFilter starts a ramp on the game music's
 * pitch or cutoff that Update advances frame by frame. CompleteLevel does its work only once per
 * instance.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance is null once this object is gone.
	/// </summary>
	private static LevelManager m_Instance = null;

	public static LevelManager Instance
	{
		get { return m_Instance; }
	}

	/// <summary>
	/// Time limit in seconds: the time star needs m_Time at or below it, and Start formats it into
	/// m_TotalTime.
	/// </summary>
	public float m_LevelTime = 60.0f;
	public int m_LevelStarGems = 50;

	[HideInInspector]
	public string m_TotalTime;
	[HideInInspector]
	public bool m_StickerCollected = false;
	[HideInInspector]
	public int m_CurrentStarGems = 0;
	[HideInInspector]
	public float m_Time;

	[HideInInspector]
	public bool m_LevelStarted = false;
	bool m_Paused = false;
    bool m_LevelEnded = false;
	bool m_ChangePitch = false;
	bool m_ChangeLowpassFilter = false;
	/// <summary>
	/// Captured at Start, before any pickup this run can set the profile's sticker flag, so
	/// CompleteLevel can keep this run's sticker out of the previous-data snapshot.
	/// </summary>
	bool m_StartedWithoutSticker = false;
	/// <summary>
	/// Net count of enable minus disable calls to SetLowpassFilter; only the 0 to 1 and 1 to 0
	/// transitions start a ramp.
	/// </summary>
	int m_LowpassCalls = 0;
	float m_PitchDirection = 0.0f;
	float m_CurrentPitch = 0.0f;
	float m_LowpassDirection = 0.0f;
	float m_CurrentLowpass = 0.0f;
	Fabric.LowPassFilter m_MusicGameLowpassFilter = null;
	bool m_LevelComplete = false;
	/// <summary>
	/// Static so it outlives this instance: Start sets it while CompleteLevel's timed callback is
	/// still pending, and that static callback then restarts the game music.
	/// </summary>
	static bool m_GameRestarted = false;


	void Awake()
	{
		m_Instance	   = this;
		m_LevelComplete = false;
	}

	void Start()
	{
		BadgeManager.Instance.StartNewGame();

		// Without a loading window open, the HUD is pushed and the sky faded out here.
		if(WindowsManager.Instance.GetWindow(WindowID.ID.LoadingWindow) == null)
		{
			WindowsManager.Instance.PushWindow(WindowID.ID.HUDWindow, 0, null, "Windows", 0);
			BGSkyWindow.Instance.FadeOut();
		}

        // These static-event subscriptions must be matched by the removals in OnDestroy, or the
        // events keep calling into a destroyed instance.
        Collectable.OnCollected += OnCollectableCollected;
        PowerUp.OnPowerUpCollected += OnPowerUpCollected;
        PowerUp.OnPowerUpDone += OnPowerUpDone;

		FabricManager.Instance.StopMusic();
		TimerDelegate.Instance.RemoveDelegate(FabricManagerID.SoundEvent.mus_gfk_game);
        if(FabricManager.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.stng_gfk_level_start))
		{
			FabricManager.Instance.StopSFX_2D(FabricManagerID.SoundEvent.stng_gfk_level_start);
		}
		// While a win or fail sting still plays and CompleteLevel's callback is pending, only the
		// flag is set so that callback resumes the music; otherwise the start sting plays and the
		// game music is scheduled 8 seconds later.
		if (	FabricManager.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.stng_gfk_level_fail)
			 || FabricManager.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.stng_gfk_level_win))
		{
			if(TimerDelegate.Instance.ContainsDelegate(CheckMusicGameRestart))
			{
				m_GameRestarted = true;
			}
			else
			{
				FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.stng_gfk_level_start);
				TimerDelegate.Instance.AddMusicTimer(8.0f, FabricManagerID.SoundEvent.mus_gfk_game);
			}
		}
		else
		{
			FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.stng_gfk_level_start);
			TimerDelegate.Instance.AddMusicTimer(8.0f, FabricManagerID.SoundEvent.mus_gfk_game);
		}

		// Formats the limit once for display, e.g. 60 seconds becomes "1:00".
		m_TotalTime = TimeToString(m_LevelTime);
		m_MusicGameLowpassFilter = Object.FindObjectOfType<Fabric.LowPassFilter>();

        InputLock.ReleaseAllLocks();
        // The level starts with the clock stopped, all input locked and the physics time scale at
        // 0; ResumeGame lifts all three.
        PauseGame(true);

		m_StartedWithoutSticker = !ProfileManager.Instance.CurrentProfile.CurrentLevelData.m_Star_Sticker;
	}

	void Update()
	{
        // The run clock stops while paused and for good once EndLevel sets m_LevelEnded.
        if(!m_Paused && !m_LevelEnded)
		{
            m_Time += Time.deltaTime;
		}

		if(m_ChangePitch)
		{
			// The step scales with 1 / deltaTime in the ramp direction and the clamp keeps the
			// pitch within 0.5 to 1.0; reaching either bound ends the ramp.
			float derivate = (0.5f / Time.deltaTime) * m_PitchDirection;
			m_CurrentPitch = Mathf.Clamp(m_CurrentPitch + 0.5f * derivate, 0.5f, 1.0f);
			FabricManager.Instance.ChangePitch(FabricManagerID.SoundEvent.mus_gfk_game, m_CurrentPitch);

			if(m_CurrentPitch >= 1.0f || m_CurrentPitch <= 0.5f)
			{
				m_ChangePitch = false;
			}
		}
		if(m_ChangeLowpassFilter)
		{
			float derivate = (0.5f / Time.deltaTime) * m_LowpassDirection;
			// Only SetLowpassFilter sets this ramp flag, and it returns early when the filter is
			// null, so the filter exists here; cutoff is clamped to 360 to 22000 Hz and a bound
			// ends the ramp.
			m_CurrentLowpass = Mathf.Clamp(m_CurrentLowpass + 21640.0f * derivate, 360.0f, 22000.0f);
			m_MusicGameLowpassFilter.SetParameterValue("CutoffFrequency", m_CurrentLowpass, 0.0f, 0.0f);

			if(m_CurrentLowpass >= 22000.0f || m_CurrentLowpass <= 360.0f)
			{
				m_ChangeLowpassFilter = false;
			}
		}
	}

	void OnDestroy()
	{
		m_Instance = null;
		// Lifts the input lock and physics pause from Start so they don't outlive the level;
		// PhysicsManager may already be destroyed by now, hence the check in ResumeGame.
		ResumeGame();

        Collectable.OnCollected -= OnCollectableCollected;
        PowerUp.OnPowerUpCollected -= OnPowerUpCollected;
        PowerUp.OnPowerUpDone -= OnPowerUpDone;
	}

	// Pausing //
	public void PauseGame(bool i_FreezeEverything)
	{
		m_Paused = true;
		InputLock.AddLock(InputLock.LockType.All);
		// With false, only the clock stops and input locks; true also zeroes the physics time
		// scale.
		if(i_FreezeEverything)
		{
			PhysicsManager.Instance.PausePhysics();
		}

	}
	
	public void ResumeGame()
	{
		m_Paused = false;
		InputLock.RemoveLock(InputLock.LockType.All);
        if (!PhysicsManager.IsDestroyed())
        {
            PhysicsManager.Instance.ResumePhysics();
        }
	}

	public bool IsPaused
	{
		get { return m_Paused; }
	}

	public void StartLevel()
	{
		RefManager.Instance.Player.Spawn();
	}

    public void EndLevel()
    {
        m_LevelEnded = true;
        HUDWindow HUD = WindowsManager.Instance.GetWindow( WindowID.ID.HUDWindow ) as HUDWindow;
        HUD.m_PauseButton.SetActive( false );

		// Badges get 1-based numbers, e.g. world index 0, level index 2 is sent as world 1, level
		// 3.
		int currWorld = LevelProgression.Instance.CurrentWorld;
		int currLevel = LevelProgression.Instance.CurrentLevelInWorld;
		BadgeManager.Instance.CompleteLevel();
		BadgeManager.Instance.Notify(BadgeID.ID.Hyperspeed, m_Time, currWorld + 1, currLevel + 1);
		// All_Star holds only if all three objectives are met at the moment the level ends.
		BadgeManager.Instance.Notify(BadgeID.ID.All_Star, StarGemsObjective() && StickerObjective() && TimeObjective());
		BadgeManager.Instance.Notify(BadgeID.ID.Without_a_Scratch, RefManager.Instance.Player.m_ShieldDamaged <= 0, currWorld + 1, currLevel + 1);
		BadgeManager.Instance.Notify(BadgeID.ID.No_Pig_Deal, !RefManager.Instance.Player.m_UsedOinker, currWorld + 1, currLevel + 1);
	}

	public void FailLevel()
	{
		CompleteLevel(false);
	}

	public void CompleteLevel(bool i_Win)
	{
		// A second win or fail call in the same level is ignored.
		if(!m_LevelComplete)
		{
		    m_LevelComplete = true;
			
			WindowsManager.Instance.RemoveWindow(WindowID.ID.HUDWindow);
			FabricManager.Instance.StopMusic();
			TimerDelegate.Instance.RemoveDelegate(FabricManagerID.SoundEvent.mus_gfk_game);
			FabricManager.Instance.PlaySFX_2D(i_Win ? FabricManagerID.SoundEvent.stng_gfk_level_win : FabricManagerID.SoundEvent.stng_gfk_level_fail);
			// Eight seconds on, the static callback restarts the game music only if a newly
			// started level set m_GameRestarted meanwhile.
			TimerDelegate.Instance.AddCallbackTimer(8.0f, CheckMusicGameRestart);

			if(m_MusicGameLowpassFilter != null)
			{
				// Resets the cutoff to its fully open 22000 Hz end, whatever ramp was in progress.
				m_MusicGameLowpassFilter.SetParameterValue("CutoffFrequency", 22000.0f, 0.0f, 0.0f);
			}

			// On a fail every flag here stays false, so the merge below changes nothing while
			// m_TempLevelData still records the empty run.
			LevelData newLevelData = new LevelData();

			if(i_Win)
			{
				newLevelData.m_Completed    = true;

				newLevelData.m_Star_Gems   |= StarGemsObjective();
				newLevelData.m_Star_Sticker |= StickerObjective();
				newLevelData.m_Star_Time    |= TimeObjective();
			}

			// m_PrevLevelData snapshots the profile before this run is merged; a sticker taken
			// this run is already in the profile, so it is cleared from the snapshot when the
			// level began without one. A never-completed level gets an all-false snapshot.
			if(ProfileManager.Instance.CurrentProfile.CurrentLevelData.m_Completed)
			{
				ProfileManager.Instance.CurrentProfile.m_PrevLevelData = new LevelData(ProfileManager.Instance.CurrentProfile.CurrentLevelData);
				if(m_StartedWithoutSticker && ProfileManager.Instance.CurrentProfile.m_PrevLevelData.m_Star_Sticker)
				{
					ProfileManager.Instance.CurrentProfile.m_PrevLevelData.m_Star_Sticker = false;
				}
			}
			else
			{
				ProfileManager.Instance.CurrentProfile.m_PrevLevelData = new LevelData();
			}

			ProfileManager.Instance.CurrentProfile.m_TempLevelData = newLevelData;

			ProfileManager.Instance.CurrentProfile.CurrentLevelData.AddData(newLevelData);
			// Saving comes after the merge and this check, so the saved stars and the badge both
			// include this run.
			if(i_Win)
			{
				// Checked once this run's stars are in, so the run that earns the last ones counts.
				BadgeManager.Instance.Notify(BadgeID.ID.Ultimate_All_Star, ProfileManager.Instance.CurrentProfile.AllLevels3Stars());
			}
  			SaveGameManager.Instance.SaveAllSaveGame();

			if(i_Win)
			{

				// The first level of the first world, won for the first time, opens the unlock
				// popup instead of the results.
				if(LevelProgression.Instance.CurrentWorld == 0 &&
				   LevelProgression.Instance.CurrentLevelInWorld == 0 &&
				   !ProfileManager.Instance.CurrentProfile.m_PrevLevelData.m_Completed)
				{
						WindowsManager.Instance.PushWindow( WindowID.ID.DreamUnlockPopup, 0, null, "Popups", 0 );
				}
				else
				{
					WindowsManager.Instance.PushWindow(WindowID.ID.ResultPopup, 0, null, "Popups", 0);
				}
			}
			else
			{
				WindowsManager.Instance.PushWindow(WindowID.ID.FailPopup, 0, null, "Popups", 0);
			}
		}
	}

	// Collectable
	void OnCollectableCollected(Collectable i_Collectable)
	{
		if(i_Collectable is StarGem)    
		{
			// Each gem adds one toward m_LevelStarGems.
			m_CurrentStarGems += 1; 
			BadgeManager.Instance.Notify(BadgeID.ID.Crystal_Clear, 1.0f);
		}
		else if(i_Collectable is Sticker)		
		{
			m_StickerCollected = true;
			// Written to the profile at pickup, so a failed run still keeps the sticker when
			// CompleteLevel saves.
			ProfileManager.Instance.CurrentProfile.CurrentLevelData.m_Star_Sticker = true;
        	HUDWindow HUD = WindowsManager.Instance.GetWindow( WindowID.ID.HUDWindow ) as HUDWindow;
			HUD.ActivateSticker();

			bool allUnlocked = ProfileManager.Instance.CurrentProfile.AllStickersUnlocked(LevelProgression.Instance.CurrentWorld, LevelProgression.Instance.CurrentLevelInWorld);
			BadgeManager.Instance.Notify(BadgeID.ID.Sticker_Spotter, allUnlocked);
		}
    }

	void OnPowerUpCollected(Collectable i_Collectable)
	{
		// Collecting SlowTime ramps the music pitch down; OnPowerUpDone ramps it back up.
		if(i_Collectable is SlowTime)
		{
			m_ChangePitch = true;
			m_PitchDirection = -1.0f;
		}
	}

	void OnPowerUpDone(Collectable i_Collectable)
	{
		if(i_Collectable is SlowTime)
		{
			m_ChangePitch = true;
			m_PitchDirection = 1.0f;
		}
	}

	// Time
	public string CurrentTime()
	{
		return TimeToString(m_Time);
	}

	// Objective Bool
	public bool TimeObjective()
	{
		return (m_Time <= m_LevelTime);
	}

	public bool StarGemsObjective()
	{
		return (m_CurrentStarGems >= m_LevelStarGems);
	}

	public bool StickerObjective()
	{
		return m_StickerCollected;
	}

	public string TimeToString(float i_Seconds)
	{
		// E.g. 125.7 seconds gives 2 minutes and floor(5.7) = 5 seconds, padded to "2:05".
		int minutes = Mathf.FloorToInt(i_Seconds / 60.0f);
		int seconds = Mathf.FloorToInt(i_Seconds - (minutes * 60));
		string tempSec = seconds.ToString();
		if(seconds < 10)
			tempSec = "0" + tempSec;

		return minutes.ToString() + ":" + tempSec;
	}

	public void SetLowpassFilter(bool i_Enable)
	{
		if(m_MusicGameLowpassFilter == null)
		{
			return;
		}

		// E.g. enable, enable, disable leaves the count at 1 and the cutoff low; the next disable
		// reaches 0 and ramps it open.
		m_LowpassCalls += i_Enable ? 1 : -1;
		if((i_Enable && m_LowpassCalls == 1) ||
           (!i_Enable && m_LowpassCalls == 0))
		{
			m_ChangeLowpassFilter = true;
			m_LowpassDirection = i_Enable ? -1.0f : 1.0f;
		}
	}

	/// <summary>
	/// Static so the pending timer callback needs no LevelManager instance; it clears the flag
	/// every time it fires.
	/// </summary>
	private static void CheckMusicGameRestart()
	{
		if(m_GameRestarted)
			FabricManager.Instance.PlayMusic(FabricManagerID.SoundEvent.mus_gfk_game, false);
		
		m_GameRestarted = false;
	}
}
