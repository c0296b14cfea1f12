/*
 * Tracks achievement badges and their progress. Notify calls pass values through NotifyInternal,
 * which filters each value by world and level and either adds it to the badge's progress or
 * replaces it. When a badge first completes, NotifyInternal sends a tracking event and hands the
 * badge to the unlock popup. Only one popup is open at a time: badges completed while it is open
 * wait in m_BadgesUnlocked until Update shows them. Progress is saved per profile under a key
 * built from the profile ID, as a map from badge ID to current value.
 */
using UnityEngine;
using System.Collections.Generic;

public class BadgeManager : Singleton<BadgeManager>
{	// Enum
	/// <summary>
	/// Picks the test Completed uses. EQUAL has no case of its own: it is what Completed falls back
	/// to for any value its switch does not match.
	/// </summary>
	public enum Comparison
	{
		EQUAL,
		GREATER_THAN, // >
		GREATER_EQUAL, // >=
		SMALLER_THAN, // <
		SMALLER_EQUAL, // <=
	}
	
	/// <summary>
	/// Serializable so Unity can store and edit the badge list on the manager's component.
	/// </summary>
	[System.Serializable]
	public class BadgeInfo
	{
		// Attributs
    	public BadgeID.ID m_ID;
    	public string m_Name = string.Empty;
    	public string m_Description = string.Empty;
		/// <summary>
		/// When true, notified values add to m_CurrentValue; when false they replace it. The bool
		/// Notify overloads skip incremental badges entirely.
		/// </summary>
		public bool m_Incremental;
		public float m_ValueToReach = 1.0f;
		public float m_CurrentValue;
		/// <summary>
		/// A notification counts only when its world and level equal these two fields. The
		/// overloads without world and level pass these same values, so they always match.
		/// </summary>
		public int m_World;
		public int m_Level;
		public Comparison m_Comparison;
		public string m_IconName;
    	public bool m_Selected;
        public bool m_Foldout;
    	
    	// Methodes
    	public bool Completed()
    	{
    		// For example, GREATER_EQUAL with a target of 10 completes at 10 but not at 9.5.
    		switch(m_Comparison)
			{
				case Comparison.GREATER_THAN :
					return m_CurrentValue > m_ValueToReach;
				case Comparison.GREATER_EQUAL :
					return m_CurrentValue >= m_ValueToReach;
				case Comparison.SMALLER_THAN :
					return m_CurrentValue < m_ValueToReach;
				case Comparison.SMALLER_EQUAL :
					return m_CurrentValue <= m_ValueToReach;
			}
			
			// Exact float equality: a value that steps past the target without landing on it does
			// not count as complete.
			return m_CurrentValue == m_ValueToReach;
    	}
    	
    	/// <summary>
    	/// Sets the starting point of progress. Badges won by going below a target start from the
    	/// largest int value, so any real score is lower. All other badges start at zero.
    	/// </summary>
    	public void Init()
    	{
    		if(m_Comparison == Comparison.SMALLER_EQUAL ||
			   m_Comparison == Comparison.SMALLER_THAN)
    		{
    			m_CurrentValue = int.MaxValue;
    		}
    		else
    		{
    			m_CurrentValue = 0.0f;
    		}
    	}

        /// <summary>
        /// With m_UseLocalization on, m_Name is used as a localization key. Otherwise it is
        /// returned as is.
        /// </summary>
        public string GetNameLoc()
        {
            if (Singleton<BadgeManager>.Instance.m_UseLocalization)
            {
                return Singleton<LocalizationManager>.Instance.GetString(m_Name);
            }
            return m_Name;
        }

        public string GetDescriptionLoc()
        {
            string desc = m_Description;

            if (Singleton<BadgeManager>.Instance.m_UseLocalization)
            {
                desc = Singleton<LocalizationManager>.Instance.GetString(m_Description);
            }

            // Fills the placeholders after localization. For example, "Reach {V} in level {L}"
            // with target 5 and level 3 becomes "Reach 5 in level 3".
            desc = desc.Replace("{V}", m_ValueToReach.ToString());
            desc = desc.Replace("{L}", (m_Level).ToString());
            desc = desc.Replace("{W}", (m_World).ToString());

            return desc;
        }
	}

    // Atlas containing all the badges textures
    public bool m_UseLocalization = false;
    public UIAtlas m_BadgesAtlas;

    // List of all the badges available in the game
	public List<BadgeInfo> m_Badges = new List<BadgeInfo>();

    // Define the profile ID which is currently loaded
    public string m_CurrentProfile = string.Empty;

    // Number of badges which have been earned during the play session
	[HideInInspector] public int m_BadgesEarned = 0;
    /// <summary>
    /// The m_BadgesEarned_Infos
    /// List of badges which have been earned during the play session
    /// </summary>
    [HideInInspector] public List<BadgeInfo> m_BadgesEarned_Infos;
    /// <summary>
    /// Badges completed while the popup was open, in completion order. The list is null rather than
    /// empty when nothing waits, which is what Update checks.
    /// </summary>
    private List<BadgeInfo> m_BadgesUnlocked = null;

