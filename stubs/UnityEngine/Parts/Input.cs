// Stand-in for UnityEngine.Input, KeyCode, Touch, TouchPhase (Unity 4): mouse, touch and key state that
// the host sets and that takes effect at the start of the next frame; the Android back key is Escape.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
        public int fingerId { get; internal set; }
    }

    public static class Input
    {
        static bool s_PendingMouse;
        static Vector3 s_PendingPosition;
        static int s_PendingTouches;
        static List<KeyCode> s_PendingKeys = new List<KeyCode>();

        static bool s_Mouse;
        static bool s_MouseDown;
        static bool s_MouseUp;
        static Vector3 s_Position;
        static bool s_Moved;
        static int s_TouchCount;
        static int s_PreviousTouchCount;
        static List<KeyCode> s_Keys = new List<KeyCode>();
        static List<KeyCode> s_ReleasedKeys = new List<KeyCode>();

        public static Vector3 mousePosition
        {
            get { return s_Position; }
        }

        public static int touchCount
        {
            get { return s_TouchCount; }
        }

        /// <summary>
        /// Only button 0 is tracked in this stub, so buttons 1 and 2 always read false; Unity
        /// reports those buttons too.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_Mouse;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_MouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_MouseUp;
        }

        // Touch 0 follows the mouse; further touches sit at the mouse position too.
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_TouchCount)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            Touch l_Touch = new Touch();
            l_Touch.position = s_Position;
            l_Touch.fingerId = index;
            // This stub never reports Ended or Canceled; when the count drops, the lifted touch
            // simply disappears, whereas Unity gives it the Ended phase for one frame.
            l_Touch.phase = index >= s_PreviousTouchCount ? TouchPhase.Began : (index == 0 && s_Moved ? TouchPhase.Moved : TouchPhase.Stationary);
            return l_Touch;
        }

        public static bool GetKey(KeyCode key)
        {
            return key == KeyCode.Mouse0 ? s_Mouse : s_Keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key == KeyCode.Mouse0 ? s_MouseDown : s_Keys.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return key == KeyCode.Mouse0 ? s_MouseUp : s_ReleasedKeys.Contains(key);
        }

        internal static void SetMouse(bool i_Down, Vector3 i_Position)
        {
            s_PendingMouse = i_Down;
            s_PendingPosition = i_Position;
        }

        internal static void SetTouchCount(int i_Count)
        {
            s_PendingTouches = i_Count;
        }

        // The key is down (and held) during the next frame only.
        internal static void PressKey(KeyCode i_Key)
        {
            s_PendingKeys.Add(i_Key);
        }

        internal static void BeginFrame()
        {
            s_MouseDown = s_PendingMouse && !s_Mouse;
            s_MouseUp = !s_PendingMouse && s_Mouse;
            s_Moved = s_PendingPosition != s_Position;
            s_Mouse = s_PendingMouse;
            s_Position = s_PendingPosition;
            s_PreviousTouchCount = s_TouchCount;
            s_TouchCount = Math.Max(s_PendingTouches, s_Mouse ? 1 : 0);
            s_ReleasedKeys = s_Keys;
            s_Keys = s_PendingKeys;
            s_PendingKeys = new List<KeyCode>();
        }

        internal static void ResetStatics()
        {
            s_PendingMouse = s_Mouse = s_MouseDown = s_MouseUp = s_Moved = false;
            s_PendingPosition = s_Position = Vector3.zero;
            s_PendingTouches = s_TouchCount = s_PreviousTouchCount = 0;
            s_PendingKeys.Clear();
            s_Keys.Clear();
            s_ReleasedKeys.Clear();
        }
    }
}
