using UnityEngine;

/// <summary>
/// OmniTrack (ADMS BBC′¥À§) ╗ταßμ▐ δ╕ª¥⌐ÍµßéσÅñ.
/// </summary>
public class ADMSManager : Singleton<ADMSManager>
{
    protected static AndroidJavaObject m_ADMSObject = null;
    string m_AppName		= "napp:brandco:funapp:season7:stardream";		//AppName ╢°½╦½║╞«╣è

    bool m_TrackEnabled = false;

    int[] m_IntervalList = new int[]    {   5,
                                            15,
                                            30,
                                            45,
                                            60,
                                        };
    int m_CurrentInterval = 0;
    float m_CurrentTrackTime = 0;
    
    bool m_IsTracking = false;

    string m_TrackingOption = string.Empty;

    // Use this for initialization
    public override void Awake()
    {
        m_DontDestroyOnLoad = true; base.Awake();
    }
	
	void Start ()
    {
        string reportSuitID = PluginPlatformData.Instance.GetData("ADMS", "ReportID");
        string trackServer	= PluginPlatformData.Instance.GetData("ADMS", "ServerURL");
        m_AppName			= PluginPlatformData.Instance.GetData("ADMS", "AppName"); //AppName ╢°½╦½║╞«╣è. ╙├╞╫╦═╗°╬╝¡┐¬.

        _ADMS_Init(reportSuitID, trackServer, m_AppName, false, false);
    }
    #region ADMS ─Í▐ÅáïσÅñ

    /// <summary>
    /// ADMSâΦáÿâ▐ևíéñóßÇ
    /// </summary>
    /// <param name="ao_ReportSuitID">─Í≤┘▐¼ID³ó▐£½þ</param>
    /// <param name="ao_TrackingServer">╢ñ╫┘µÒñ½í╬ URL</param>
    /// <param name="ao_AppName">╢╘▐¼╞«╠¼σöσsèßéñó░╞«âÖâ═âÙ</param>
    /// <param name="ab_SSL">SSLâóâÙ¬ó▌╛ññâÓÄñâ╤Ñ°¢╩ñÖ ñ¼¬╣«¿ñ╚q╧Á</param>
    /// <param name="ab_Debug">¿ú╣½«╗╧¿ñ╬ñ¬»╫╧À╧²</param>
    /// <returns>â∙âúâ¼â╓╣╟╫â╟âúáÿ╣╣╬â╢âÓÄüñ╬σó≡ñ╦ñïñÊtrueññσñ▌ñí╧Á>╦Σ╦³ú╤╗╦▐╟╧²ñ╟ñ╧ñí╧Á</returns>
    static bool _ADMS_Init(string ao_ReportSuitID, string ao_TrackingServer, string ao_AppName, bool ab_SSL, bool ab_Debug)
    {
        if (System.Object.ReferenceEquals(m_ADMSObject, null))
        {
#if UNITY_ANDROID && !UNITY_EDITOR
            using (AndroidJavaClass cls = new AndroidJavaClass("com.Galdavo.ADMS")) //OmniTrackáÒées
            {
                m_ADMSObject = cls.CallStatic<AndroidJavaObject>("GetInstance");
            }
            return m_ADMSObject.Call<bool>("Init", ao_ReportSuitID, ao_TrackingServer, ao_AppName, ab_SSL, ab_Debug);
#endif
        }
        return false;
    }

