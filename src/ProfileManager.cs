/*
 * Keeps the list of profile IDs, the current profile ID and the sound mute flag in its own save
 * entry, and creates Profile objects for those IDs when needed. Start registers that entry,
 * creates a first guest profile when no current ID is known, and then loads the current profile.
 * Loading or creating a profile also switches BadgeManager and TutorialManager to that profile.
 * The first entry of m_Icons is the fallback icon everywhere.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ProfileManager : Singleton<ProfileManager>
{
    public UIAtlas m_IconsAtlas;

    [System.Serializable]
    public class IconInfo
    {
        public string m_IconName = string.Empty;
        public string m_IconName_Button = string.Empty;
    }

    public List<IconInfo> m_Icons = new List<IconInfo>();

    /// <summary>
    /// Cap on the number of profile IDs, checked by CanAddNew and CreateNewGuestProfile.
    /// </summary>
    public int m_MaxProfile = 5;

    private bool m_SoundsMute = false;
    private string m_CurrentProfileID;
    /// <summary>
    /// Saved IDs. m_ListProfiles holds the Profile objects and may hold fewer than these IDs until
    /// LoadAllProfiles runs.
    /// </summary>
    private string[] m_ListProfilesID;

    private List<Profile> m_ListProfiles;

    #region Accessors
    public bool SoundsMute
    {
        get
        {
            return m_SoundsMute;
        }

        // Applies the mute to FabricManager at once; Start applies the loaded value again.
        set
        {
            m_SoundsMute = value;
            Singleton<FabricManager>.Instance.MuteAll(m_SoundsMute);
        }
    }

    public string[] ListID
    {
        get
        {
            return m_ListProfilesID;
        }
    }

    public bool CanAddNew
    {
        get
        {
            bool b = false;
            // With a cap of 5, four IDs give true and five give false. A null list also gives
            // true.
            if (ListID == null || ListID.Length < m_MaxProfile)
                b = true;
            return b;
        }
    }
    #endregion

    public override void Awake()
    {
        Singleton<ProfileManager>.m_DontDestroyOnLoad = true;
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {
        Singleton<SaveGameManager>.Instance.Register(this.GetType().ToString(), new RegisteredGameData.Load(LoadGame), new RegisteredGameData.Save(SaveGame), new RegisteredGameData.Reset(ResetData));

        // On a first run no save has set the ID, so a guest profile is made.
        if (string.IsNullOrEmpty(m_CurrentProfileID))
        {
            // create default guest profile
            CreateNewGuestProfile(m_Icons[0].m_IconName, Singleton<LocalizationManager>.Instance.GetString("ID_AddProfile_DefaultName").Replace("{0}","1"));
        }

        // Loads either the guest profile just created or the ID read from the save.
        LoadCurrentProfile(m_CurrentProfileID);
        Singleton<FabricManager>.Instance.MuteAll(m_SoundsMute);
    }

    #region SaveGame
    public void LoadGame(System.IO.BinaryReader ao_InputStream)
    {
        m_ListProfilesID = null;

        DravatroSerialization.DravatroSerializer<string>.Read(ao_InputStream, ref m_CurrentProfileID);
        DravatroSerialization.DravatroSerializer<string[]>.Read(ao_InputStream, ref m_ListProfilesID);
        DravatroSerialization.DravatroSerializer<bool>.Read(ao_InputStream, ref m_SoundsMute);
        // An empty ID becomes "00", the first ID GetNewProfileID hands out.
        if (m_CurrentProfileID == string.Empty)
        {
            m_CurrentProfileID = "00";
        }
    }

    public void SaveGame(System.IO.BinaryWriter ao_OutputStream)
    {
        // can't be null
        if (m_ListProfilesID == null)
            m_ListProfilesID = new string[0];

        if (m_CurrentProfileID == null)
            m_CurrentProfileID = string.Empty;

        DravatroSerialization.DravatroSerializer<string>.Write(ao_OutputStream, m_CurrentProfileID);
        DravatroSerialization.DravatroSerializer<string[]>.Write(ao_OutputStream, m_ListProfilesID);
        DravatroSerialization.DravatroSerializer<bool>.Write(ao_OutputStream, m_SoundsMute);
    }

    /// <summary>
    /// Drops both the Profile objects and the ID list. The current ID and the mute flag are kept.
    /// </summary>
    public void ResetData()
    {
        if (m_ListProfiles != null)
            m_ListProfiles.Clear();

        m_ListProfiles = null;
        m_ListProfilesID = null;
    }

    #endregion


    /// <summary>
    /// Needs a non-null ID list and a non-null m_ListProfiles. LoadCurrentProfile or
    /// CreateNewGuestProfile creates m_ListProfiles.
    /// </summary>
    public void LoadAllProfiles()
    {
        foreach (string id in m_ListProfilesID)
        {
            if (GetProfile(id) == null)
            {
                Profile _profile = ScriptableObject.CreateInstance<Profile>();
                _profile.Setup(id);
                m_ListProfiles.Add(_profile);
            }
        }
    }

    public Profile CurrentProfile
    {
        get
        {
            return GetProfile(m_CurrentProfileID);
        }
    }

    /// <summary>
    /// Order: switch badges first, create the Profile if it is missing, refresh an open profile
    /// window's badge list, then load tutorials from the profile.
    /// </summary>
    public void LoadCurrentProfile(string _current)
    {
        m_CurrentProfileID = _current;

        Singleton<BadgeManager>.Instance.LoadProfile(m_CurrentProfileID);
        
        if (m_ListProfiles == null)
            m_ListProfiles = new List<Profile>();

        if (GetProfile(m_CurrentProfileID) == null)
        {
            Profile _profile = (Profile)ScriptableObject.CreateInstance(typeof(Profile).ToString());
            _profile.Setup(m_CurrentProfileID);
            m_ListProfiles.Add(_profile);
        }

        Window window = Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.ProfileWindow);
        if (window != null)
        {
            (window as ProfileWindow).UpdateListBadges();
        }

        // GetProfile cannot return null here, because the block above added the profile when it
        // was missing.
        Singleton<TutorialManager>.Instance.LoadProfile(GetProfile(m_CurrentProfileID).m_TutorialsCompleted);
    }

    public Profile GetProfile(string _id)
    {
        if (m_ListProfiles != null)
        {
            foreach (Profile _profile in m_ListProfiles)
            {
                if (_profile.m_ProfileID == _id)
                {
                    return _profile;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns false when the cap is reached. Otherwise it copies the IDs into an array one longer,
    /// appends the new ID and makes that profile current.
    /// </summary>
    public bool CreateNewGuestProfile(string _icon, string _name)
    {
        if(m_ListProfilesID != null && m_ListProfilesID.Length >= m_MaxProfile)
            return false;

        // can't be null
        if (m_ListProfilesID == null)
            m_ListProfilesID = new string[0];

        // The ID is picked before the array grows, so it is checked only against existing IDs.
        string _id = GetNewProfileID();
        int newsize = m_ListProfilesID.Length + 1;
        string[] newlist = new string[newsize];

        for (int i = 0; i < m_ListProfilesID.Length; i++)
        {
            newlist[i] = m_ListProfilesID[i];
        }

        newlist[newsize - 1] = _id;

        m_ListProfilesID = newlist;

        Profile _profile = ScriptableObject.CreateInstance<Profile>();
        _profile.Setup(_id);
        _profile.m_ProfileIcon = _icon;
        _profile.m_ProfileName = _name;
        
        if (m_ListProfiles == null)
            m_ListProfiles = new List<Profile>();

        m_ListProfiles.Add(_profile);

        m_CurrentProfileID = _id;

        Singleton<TutorialManager>.Instance.LoadProfile(GetProfile(m_CurrentProfileID).m_TutorialsCompleted);

        Singleton<BadgeManager>.Instance.LoadProfile(m_CurrentProfileID);

        return true;
    }

    /// <summary>
    /// Tries "00", then "1", "2" and so on, returning the first one not taken; with {"00", "1"}
    /// taken it returns "2". The value "0" is never produced.
    /// </summary>
    private string GetNewProfileID()
    {
        string _id = "00";
        int _i = 0;

        if (m_ListProfilesID != null)
        {
            while (AlreadyContainsID(_id))
            {
                _i++;
                _id = _i.ToString();
            }
        }

        return _id;
    }

    private bool AlreadyContainsID(string _id)
    {
        foreach (string _idtest in m_ListProfilesID)
        {
            if (_idtest == _id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Puts the numbers 1 to 99 into the {0} placeholder and returns the first name no profile
    /// uses. If "Guest 1" is taken it returns "Guest 2". m_ListProfiles must be non-null.
    /// </summary>
    public string GetNewGuestName() // return the default localized name
    {
        string name = Singleton<LocalizationManager>.Instance.GetString("ID_AddProfile_DefaultName");
        bool found = false;

        while (!found)
        {
            for (int i = 1; i < 100; i++)
            {
                if (!found)
                {
                    bool exists = false;
                    name = Singleton<LocalizationManager>.Instance.GetString("ID_AddProfile_DefaultName").Replace("{0}", i.ToString());

                    foreach (Profile profile in m_ListProfiles)
                    {
                        if (profile.m_ProfileName == (name))
                        {
                            exists = true;
                        }
                    }

                    if (!exists)
                    {
                        found = true;
                    }
                }
            }
        }
        return name;
    }
    /// <summary>
    /// Finds the button variant of the current profile's icon, falling back to the first icon's
    /// button.
    /// </summary>
    public string IconButtonProfile
    {
        get
        {
            foreach (IconInfo _icon in m_Icons)
            {
                if (_icon.m_IconName == this.CurrentProfile.m_ProfileIcon)
                {
                    return _icon.m_IconName_Button;
                }
            }
            return m_Icons[0].m_IconName_Button;
        }
    }
    
}