    /// <summary>
    /// Only one profile's badge entry is registered at a time; the previous one is unregistered
    /// first. For profile "00" the key is "00_Badges". After registering, the save manager is asked
    /// to read that key.
    /// </summary>
    public void LoadProfile(string i_ProfileID)
    {
        // unregister the previous profile
        if (m_CurrentProfile != string.Empty)
        {
            Singleton<SaveGameManager>.Instance.Unregister(m_CurrentProfile + "_Badges");
        }

        // Register the new Badge manager with the new profile to load the correct save data
        m_CurrentProfile = i_ProfileID;

        Singleton<SaveGameManager>.Instance.Register(m_CurrentProfile + "_Badges",
                                                            new RegisteredGameData.Load(LoadGame),
                                                            new RegisteredGameData.Save(SaveGame),
                                                            new RegisteredGameData.Reset(ResetData));

        // Load the game
        Singleton<SaveGameManager>.Instance.ReadSaveGame(m_CurrentProfile + "_Badges");
    }

    #region SaveGame

    /// <summary>
    /// Resets the data.
    /// </summary>
    private void ResetData()
    {
        // Puts every badge back to its Init start value.
        foreach (BadgeInfo i_Badge in m_Badges)
        {
            i_Badge.Init();
        }
    }

    /// <summary>
    /// Loads the game.
    /// </summary>
    /// <param name="ao_InputStream">Ao_input stream.</param>
    private void LoadGame(System.IO.BinaryReader ao_InputStream)
    {
		// Badges with no entry in the saved map keep the value they already had. Saved IDs that
		// match no badge in m_Badges are ignored.
		Dictionary<int, float> m_CurrentValueSerialization = new Dictionary<int, float>();

        DravatroSerialization.DravatroSerializer<Dictionary<int, float>, int, float>.Read(ao_InputStream, ref m_CurrentValueSerialization);

        foreach(BadgeInfo i_Badge in m_Badges)
		{
            if (m_CurrentValueSerialization.ContainsKey((int)i_Badge.m_ID))
            {
                i_Badge.m_CurrentValue = m_CurrentValueSerialization[(int)i_Badge.m_ID];
            }
		}

    }

    /// <summary>
    /// Saves the game.
    /// </summary>
    /// <param name="ao_OutputStream">Ao_output stream.</param>
    private void SaveGame(System.IO.BinaryWriter ao_OutputStream)
    {
		Dictionary<int, float> m_CurrentValueSerialization = new Dictionary<int, float>();
		
		foreach(BadgeInfo i_Badge in m_Badges)
		{
            // Every badge ID must be unique in m_Badges, because Dictionary.Add throws on a
            // repeated key.
            m_CurrentValueSerialization.Add((int)i_Badge.m_ID, i_Badge.m_CurrentValue);
		}
		
        DravatroSerialization.DravatroSerializer<Dictionary<int, float>, int, float>.Write(ao_OutputStream, m_CurrentValueSerialization);
	}

    #endregion

	#region Behaviour
	
	/// <summary>
	/// Applies only to non-incremental badges. true sends the target value and false sends 0. It
	/// uses the badge's own world and level, so the filter always passes. Returns true only if this
	/// call completed the badge.
	/// </summary>
	public bool Notify(BadgeID.ID i_BadgeID, bool i_Completed)
    {
		BadgeInfo i_Badge = GetBadge(i_BadgeID);
		
    	if(i_Badge.m_Incremental == false)
		{
			return NotifyInternal(i_Badge, i_Completed ? i_Badge.m_ValueToReach : 0, i_Badge.m_World, i_Badge.m_Level);
		}

        return false;
    }
	
	/// <summary>
	/// Same as the overload above, except that i_World and i_Level must equal the badge's own
	/// values or the call has no effect.
	/// </summary>
	public bool Notify(BadgeID.ID i_BadgeID, bool i_Completed, int i_World, int i_Level)
    {
		BadgeInfo i_Badge = GetBadge(i_BadgeID);
		
    	if(i_Badge.m_Incremental == false)
		{
			return NotifyInternal(i_Badge, i_Completed ? i_Badge.m_ValueToReach : 0, i_World, i_Level);
		}

        return false;
    }
    
    /// <summary>
    /// Works for both kinds of badge: incremental badges add i_Value, the others take it as their
    /// new value.
    /// </summary>
    public bool Notify(BadgeID.ID i_BadgeID, float i_Value)
    {
		BadgeInfo i_Badge = GetBadge(i_BadgeID);
		
		return NotifyInternal(i_Badge, i_Value, i_Badge.m_World, i_Badge.m_Level);
    }
	
	public bool Notify(BadgeID.ID i_BadgeID, float i_Value, int i_World, int i_Level)
    {
		BadgeInfo i_Badge = GetBadge(i_BadgeID);
		
		return NotifyInternal(i_Badge, i_Value, i_World, i_Level);
    }
	