    /// <summary>
    /// ╧╘░µâ╟âúâ╟âííÿâ├âçúóáÙ┐½¬Í░ÎM·³╟«
    /// </summary>
    /// <param name="ao_ViewName">─Í╖╤ā′âóëéíé£úòêeágÖ├ÖássÄ³ú╒ñ╫³╬ñδñÑ</param>
    /// <returns>φ╪╗±ñ╬╦Σ╦³ú╤╗╦▐╟╧²ñ╟ñ╧ñíússÅúétrueñññΣñ╟ñ╧ñí ú╤╗╦▐╟╧²qνú⌐falseñ┌▐╟ñ╧ñí╧Á</returns>
    private bool _ADMS_TrackAppState(string ao_ViewName)
    {
        // Only an Android build's init makes the handle.
        if (System.Object.ReferenceEquals(m_ADMSObject, null))
            return false;
        return m_ADMSObject.Call<bool>("TrackAppState", ao_ViewName);
    }
    //--
    /// <summary>
    /// ═╗≈¡â╦â│â╚áÿâ├âçúóáúéñâÖâÊâ├âê
    /// </summary>
    /// <param name="ai_EventID">╣╟╫éIJ∞╖╤evarñ╦╝╟¾╔íïé┼¿r┐²é</param>
    /// <param name="ao_Options">╧Πéñâ╤âúâ└û╪aσñ╚ñ╫éσ╬«╙╨≥ÌéññùñÆñÏñΩñ╞Σ«┴╞ñ▒ñ╚úÕúÒñΣñíúÔ∞╖╤e.g. "eVar1=/Unityselect/Stage1/OverViewView&c4=Stage1&c2=NON&c3=NON&c9=1&c1=11"</param>
    /// <returns>⌐û╨â╘│â╨â╫éσúóéñé┐ñ«≤KñìñèúÔfalseñ╓ôűñ╗áWûKñμñ╚ñúéσúÓtrueñññÒñ╝ñÄ</returns>
    private bool _ADMS_TrackEvent(int ai_EventID, string ao_Options)
    {
        if (System.Object.ReferenceEquals(m_ADMSObject, null))
            return false;
        return m_ADMSObject.Call<bool>("TrackEvent", ai_EventID, ao_Options);
    }
    //--
    /// <summary>
    /// ╦Σ╦³╗Φò¾éσéÀâôâÔâ│(Φ╔╘föp)â¡â░â╥âöâñâ││┴âÌôó░╞â═â├ôÈé╦ñ♥éΩéñ
    /// </summary>
    /// <param name="ai_SecondCount">│Φ╔╘░╝ÔpññèúÓUnityáïéΩñ╙╗∞╕òñ╞ñ»éÈ╩±ÔpñòóíéññüññíúïÛ╗╫ô∞╖╤t.̓ó╦╡═╗éñïéñΣñéñö╗Φò¾éóõ±óέéóêp·³ñ╦á╗Ñ▀úÒínußÁ▀úÓinu</param>
    /// <param name="ao_Options">╧5t.╦═╗ñ╬â═â├ôÈôó░╞ñªô¢ñèñß╧uñΦéÄôí╙├ñ╧ñΦñå╚╦ñ╧-1.̓╦Σ╦³╗Φß≥ô˜uñŠñññòñÕñÒttûKñμñ╚ário ñσñΣñíúéñΣéΓñ╬û♥≤fáKñ╦╞⌐ñ┐éßñ╬ñññÒñ╝ñÄueg "eVar1=/Unityselect/stage1/setting" ̓ó╞⌐ñ┐éßknów ñ┤ñÀñóñõñ╟ññúíú</param>
    /// <returns>â├âîôδáÙûKñìñèñ░trueúÔ∞≡ûKñμñ╚ñúéσúÞfalseuttûKñÊññññ═¼ô˜∞╩ñ╞ñíñ╝ñ╕öMó╩ñ╟ñÕñσ⌐╜á≥ñ╦ñáñúéσûKñμñ╚ñúéσtrue</returns>
    private bool _ADMS_TrackTimedTouch(int ai_SecondCount, string  ao_Options)
    {
        if (System.Object.ReferenceEquals(m_ADMSObject, null))
            return false;
        return m_ADMSObject.Call<bool>("TrackTimedTouch", ai_SecondCount, ao_Options);
    }
    #endregion

