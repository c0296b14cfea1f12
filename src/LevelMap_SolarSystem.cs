/*
 * Builds one world's level map. At Start it instantiates a LevelButton from the m_LevelBtn prefab
 * into each configured container, in list order, and locks or unlocks each button from the current
 * profile's progress; UpdateAll reapplies the same rules to the existing buttons. It also
 * localizes the intro and dream labels, disables the dream button when the profile's unlock check
 * fails, and opens the video popup from either button. The window given to Init is passed to every
 * button when Start or UpdateAll runs, so it must be set by then for level clicks to reach it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelMap_SolarSystem : MonoBehaviour
{
    [Serializable]
    public class LevelConstructorInfo
    {
        /// <summary>
        /// Parent for one level button; the entry's list index becomes that button's level number.
        /// </summary>
        public Transform m_Container;

        /// <summary>
        /// Scale handed to the button's Init.
        /// </summary>
        public float m_Size = 0.7f;
    }

    public MenuButton m_Btn_Dream;

    public MenuButton m_Btn_Intro;

    public UILabel m_LabelBtnDream;

    public UILabel m_LabelBtnIntro;

    public GameObject m_LevelBtn;

    public List<LevelConstructorInfo> m_LevelConstructorInfos;

    /// <summary>
    /// Locks every level of this world whatever the progress, and is also the enabled state of the
    /// coming-soon drop.
    /// </summary>
    public bool m_IsWorldLocked;

    public ComingSoonDrop m_ComingSoon;

    /// <summary>
    /// Buttons made in Start, indexed like m_LevelConstructorInfos; UpdateAll relies on that match.
    /// </summary>
    private List<LevelButton> m_LevelBouttons;

    private LevelSelectorWindow m_LevelSelectWindow;

    /// <summary>
    /// Zero-based world index; world 0 never depends on an earlier world.
    /// </summary>
    public int m_World;

    /// <summary>
    /// Empties and releases the held lists and drops references to other objects when destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (!ReferenceEquals(m_LevelConstructorInfos, null))
        {
            m_LevelConstructorInfos.Clear();
        }
        this.m_LevelConstructorInfos = null;
        this.m_Btn_Intro = null;
        this.m_Btn_Dream = null;
        this.m_LevelBtn = null;
        if (this.m_LevelBouttons != null)
        {
            this.m_LevelBouttons.Clear();
        }
        this.m_LevelBouttons = null;
        this.m_LevelSelectWindow = null;
    }

    private void Start()
    {
        if (this.m_LabelBtnIntro != null)
        {
            this.m_LabelBtnIntro.text = Singleton<LocalizationManager>.Instance.GetString("ID_LevelSelector_Intro");
        }
        if (this.m_LabelBtnDream != null)
        {
            this.m_LabelBtnDream.text = Singleton<LocalizationManager>.Instance.GetString("ID_LevelSelector_Dream");
        }

        this.m_LevelBouttons = new List<LevelButton>();
        var locked = false;

        // This World is locked 
        if (m_World != 0)
        {
            // A later world starts with its first level locked unless level 14 of the previous
            // world is completed.
            LevelData prevWorldLevelData = Singleton<ProfileManager>.Instance.CurrentProfile.GetLevelData(m_World - 1, 14);
            if (!prevWorldLevelData.m_Completed)
            {
                locked = true;
            }
        }

        for (var i = 0; i < this.m_LevelConstructorInfos.Count; i++)
        {
            var levelBtn = Instantiate(this.m_LevelBtn) as GameObject;

            Transform btnTransform = levelBtn.transform;
            // Zeroing local position and resetting scale after reparenting centers the button in
            // its container at unit scale, before Init applies the per-entry size.
            btnTransform.parent = this.m_LevelConstructorInfos[i].m_Container;
            btnTransform.localPosition = Vector3.zero;
            btnTransform.localScale = Vector3.one;

            var button = levelBtn.GetComponent<LevelButton>();

            this.m_LevelBouttons.Add(button);
            // A button is locked if the whole world is locked or the level before it is
            // incomplete. Example in world 1 with levels 0 and 1 completed: level 0 follows world
            // 0's level 14, levels 1 and 2 are open, level 3 is locked.
            button.Init(i, this.m_World, this.m_IsWorldLocked || locked, this.m_LevelSelectWindow, this.m_LevelConstructorInfos[i].m_Size);

            // The next button's lock depends only on this level's completion, so a gap earlier in
            // the list does not carry past a later completed level.
            if (Singleton<ProfileManager>.Instance.CurrentProfile.GetLevelData(this.m_World, i).m_Completed)
            {
                locked = false;
            }
            else
            {
                locked = true;
            }
        }
        // A failing unlock check disables the dream button; a passing check leaves its current
        // state.
        if (m_Btn_Dream != null && !Singleton<ProfileManager>.Instance.CurrentProfile.FinnDreamUnlock())
        {
            m_Btn_Dream.SetEnabled(false);
        }

        if (this.m_ComingSoon != null)
        {
            // Disabling the drop component stops its Update, so it stays where its Awake left it.
            this.m_ComingSoon.enabled = this.m_IsWorldLocked;
        }
    }

    public void UpdateAll()
    {
        var locked = false;

        // This World is locked 
        if (m_World != 0)
        {
            LevelData prevWorldLevelData = Singleton<ProfileManager>.Instance.CurrentProfile.GetLevelData(m_World - 1, 14);
            if (!prevWorldLevelData.m_Completed)
            {
                locked = true;
            }
        }

        // Reuses the buttons made in Start, so this must follow Start. Each button redraws at once
        // only if its own Start has run.
        for (var i = 0; i < this.m_LevelBouttons.Count; i++)
        {
            // Sizes still come from m_LevelConstructorInfos by index, which matches because Start
            // built one button per entry.
            this.m_LevelBouttons[i].Init(i, this.m_World, this.m_IsWorldLocked || locked, this.m_LevelSelectWindow, this.m_LevelConstructorInfos[i].m_Size);

            if (Singleton<ProfileManager>.Instance.CurrentProfile.GetLevelData(this.m_World, i).m_Completed)
            {
                locked = false;
            }
            else
            {
                locked = true;
            }
        }
        if (m_Btn_Dream != null && !Singleton<ProfileManager>.Instance.CurrentProfile.FinnDreamUnlock())
        {
            m_Btn_Dream.SetEnabled(false);
        }
    }

    /// <summary>
    /// Pushes the start-video popup, looks it up by the returned handle and calls InitDream1 on it;
    /// the cast assumes that window is a StartVideoPopup.
    /// </summary>
    public void OnClick_Intro()
    {
        // Track
        Singleton<ADMSManager>.Instance.TrackEvent(40, "pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":levelselection:finnsintro");

        // Intro
        var windowHandle = Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.StartVideoPopup, 0, null, "Popups", 0);
        (Singleton<WindowsManager>.Instance.GetWindow(windowHandle, 0) as StartVideoPopup).InitDream1(null);
    }

    /// <summary>
    /// Works like OnClick_Intro, with its own tracking tag and InitDream2.
    /// </summary>
    public void OnClick_Dream()
    {
        // Track
        Singleton<ADMSManager>.Instance.TrackEvent(40, "pev1=" + Singleton<ADMSManager>.Instance.GetAppName() + ":levelselection:finnsdream");

        // Dream recall
        var windowHandle = Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.StartVideoPopup, 0, null, "Popups", 0);
        (Singleton<WindowsManager>.Instance.GetWindow(windowHandle, 0) as StartVideoPopup).InitDream2(null);
    }

    /// <summary>
    /// Stores the selector window; Start and UpdateAll pass it to each button.
    /// </summary>
    public void Init(LevelSelectorWindow _lsw)
    {
        this.m_LevelSelectWindow = _lsw;
    }
}
