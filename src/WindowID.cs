/// <summary>
/// Window and popup identifiers.
/// </summary>
public class WindowID 
{
    /// <summary>
    /// Some members rely on implicit numbering. TwoButtonPopup is 5 only because it follows
    /// PausePopup = 4. Inserting a member inside such a run shifts every later value. For example,
    /// a new member after PausePopup would make TwoButtonPopup 6. Values 3, 12–24, 26–30 and 36 are
    /// unused.
    /// </summary>
    public enum ID
    {
        ///<summary>None = 0</summary>
        None,
        ///<summary>HelpPopup = 1</summary>
        HelpPopup,
        ///<summary>OneButtonPopup = 2</summary>
        OneButtonPopup,
        ///<summary>PausePopup = 4</summary>
        PausePopup = 4,
        ///<summary>TwoButtonPopup = 5</summary>
        TwoButtonPopup,
        ///<summary>CreditsWindow = 6</summary>
        CreditsWindow,
        ///<summary>HUDWindow = 7</summary>
        HUDWindow,
        ///<summary>LevelSelectorWindow = 8</summary>
        LevelSelectorWindow,
        ///<summary>BackgroundWindow = 9</summary>
        BackgroundWindow,
        ///<summary>MainMenuWindow = 10</summary>
        MainMenuWindow,
        ///<summary>SplashWindow = 11</summary>
        SplashWindow,
        ///<summary>ResultPopup = 25</summary>
        ResultPopup = 25,
        ///<summary>ProfileWindow = 31</summary>
        ProfileWindow = 31,
        ///<summary>GoldfishDreamsWindow = 32</summary>
        GoldfishDreamsWindow,
        ///<summary>BrookeDreamPopup = 33</summary>
        BrookeDreamPopup,
        ///<summary>LoadingWindow = 34</summary>
        LoadingWindow,
        ///<summary>AddProfileWindow = 35</summary>
        AddProfileWindow,
        ///<summary>DreamUnlockPopup = 37</summary>
        DreamUnlockPopup = 37,
        ///<summary>BadgesViewPopup = 38</summary>
        BadgesViewPopup,
        ///<summary>FailPopup = 39</summary>
        FailPopup,
        ///<summary>StickersViewPopup = 40</summary>
        StickersViewPopup,
        ///<summary>ObjectivesPopup = 41</summary>
        ObjectivesPopup,
        ///<summary>WorldUnlockPopup = 42</summary>
        WorldUnlockPopup,
        ///<summary>BadgeUnlockedPopup = 43</summary>
        BadgeUnlockedPopup,
        ///<summary>SignInPopup = 44</summary>
        SignInPopup,
        ///<summary>BGSkyWindow = 45</summary>
        BGSkyWindow,
        ///<summary>LoadingMainMenuWindow = 46</summary>
        LoadingMainMenuWindow,
        ///<summary>AdNoozePopup = 47</summary>
        AdNoozePopup,
        ///<summary>BadgesEarnedWindow = 48</summary>
        BadgesEarnedWindow,
        ///<summary>TutorialPopup = 49</summary>
        TutorialPopup,
        ///<summary>StartVideoPopup = 50</summary>
        StartVideoPopup,
    }
}