	/// <summary>
	/// A badge that is already complete is skipped, so it is reported only once. Example:
	/// incremental, GREATER_EQUAL, target 10, current 8, value 3. Progress becomes 11, the badge
	/// completes and the method returns true; any later call returns false.
	/// </summary>
	private bool NotifyInternal(BadgeInfo i_Badge, float i_Value, int i_World, int i_Level)
	{
		if(i_Badge.Completed() == false &&
		   i_Badge.m_World == i_World &&
		   i_Badge.m_Level == i_Level)
		{
			if(i_Badge.m_Incremental == true)
			{
				i_Badge.m_CurrentValue += i_Value;
			}
			else
			{
				i_Badge.m_CurrentValue = i_Value;
			}
			
			// Check for completion
			if(i_Badge.Completed())
			{
				// The event label ends in world and level joined by a bar; world 1, level 4 gives
				// "1|4".
				string name = "v60=" + i_World.ToString() + "|" + i_Level.ToString();
				
				// ADMS - Track Badge Earned
				Singleton<ADMSManager>.Instance.TrackEvent(ADMSManager.GameEvent.GE18_BADGE_EARNED, name);

				// Either opens the popup now or queues the badge; both paths count it as earned.
				ShowBadgeUnlock(i_Badge);

                return true;
			}
		}
        return false;
	}

    /// <summary>
    /// Linear search that returns the first badge with the ID, or null if none has it.
    /// </summary>
    public BadgeInfo GetBadge(BadgeID.ID i_BadgeID)
	{
		foreach(BadgeInfo i_Badge in m_Badges)
		{
            if (i_BadgeID == i_Badge.m_ID)
			{
				return i_Badge;
			}
		}
		
		return null;
	}

    /// <summary>
    /// Closes an open unlock popup and drops any queued badges. Dropped badges stay counted in
    /// m_BadgesEarned but are never shown.
    /// </summary>
    public void CompleteLevel()
    {
        // close popup if opened
        Window window = Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.BadgeUnlockedPopup);

        if (window != null)
        {
            AnimWindow animwindow = window.GetComponent<AnimWindow>();

            if (animwindow != null)
            {
                animwindow.CloseWindow(true);
            }
        }

        m_BadgesUnlocked = null;
    }

	/// <summary>
	/// Returns true if the popup opened at once, or false if the badge was queued behind an open
	/// popup.
	/// </summary>
	public bool ShowBadgeUnlock(BadgeInfo i_Badge)
	{
		if(Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.BadgeUnlockedPopup) == null)
		{
            // open window
            OpenPopupBadgeUnlock(i_Badge);

            m_BadgesEarned++;

            // This list stays null until StartNewGame creates it, so badges earned before that
            // only raise the counter.
            if (m_BadgesEarned_Infos != null)
            {
                m_BadgesEarned_Infos.Add(i_Badge);
            }

			// info popup show directly
			return true;
		}
		else
		{
			if(m_BadgesUnlocked != null)
			{
				m_BadgesUnlocked.Add(i_Badge);
			}
			else
			{
                m_BadgesUnlocked = new List<BadgeInfo>();
                m_BadgesUnlocked.Add(i_Badge);
			}
			
            m_BadgesEarned++;

            if (m_BadgesEarned_Infos != null)
            {
                m_BadgesEarned_Infos.Add(i_Badge);
            }

			return false;
		}
	}

    /// <summary>
    /// Shows at most one queued badge per frame, oldest first, and only once the previous popup
    /// window is gone.
    /// </summary>
    private void Update()
    {
        //show if not empty
        if (m_BadgesUnlocked != null)
        {
            //check if badge popup closed
            if (Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.BadgeUnlockedPopup) == null)
            {
                //show new badge popup
                OpenPopupBadgeUnlock(m_BadgesUnlocked[0]);
                m_BadgesUnlocked.RemoveAt(0);

                if (m_BadgesUnlocked.Count == 0)
                {
                    m_BadgesUnlocked = null;
                }
            }
        }
    }

    /// <summary>
    /// Looks the window up right after pushing it and casts it. This relies on that window being a
    /// BadgeUnlockedPopup and being available straight away.
    /// </summary>
    private void OpenPopupBadgeUnlock(BadgeInfo i_Badge)
    {
        Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.BadgeUnlockedPopup, 0, null, "Popups", 0);
        BadgeUnlockedPopup popup = Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.BadgeUnlockedPopup) as BadgeUnlockedPopup;
        popup.InitInfos(i_Badge);
    }

    /// <summary>
    /// Zeroes the session counter and starts a fresh list, which turns on recording in
    /// m_BadgesEarned_Infos.
    /// </summary>
    public void StartNewGame()
    {
        m_BadgesEarned = 0;

        if (m_BadgesEarned_Infos != null)
        {
            m_BadgesEarned_Infos.Clear();
            m_BadgesEarned_Infos = null;
        }
        m_BadgesEarned_Infos = new List<BadgeInfo>();
    }
	#endregion
}