    #region áïé╦ÖastáïtûKñμñ╕áïáíáÿâ├âç
    /// <summary>
    /// a)í╗ûxñ╙âÖâ╟ûiñ╙ñÔttütÖ│╩±╬Σûðéσ╦Πñ╔é╣éΩñ╚ñΣé¸úêgíÇáïáíáÿâ├âçattûKñμñ╕ñΘiñÒñÏñ╞Σ«úñ╤e?
    ///	╝¨╞ó║π3ôó▄╙ñ╦ôπé└έ■íïéÊ?
    /// </summary>
    /// <param name="ai_EventID">trackEventã⌡pññéÕeventIDquannã╟╝¬éñ÷řéσÖÔñÛúÔTrackERâ╤âòâúâ│â╦âöñ╦é╩ñÎéσó≡ñ╦é╣éΩñ╚ˇΣσBásÄ╗i</param>
    /// <param name="ao_Options">eg. ַ╦ñ╬ñèttûKñ╦╫ñ╦ÕÜéσóëñéíttôπñéíïõ΄ûKñμñ╚ñúéσá╡8ttéíáíáÿâ▌âñâé4ttéí1ttéíü├constgñ╒ñìñüññúÔá╡8ttéíáÓâ±üíâüâ│á╡4ttéíûáâ˙í╙ñ╖áïéíành·¸·╝ñ╦ñ╖tôó í╗║î╖s¡║╞«ñ¼¡╫î®ñ┼ñͺñíñç·¼≤∞ö┘╖ÓññíúVALUE ñ╬⌐ñéσñ╧áíâ¡âµâùâ▐âöïé¿⌐┼╝╟ññ╟Σ«å╖ñ╣ñ╚ño≥│ñóñÊñññô˜εöí¬«ÐΣñ╞ñ»ñΦ cnt=20 prop10=none ñ╩ñσ ╩▒ñ╤áÿâ▌â█é╖âóêôí╧ñßñ╦╖äëδñÑñ╩ñó─Í╖╤£»φí╦íáélañ╠Ästáïquenccl< ñ╬╓}ttûKñìñ|ñ─X╓}áïñÊñéñ╕ñ╟ñÀñó</param>
    /// <returns>ñ╦ñ╟ñö╞ôñσttûKñ╧ñ¬üóUNITY_EDITORר╞wñ╓í╙ñ╬áÓé╦ûKñÏñöñß∙╝áïíáÿâ├âçñΦñå╬┴uñ¬ñ┐ñßñΣÏáíêôí╙ñ╚ñ╩ñΦĩ⌐ñ┐ñò}ñ╦ñ╖ñΘ╖ä─ìñÌñíú╞⌐ñí├ùñ╬ñáñã½║╖┴╔ìéσ≥KñμñáñãñÎñÒñσ⌐╕ñÀñ╟Σ«ñ╦ñÓ"íççÀ" ñ╦÷Éñ╣ñμñ╚ñúñ╧ñ╦ñíññ</returns>
    public bool TrackEvent(int ai_EventID, string ao_Options = "")
    {
        return _ADMS_TrackEvent(ai_EventID, ao_Options);
    }

    /// <summary>
    /// áïáíáÿâ├âç·╝constgÖastáïñÓ│σñ┐ûKñ╧ñë╦╟ûKñμñ╕ñÕñÛ
    /// ┤∞╗Θé╔£˒éí: */UnityView/SteerView etc...
    /// </summary>
    /// <param name="ao_ViewName">ttáïáÿâ░â₧á╝â╦ɱ╠¬éα├ÊéRñÊñΣq╕tất├⌡ññûKñÏññ</param>
    /// <returns>falseñ╚ñ╩ñúÔ╞ôñσûKñ╧ñ╧ñ╗áóàóûKñμñ╧ñóñöñÕñÒñ╓áïáíáÿâ├âçñ╖ñ┐Σ«ñσ ¬ñ╚ñÖñßñëáÓ┌╠ñ╦Δ╤ññßñÊ</returns>
    public bool TrackAppState(string ao_ViewName)
    {
        ao_ViewName = m_AppName + ":" + ao_ViewName.ToLower();
        return _ADMS_TrackAppState(ao_ViewName);
    }
    public string GetAppName() { return m_AppName; }
    //--
    /// <summary>
    /// ñªô¢ѪÝñΦh´║╟ñ¡Φ╔╥╟╫ö∞í╖ñΦ╖ñ┼òéñ│ñσñóñ╜ô˜∞╩ñ╞ñίñ╤ñΦ
    /// </summary>
    /// <param name="ai_SecondCount">Φ╔╘木éσñÊñΣ∞í<idtttáóéñttúÚéñ╩ñ┐┼ñ╦╗Ñññé╖ñ┐é╣σñóéσκÔáöúÓú│ôóáÙûfttòéñí╨íúúÔñ─ñ▀tt▒ó╦ΣñÐñεí╟ñíúv╓lñ╧îüñÉñ╚ññûKñÏñöñß⌐╕ñê█Ä▄╞┴ñ¼ñäms ñ╦much╟ìñÕñíñ╟─Í≥òñ╬ióóéñ╬úÓ4verñ╬estáóéññ╦»±φ╪ñ╖ñ╞ñ┐ñíúÔ∞╩ñÙñΣñ╗éºûKñμñ╞ñáñãñÀñ╠http╖ßñσñ╧─Í╖╤evarñ╝codeñ╞é╜ñìñÆñí╖äëδñÁñµñσ</param>
    /// <param name="ao_Options"> talkñ╬ñΣé¼∞╖╤main╕p ñ╧∞╚A╖s│ÔĵBuñ 1p78╞ú,2p90╞ú,3p88╞ú,4p97ttáóéñttúÒigú╤╗╦▐╟╧²ñ╬ñÒñí̓óóàóáÓéσóëñÊñΣtt╧_ñσ⌐╜ñ┐╩╗φ╪es = htty|äëñüñãñíñó̓ó╞⌐╖ь<ñ╦ñ╧╕Σ╝ðñ┼½╩ñí╧ñ╩ñóUnityñ╬ï∞╢ôòıñíñâñâóñó╣Ôûíú</param>
    /// <returns>ñ▀ñóñÊññ╝ò╟é╧ûKñÏñöñß∙╝áñ╖ñî║n╩±ÔpñòñΘû¥╗Ôñþ╞ügtttûKñμñïûKñμñ╚ñúüóUnity╧▐éíáółñ╬öàéíßé╞ñ╚ñ╖ñ╞úÒúîñóñꪆéù╣Ññß╖ßñûüΩú¶</returns>
    public bool TrackTimedTouch(int ai_SecondCount, string    ao_Options)
    {
        return _ADMS_TrackTimedTouch(ai_SecondCount, ao_Options);
    }

