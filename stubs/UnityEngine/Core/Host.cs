// The stand-in's own host API (not Unity's): the host program and tests step frames, set input, deliver
// contacts, click objects, mark prefabs, register scene builders and reset the whole engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Host
    {
        public static float FrameTime { get; set; } = 1f / 30f;
        public static bool QuitRequested { get; internal set; }
        public static Action<string> Log = Console.WriteLine;
        public static List<Exception> Errors = new List<Exception>();

        public static void Reset()
        {
            Engine.ResetWorld();
            Time.ResetClock();
            FrameTime = 1f / 30f;
            Input.ResetStatics();
            Screen.ResetStatics();
            SystemInfo.ResetStatics();
            Handheld.ResetStatics();
            Fabric.EventManager.ResetStatics();
            Android.ADMSPlugin.ClearCalls();
            UnityEngine.Random.seed = 0;
            Application.s_LoadedLevelName = "";
            Application.s_LoadedLevel = 0;
            Application.s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            QuitRequested = false;
            Errors.Clear();
        }

        public static void Step(int i_Frames = 1)
        {
            for (int i = 0; i < i_Frames; ++i)
            {
                Engine.Frame();
            }
        }

        public static void StepSeconds(float i_Seconds) { Step((int)Math.Ceiling(i_Seconds / FrameTime - 1e-4)); }

        #region Input

        public static void SetMouse(bool i_Down, Vector3 i_Position) { Input.SetMouse(i_Down, i_Position); }
        public static void SetTouchCount(int i_Count) { Input.SetTouchCount(i_Count); }

        public static void Click(GameObject i_Object)
        {
            i_Object.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            i_Object.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            i_Object.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        public static void Press(GameObject i_Object, bool i_Pressed)
        {
            i_Object.SendMessage("OnPress", i_Pressed, SendMessageOptions.DontRequireReceiver);
        }

        public static void PressBack() { Input.PressKey(KeyCode.Escape); }
        public static void SendFocus(bool i_Focus) { Engine.SendToAll("OnApplicationFocus", i_Focus); }

        #endregion

        #region World

        public static void MarkPrefab(GameObject i_Object) { i_Object.m_IsPrefab = true; }

        public static void RegisterScene(string i_Name, Action i_Builder)
        {
            int l_Index = Engine.s_SceneNames.IndexOf(i_Name);
            if (l_Index >= 0)
            {
                Engine.s_SceneBuilders[l_Index] = i_Builder;
            }
            else
            {
                Engine.s_SceneNames.Add(i_Name);
                Engine.s_SceneBuilders.Add(i_Builder);
            }
        }

        public static void SetDataPath(string i_Path)
        {
            Directory.CreateDirectory(i_Path);
            Application.s_PersistentDataPath = i_Path;
        }

        public static void SetReachability(NetworkReachability i_Reachability) { Application.s_Reachability = i_Reachability; }

        public static void SetScreen(int i_Width, int i_Height)
        {
            Screen.width = i_Width;
            Screen.height = i_Height;
        }

        public static void SetSystemMemory(int i_MegaBytes) { SystemInfo.systemMemorySize = i_MegaBytes; }

        #endregion

        #region Contacts

        public static void CollisionEnter(GameObject i_A, GameObject i_B, Vector2 i_Point) { Collide("OnCollisionEnter2D", i_A, i_B, i_Point); }
        public static void CollisionStay(GameObject i_A, GameObject i_B, Vector2 i_Point) { Collide("OnCollisionStay2D", i_A, i_B, i_Point); }
        public static void CollisionExit(GameObject i_A, GameObject i_B, Vector2 i_Point) { Collide("OnCollisionExit2D", i_A, i_B, i_Point); }
        public static void TriggerEnter(GameObject i_A, GameObject i_B) { Trigger("OnTriggerEnter2D", i_A, i_B); }
        public static void TriggerStay(GameObject i_A, GameObject i_B) { Trigger("OnTriggerStay2D", i_A, i_B); }
        public static void TriggerExit(GameObject i_A, GameObject i_B) { Trigger("OnTriggerExit2D", i_A, i_B); }

        private static void Collide(string i_Message, GameObject i_A, GameObject i_B, Vector2 i_Point)
        {
            Collision2D l_AboutB = MakeCollision(i_A, i_B, i_Point);
            Collision2D l_AboutA = MakeCollision(i_B, i_A, i_Point);
            if (i_A)
            {
                i_A.SendMessage(i_Message, l_AboutB, SendMessageOptions.DontRequireReceiver);
            }
            if (i_B)
            {
                i_B.SendMessage(i_Message, l_AboutA, SendMessageOptions.DontRequireReceiver);
            }
        }

        // What i_Self learns about i_Other: one contact at i_Point, its normal pointing towards i_Self.
        private static Collision2D MakeCollision(GameObject i_Self, GameObject i_Other, Vector2 i_Point)
        {
            Vector2 l_Normal = ((Vector2)i_Self.transform.position - i_Point).normalized;
            ContactPoint2D l_Contact = new ContactPoint2D(i_Point, l_Normal, i_Other.GetComponent<Collider2D>(), i_Self.GetComponent<Collider2D>());
            return new Collision2D(i_Other, new ContactPoint2D[] { l_Contact });
        }

        private static void Trigger(string i_Message, GameObject i_A, GameObject i_B)
        {
            Collider2D l_ColliderA = i_A.GetComponent<Collider2D>();
            Collider2D l_ColliderB = i_B.GetComponent<Collider2D>();
            if (i_A)
            {
                i_A.SendMessage(i_Message, l_ColliderB, SendMessageOptions.DontRequireReceiver);
            }
            if (i_B)
            {
                i_B.SendMessage(i_Message, l_ColliderA, SendMessageOptions.DontRequireReceiver);
            }
        }

        #endregion
    }
}
