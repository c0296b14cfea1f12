// The window prefabs of the ApplicationLauncher scene, as the project's prefab assets would hold them:
// one per window class, named after its WindowID, with an Animation holding its IN and OUT clips. Each
// widget field not set below points at a new child object of that type (an array at one such child), a
// button is a child with a collider and a MenuButton whose action calls its handler on the window, and
// list items and pages are prefabs of their own.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class WindowPrefabs
{
    /// <summary>
    /// Length of every clip made here; AnimWindow waits for its IN or OUT clip to stop playing, and
    /// ResultPopup's results event is placed at this time.
    /// </summary>
    public const float CLIP_LENGTH = 0.25f;

    /// <summary>
    /// DeclaredOnly makes each GetFields call in Fill's walk up the class chain list only that
    /// class's own fields, and makes AddButtons see only handlers declared on the window's own
    /// class, not inherited ones.
    /// </summary>
    const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static void Build(WindowsManager i_Manager)
    {
        // A window class is looked up by the ID's name in the game's assembly; IDs with no such
        // class, or with one not derived from AnimWindow, get no prefab.
        foreach (WindowID.ID l_ID in Enum.GetValues(typeof(WindowID.ID)))
        {
            Type l_Type = typeof(AnimWindow).Assembly.GetType(l_ID.ToString());
            if (l_Type != null && typeof(AnimWindow).IsAssignableFrom(l_Type))
            {
                i_Manager.m_WindowPrefabs.Add(MakeWindow(l_Type).gameObject);
            }
        }
    }

    /// <summary>
    /// What the first scene shows: the sky, and the loading screen that leads to the main menu.
    /// </summary>
    public static void OpenFirstScreen()
    {
        // The loading screen's next screen, MainMenuWindow, is set on its prefab in MakeWindow.
        Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.BGSkyWindow, 0, null, "Windows");
        Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.LoadingMainMenuWindow, 0, null, "Windows");
    }

    static AnimWindow MakeWindow(Type i_Type)
    {
        // The root is named after the class, and its Animation carries "<Class>IN" and
        // "<Class>OUT", the names AnimWindow plays when m_AnimIn and m_AnimOut are empty, which
        // Fill never sets.
        GameObject l_Root = Prefab(i_Type.Name);
        Animation l_Animation = AddAnimation(l_Root, i_Type.Name + "IN", i_Type.Name + "OUT");
        AnimWindow l_Window = (AnimWindow)l_Root.AddComponent(i_Type);

        if (l_Window is BGSkyWindow)
        {
            BGSkyWindow l_Sky = (BGSkyWindow)l_Window;
            // The fade clips take their names from the sky window's own field values; there is one
            // sky child per world, Sky0 to Sky2.
            AddClips(l_Animation, l_Sky.m_AnimFadeIn, l_Sky.m_AnimFadeOut);
            l_Sky.m_Skies = Children<GameObject>(l_Root, "Sky", ApplicationLauncherScene.NB_WORLDS);
        }
        else if (l_Window is LoadingMainMenuWindow)
        {
            ((LoadingMainMenuWindow)l_Window).m_NextScreen = WindowID.ID.MainMenuWindow;
        }
        else if (l_Window is MainMenuWindow)
        {
            MainMenuWindow l_Menu = (MainMenuWindow)l_Window;
            // Both handlers live on the window: each button is a child named after its handler,
            // with the window root as target.
            MenuButton l_Help = Button(l_Root, "OnClick_Help", l_Root);
            MenuButton l_Sounds = Button(l_Root, "OnClick_Sounds", l_Root);
            l_Menu.m_SoundsMute_Ico = Child(l_Sounds.gameObject, "Icon").AddComponent<UISprite>();
            // The settings drawer holds the help and sound buttons.
            l_Menu.m_BtnSettingsMenu = new Collider[] { l_Help.collider, l_Sounds.collider };
            l_Menu.m_AnimSettingsMenu = AddAnimation(Child(l_Root, "SettingsMenu"), "SettingMenuIN", "SettingMenuOUT");
            l_Menu.m_AnimLogo = AddAnimation(Child(l_Root, "Logo"), "ButtonSizeIN");
        }
        else if (l_Window is ProfileWindow)
        {
            ProfileWindow l_Profiles = (ProfileWindow)l_Window;
            l_Profiles.m_Labels = Children<UILabel>(l_Root, "Label", 2);
            // One set of slots per profile count, each with the add slot after the profiles.
            l_Profiles.m_PlayersDisplay = PlayerSlots(l_Root, "Players", 5);
            // Example: Players3_0 to Players3_3 are four slots for three profiles plus the add
            // slot; m_PlayersDisplay has five, Players0 to Players4.
            l_Profiles.m_PlayersDisplay1 = PlayerSlots(l_Root, "Players1_", 2);
            l_Profiles.m_PlayersDisplay2 = PlayerSlots(l_Root, "Players2_", 3);
            l_Profiles.m_PlayersDisplay3 = PlayerSlots(l_Root, "Players3_", 4);
            l_Profiles.m_PlayersDisplay4 = PlayerSlots(l_Root, "Players4_", 5);
            // AcceptEditName does not start with OnClick_, so AddButtons would not make this
            // button; it is made here by name.
            Button(l_Root, "AcceptEditName", l_Root);

            // The badge panel is its own prefab, outside the window; its button and display share
            // one Icon sprite.
            GameObject l_Panel = Prefab("Panel_Badges");
            Panel_Badges l_Badge = l_Panel.AddComponent<Panel_Badges>();
            l_Panel.AddComponent<BoxCollider>();
            l_Badge.m_Button = l_Panel.AddComponent<BadgeButtonDisplay>();
            l_Badge.m_Display = l_Panel.AddComponent<BadgeDisplay>();
            l_Badge.m_Button.m_Sprite = l_Badge.m_Display.m_Sprite = Child(l_Panel, "Icon").AddComponent<UISprite>();
            l_Profiles.m_PanelBadge = l_Panel;
        }
        else if (l_Window is AddProfileWindow)
        {
            ((AddProfileWindow)l_Window).m_IconDisplay = ItemPrefab<ProfileIconSelectDisplay>();
        }
        else if (l_Window is HelpPopup)
        {
            HelpPopup l_Help = (HelpPopup)l_Window;
            // Help pages and scroll dots are separate prefabs, and the dots are set 30 units
            // apart.
            l_Help.m_Panel = ItemPrefab<Panel_Help>();
            l_Help.m_ScrollDotPrefab = ItemPrefab<UISprite>();
            l_Help.m_DotDistance = 30.0f;
            l_Help.m_BtnPrevious = Button(l_Root, "OnClick_Previous", l_Root);
            l_Help.m_BtnNext = Button(l_Root, "OnClick_Next", l_Root);
        }
        else if (l_Window is BadgesViewPopup)
        {
            BadgesViewPopup l_Badges = (BadgesViewPopup)l_Window;
            l_Badges.m_Panel = ItemPrefab<Panel_BadgeView>();
            l_Badges.m_BtnPrevious = Button(l_Root, "OnClick_Previous", l_Root);
            l_Badges.m_BtnNext = Button(l_Root, "OnClick_Next", l_Root);
        }
        else if (l_Window is StickersViewPopup)
        {
            ((StickersViewPopup)l_Window).m_Panel = ItemPrefab<UISprite>();
        }
        else if (l_Window is GoldfishDreamsWindow)
        {
            GoldfishDreamsWindow l_Dreams = (GoldfishDreamsWindow)l_Window;
            l_Dreams.m_ButtonFinn_Intro = Button(l_Root, "OnClick_PlayFinnIntro", l_Root);
            l_Dreams.m_ButtonFinn_Dream = Button(l_Root, "OnClick_PlayFinnDream", l_Root);
            l_Dreams.m_ButtonBrooke_Intro = Button(l_Root, "OnClick_PlayBrookeIntro", l_Root);
            l_Dreams.m_ButtonBrooke_Dream = Button(l_Root, "OnClick_PlayBrookeDream", l_Root);
        }
        else if (l_Window is StartVideoPopup)
        {
            ((StartVideoPopup)l_Window).m_PopupAnim = AddAnimation(Child(l_Root, "Popup"), "NoInternetIN");
        }
        else if (l_Window is LevelSelectorWindow)
        {
            LevelSelectorWindow l_Selector = (LevelSelectorWindow)l_Window;
            // One prefab per world, indices 0 to 2, each with its own level containers and
            // level-button prefab.
            l_Selector.m_FirstSolarSystem = SolarSystem(0);
            l_Selector.m_SecondSolarSystem = SolarSystem(1);
            l_Selector.m_ThirdSolarSystem = SolarSystem(2);
            l_Selector.m_PreviousBtn = Button(l_Root, "OnClick_Previous", l_Root);
            l_Selector.m_NextBtn = Button(l_Root, "OnClick_Next", l_Root);
            l_Selector.m_CheatButton = Button(l_Root, "OnClick_CHEAT", l_Root).gameObject;
            l_Selector.m_NamesSolarSystem = new string[] { "ID_LevelSelector_World1", "ID_LevelSelector_World2", "ID_LevelSelector_World3" };
            // Dot0 to Dot2, one per world, matching the three world names above.
            l_Selector.m_Dots = Children<UISprite>(l_Root, "Dot", ApplicationLauncherScene.NB_WORLDS);
        }
        else if (l_Window is HUDWindow)
        {
            HUDWindow l_HUD = (HUDWindow)l_Window;
            l_HUD.m_PauseButton = Button(l_Root, "OnClick_Pause", l_Root).gameObject;
            // Shown by a slow-time power-up only.
            l_HUD.m_SlowMotionFX = (fxSlowMotionMain)MakeValue(l_Root, typeof(fxSlowMotionMain), "SlowMotionFX");
            l_HUD.m_SlowMotionFX.gameObject.SetActive(false);
            // Each time it is shown, its clip starts the ramp of the flares.
            Animation l_SlowMotion = AddAnimation(l_HUD.m_SlowMotionFX.gameObject, "fxSlowMotion");
            // AddAnimation turns autoplay off, so it is turned back on here; the event keeps its
            // default time of 0, so SlowMotionIN is called as the clip starts.
            l_SlowMotion.playAutomatically = true;
            AnimationEvent l_SlowMotionIN = new AnimationEvent();
            l_SlowMotionIN.functionName = "SlowMotionIN";
            l_SlowMotion.clip.AddEvent(l_SlowMotionIN);
        }
        else if (l_Window is ResultPopup)
        {
            // RewardTime and RewardGems share the same two clip names; only the sticker has its
            // own.
            ResultPopup l_Result = (ResultPopup)l_Window;
            // Time, sticker and gems, each with its reward clips.
            l_Result.m_AnimRewards = new Animation[]
            {
                AddAnimation(Child(l_Root, "RewardTime"), "fxRewardObjective", "fxRewardObjectivePrev"),
                AddAnimation(Child(l_Root, "RewardSticker"), "fxRewardSticker", "fxRewardStickerPrev"),
                AddAnimation(Child(l_Root, "RewardGems"), "fxRewardObjective", "fxRewardObjectivePrev"),
            };
            l_Result.m_ButtonNext = Button(l_Root, "OnClick_Next", l_Root);
            // The count-up of the results starts as the intro ends.
            AnimationEvent l_GetResults = new AnimationEvent();
            // The event time uses the same constant as the clip length, so it stays at the clip's
            // end if that length changes.
            l_GetResults.time = CLIP_LENGTH;
            l_GetResults.functionName = "AEv_GetResults";
            l_Animation.clip.AddEvent(l_GetResults);
        }
        else if (l_Window is BadgesEarnedWindow)
        {
            ((BadgesEarnedWindow)l_Window).m_Panel = ItemPrefab<Panel_BadgeView>();
        }

        // Fields set in the branches above are no longer null, so Fill keeps them; AddButtons runs
        // last so it sees every button made so far.
        Fill(l_Window);
        AddButtons(l_Window);
        return l_Window;
    }

    static GameObject SolarSystem(int i_World)
    {
        // Prefabs SolarSystem1 to SolarSystem3, with level containers Level1 to Level15.
        GameObject l_Root = Prefab("SolarSystem" + (i_World + 1));
        LevelMap_SolarSystem l_Map = l_Root.AddComponent<LevelMap_SolarSystem>();
        l_Map.m_World = i_World;
        l_Map.m_Btn_Intro = Button(l_Root, "OnClick_Intro", l_Root);
        l_Map.m_Btn_Dream = Button(l_Root, "OnClick_Dream", l_Root);
        l_Map.m_LevelConstructorInfos = new List<LevelMap_SolarSystem.LevelConstructorInfo>();
        for (int i = 0; i < ApplicationLauncherScene.NB_LEVELS_PER_WORLD; i++)
        {
            LevelMap_SolarSystem.LevelConstructorInfo l_Info = new LevelMap_SolarSystem.LevelConstructorInfo();
            l_Info.m_Container = Child(l_Root, "Level" + (i + 1)).transform;
            l_Map.m_LevelConstructorInfos.Add(l_Info);
        }

        GameObject l_Level = Prefab("LevelButton");
        LevelButton l_Button = l_Level.AddComponent<LevelButton>();
        // The level-button prefab wires On_Click on itself, has three stars, Star0 to Star2, and
        // is filled like a window.
        l_Button.m_Button = AddButton(l_Level, "On_Click", l_Level);
        l_Button.m_Stars = Children<UISprite>(l_Level, "Star", 3);
        Fill(l_Button);
        l_Map.m_LevelBtn = l_Level;

        Fill(l_Map);
        return l_Root;
    }

    static PlayerDisplay[] PlayerSlots(GameObject i_Parent, string i_Name, int i_Count)
    {
        PlayerDisplay[] l_Slots = new PlayerDisplay[i_Count];
        for (int i = 0; i < i_Count; i++)
        {
            // Slots are named with the prefix plus a 0-based index and start inactive; each calls
            // OnClick_Player on itself, not on the window.
            GameObject l_Slot = Child(i_Parent, i_Name + i);
            l_Slot.SetActive(false);
            l_Slots[i] = l_Slot.AddComponent<PlayerDisplay>();
            AddButton(l_Slot, "OnClick_Player", l_Slot);
            Fill(l_Slots[i]);
        }
        return l_Slots;
    }

    /// <summary>
    /// Named after the component type; the GameObject is returned so windows can Instantiate
    /// copies, as AddProfileWindow does with its icon display.
    /// </summary>
    static GameObject ItemPrefab<T>() where T : Component
    {
        GameObject l_Item = Prefab(typeof(T).Name);
        Fill(l_Item.AddComponent<T>());
        return l_Item;
    }

    #region Generic parts

    /// <summary>
    /// Points every unset widget field of a game component at a new child of that type.
    /// </summary>
    static void Fill(Component i_Owner)
    {
        // Components whose type comes from any other assembly are left untouched.
        if (i_Owner.GetType().Assembly != typeof(AnimWindow).Assembly)
        {
            return;
        }
        // The walk goes from the concrete class up through its bases and stops at AnimWindow or
        // MonoBehaviour, so fields of AnimWindow and its bases are never filled.
        for (Type l_Type = i_Owner.GetType(); l_Type != typeof(AnimWindow) && l_Type != typeof(MonoBehaviour); l_Type = l_Type.BaseType)
        {
            foreach (FieldInfo l_Field in l_Type.GetFields(FIELDS))
            {
                // This follows the inspector's rule: public or SerializeField, and not
                // HideInInspector. Value-type fields box to non-null and are skipped, so only null
                // references are filled.
                if ((l_Field.IsPublic || l_Field.IsDefined(typeof(SerializeField), false)) && !l_Field.IsDefined(typeof(HideInInspector), false)
                    && l_Field.GetValue(i_Owner) == null)
                {
                    // The child name is the field name with every "m_" removed, so m_Grid becomes
                    // a child named Grid.
                    l_Field.SetValue(i_Owner, MakeValue(i_Owner.gameObject, l_Field.FieldType, l_Field.Name.Replace("m_", "")));
                }
            }
        }
    }

    static object MakeValue(GameObject i_Parent, Type i_Type, string i_Name)
    {
        // An array gets one element made the same way: a UISprite[] field m_Stars gets a
        // one-element array holding a child named Stars. If no element can be made, the array type
        // falls through to the null return below.
        if (i_Type.IsArray && MakeValue(i_Parent, i_Type.GetElementType(), i_Name) is object l_First)
        {
            Array l_Array = Array.CreateInstance(i_Type.GetElementType(), 1);
            l_Array.SetValue(l_First, 0);
            return l_Array;
        }
        if (i_Type == typeof(GameObject))
        {
            return Child(i_Parent, i_Name);
        }
        if (i_Type == typeof(Font))
        {
            return new Font();
        }
        if (i_Type == typeof(AnimationCurve))
        {
            return new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 1.0f));
        }
        // Strings, other classes and abstract components yield null and the field stays unset;
        // this check comes before Child, so no empty child is left behind.
        if (!typeof(Component).IsAssignableFrom(i_Type) || i_Type.IsAbstract)
        {
            return null;
        }
        GameObject l_Child = Child(i_Parent, i_Name);
        if (i_Type == typeof(Transform))
        {
            return l_Child.transform;
        }
        // MenuButton children get a collider, as Button makes, but no action.
        if (i_Type == typeof(MenuButton))
        {
            l_Child.AddComponent<BoxCollider>();
        }
        if (i_Type == typeof(Animation))
        {
            // An Animation field gets one clip named like its child.
            return AddAnimation(l_Child, i_Name);
        }
        Component l_Component = l_Child.AddComponent(i_Type);
        // Nested game components are filled in turn, so their own widget fields get children too.
        Fill(l_Component);
        return l_Component;
    }

    /// <summary>
    /// A button for every OnClick_ handler of the window that no button calls yet.
    /// </summary>
    static void AddButtons(AnimWindow i_Window)
    {
        // Includes inactive children, so hidden buttons such as the player slots count as wired.
        List<string> l_Wired = new List<string>();
        foreach (MenuButton l_Button in i_Window.GetComponentsInChildren<MenuButton>(true))
        {
            l_Button.m_Actions.ForEach(l_Action => l_Wired.Add(l_Action.m_Method));
        }
        foreach (MethodInfo l_Method in i_Window.GetType().GetMethods(FIELDS))
        {
            // Only parameterless OnClick_ methods on the window's own class qualify;
            // AddProfileWindow, for one, gets its Previous, Next, OK and Back buttons here, since
            // its branch makes none.
            if (l_Method.Name.StartsWith("OnClick_") && l_Method.GetParameters().Length == 0 && !l_Wired.Contains(l_Method.Name))
            {
                Button(i_Window.gameObject, l_Method.Name, i_Window.gameObject);
            }
        }
    }

    /// <summary>
    /// Makes a child named after the handler, so each button's object name shows what it calls.
    /// </summary>
    static MenuButton Button(GameObject i_Parent, string i_Method, GameObject i_Target)
    {
        return AddButton(Child(i_Parent, i_Method), i_Method, i_Target);
    }

    static MenuButton AddButton(GameObject i_Object, string i_Method, GameObject i_Target)
    {
        // The collider comes first; the action holds only the method name and the object it is
        // called on.
        i_Object.AddComponent<BoxCollider>();
        MenuButton l_Button = i_Object.AddComponent<MenuButton>();
        MenuButton.ActionDelegate l_Action = new MenuButton.ActionDelegate();
        l_Action.m_Method = i_Method;
        l_Action.m_Target = i_Target;
        l_Button.m_Actions.Add(l_Action);
        return l_Button;
    }

    static Animation AddAnimation(GameObject i_Object, params string[] i_Clips)
    {
        Animation l_Animation = i_Object.AddComponent<Animation>();
        // Autoplay is off, so clips play only when called, as AnimWindow's PlayClip does.
        l_Animation.playAutomatically = false;
        AddClips(l_Animation, i_Clips);
        return l_Animation;
    }

    static void AddClips(Animation i_Animation, params string[] i_Clips)
    {
        foreach (string l_Clip in i_Clips)
        {
            i_Animation.AddClip(new AnimationClip(l_Clip, CLIP_LENGTH), l_Clip);
        }
    }

    /// <summary>
    /// Names run from 0, so "Dot" with a count of 3 gives Dot0, Dot1 and Dot2.
    /// </summary>
    static T[] Children<T>(GameObject i_Parent, string i_Name, int i_Count) where T : class
    {
        T[] l_Children = new T[i_Count];
        for (int i = 0; i < i_Count; i++)
        {
            l_Children[i] = (T)MakeValue(i_Parent, typeof(T), i_Name + i);
        }
        return l_Children;
    }

    static GameObject Prefab(string i_Name)
    {
        GameObject l_Prefab = new GameObject(i_Name);
        // Prefab roots are registered with Host and get no parent, unlike Child objects.
        Host.MarkPrefab(l_Prefab);
        return l_Prefab;
    }

    static GameObject Child(GameObject i_Parent, string i_Name)
    {
        GameObject l_Child = new GameObject(i_Name);
        l_Child.transform.parent = i_Parent.transform;
        return l_Child;
    }

    #endregion
}