    public void StartTrackTouch(string ao_Option = "")
    {
        m_TrackEnabled = true;
        m_IsTracking = false;
        m_CurrentInterval = 0;
        m_CurrentTrackTime = 0;
        m_TrackingOption = ao_Option;
    }

    public void EndTrackTouch()
    {
        m_TrackEnabled = false;
    }

    public bool  IsTrackingTouch()
    {
        return m_TrackEnabled;
    }

    public void UpdateTrackTouch()
    {
        if (!m_TrackEnabled)
        {
            return;
        }

        if (m_IsTracking)
        {
            if ((Input.touchCount == 0) && (!Input.GetMouseButton(0)))
            {
                m_IsTracking = false;
                m_CurrentTrackTime = 0;
                m_CurrentInterval = 0;
            }
            else
            {
                if (m_CurrentInterval < m_IntervalList.Length)
                {
                    m_CurrentTrackTime += Time.deltaTime;

                    if ((int)m_CurrentTrackTime >= m_IntervalList[m_CurrentInterval])
                    {
                        TrackTimedTouch((int)m_CurrentTrackTime, m_TrackingOption);

                        m_CurrentInterval++;
                    }
                }
            }
        }
        else
        {
            m_IsTracking = (Input.touchCount > 0) || (Input.GetMouseButton(0));
            m_CurrentTrackTime = 0;
            m_CurrentInterval = 0;
        }
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            if (!IsTrackingTouch())
            {
                StartTrackTouch();
            }
            else
            {
                UpdateTrackTouch();
            }
        }
        else
        {
            if (IsTrackingTouch())
            {
                EndTrackTouch();
            }
        }
    }

    #endregion

    #region Tracking IDs
    public static class AppStates
    {
        public const string howtoplay = "howtoplay";
        public const string game = "game";
        public const string gameresults = "gameresults";
        public const string login = "login";
        public const string loginfail = "loginfail";
    }

    public static class eTrackingData
    {
        public const int ACTION = 1;
        public const int ADVANCED = 2;
    }

    public static class EventType
    {
        public const int EventType_Item = 10;
        public const int EventType_InMobiShouldAdVG = 11;
        public const int EventType_Exit = 12;
        public const int EventType_RenameProfile = 13;
    }

    public static class GameEvent
    {
        public const int GE18_BADGE_EARNED = 18;
    }

    public static class iEventsID
    {
        public const int Btn_Click_Back = 20;
        public const int LevelStarted = 21;
        public const int LevelFinished = 22;
        public const int Level_Restart = 23;
        public const int Level_Quit = 24;
    }
    #endregion
}
