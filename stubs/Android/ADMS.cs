// Stand-in for the ADMS tracking plug-in behind the Java class "com.Galdavo.ADMS" (Android analytics service):
// not rebuilt; it records every call it gets and logs it.
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
    /// <summary>
    /// Every tracking method returns true whatever its arguments. Calls is static, so its record
    /// spans all callers until ClearCalls.
    /// </summary>
    [JavaClass("com.Galdavo.ADMS")]
    public class ADMSPlugin
    {
        static readonly ADMSPlugin s_Instance = new ADMSPlugin();

        public static List<string> Calls = new List<string>();

        public static ADMSPlugin GetInstance()
        {
            return s_Instance;
        }

        public static void ClearCalls()
        {
            Calls.Clear();
        }

        public bool Init(string reportSuiteID, string trackingServer, string appName, bool ssl, bool debug)
        {
            return Record("Init(" + reportSuiteID + ", " + trackingServer + ", " + appName + ", "
                + (ssl ? "true" : "false") + ", " + (debug ? "true" : "false") + ")");
        }

        public bool TrackAppState(string viewName)
        {
            return Record("TrackAppState(" + viewName + ")");
        }

        public bool TrackEvent(int eventID, string options)
        {
            return Record("TrackEvent(" + eventID + ", " + options + ")");
        }

        public bool TrackTimedTouch(int seconds, string options)
        {
            return Record("TrackTimedTouch(" + seconds + ", " + options + ")");
        }

        static bool Record(string i_Call)
        {
            Calls.Add(i_Call);
            Debug.Log("[ADMS] " + i_Call);
            return true;
        }
    }
}
