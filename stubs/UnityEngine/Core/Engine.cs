// Stand-in for the Unity 4 player loop (internal, no Unity API): the scene registry, message dispatch by
// reflection, the script lifecycle, Invoke, coroutines, destruction, Instantiate's copy and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Engine
    {
        private const double c_Epsilon = 1e-5;
        private const BindingFlags c_Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private sealed class Invocation
        {
            public MonoBehaviour m_Owner;
            public string m_Name;
            public MethodInfo m_Method;
            public double m_Due;
            public float m_Rate;
        }

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<string> s_SceneNames = new List<string>();
        internal static readonly List<Action> s_SceneBuilders = new List<Action>();
        internal static string s_LoadingLevel;
        internal static int s_LoadingIndex;
        internal static bool s_InFrame;
        private static readonly List<Invocation> s_Invokes = new List<Invocation>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        #region Messages

        // The methods called i_Name (none or one parameter, any access) declared on the most-derived type that declares one.
        internal static MethodInfo[] FindMethods(Type i_Type, string i_Name)
        {
            KeyValuePair<Type, string> l_Key = new KeyValuePair<Type, string>(i_Type, i_Name);
            MethodInfo[] l_Methods;
            if (!s_Methods.TryGetValue(l_Key, out l_Methods))
            {
                l_Methods = new MethodInfo[0];
                for (Type l_Type = i_Type; !IsEngineBase(l_Type) && l_Methods.Length == 0; l_Type = l_Type.BaseType)
                {
                    l_Methods = l_Type.GetMethods(c_Declared).Where(m => m.Name == i_Name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1).ToArray();
                }
                s_Methods[l_Key] = l_Methods;
            }
            return l_Methods;
        }

        private static bool IsEngineBase(Type i_Type)
        {
            return i_Type == null || i_Type == typeof(MonoBehaviour) || i_Type == typeof(Behaviour) || i_Type == typeof(Component)
                || i_Type == typeof(ScriptableObject) || i_Type == typeof(Object) || i_Type == typeof(object);
        }

        // With an argument: a one-parameter method that takes it, else a parameterless one; without: parameterless first.
        private static MethodInfo Pick(MethodInfo[] i_Methods, object i_Arg, bool i_HasArg)
        {
            MethodInfo l_None = i_Methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            MethodInfo l_One = i_Methods.FirstOrDefault(m => m.GetParameters().Length == 1);
            MethodInfo l_Fit = i_Methods.FirstOrDefault(m => m.GetParameters().Length == 1 && i_HasArg
                && (i_Arg == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(i_Arg)));
            return i_HasArg ? l_Fit ?? l_None ?? l_One : l_None ?? l_One;
        }

        // Sends a message to one object; false when it has no such method. A returned IEnumerator runs as a coroutine.
        internal static bool Call(object i_Target, string i_Name, object i_Arg, bool i_HasArg)
        {
            MethodInfo l_Method = Pick(FindMethods(i_Target.GetType(), i_Name), i_Arg, i_HasArg);
            if (l_Method == null)
            {
                return false;
            }
            IEnumerator l_Routine = Invoke(i_Target, l_Method, i_Arg) as IEnumerator;
            // Any message that returns IEnumerator runs as a coroutine here, Update included,
            // unlike Unity, which reports an error for a coroutine Update instead of running it.
            if (l_Routine != null && i_Target is MonoBehaviour)
            {
                StartCoroutine((MonoBehaviour)i_Target, l_Routine, null);
            }
            return true;
        }

        // Script exceptions are caught and reported, as Unity does, and the caller goes on.
        private static object Invoke(object i_Target, MethodInfo i_Method, object i_Arg)
        {
            ParameterInfo[] l_Parameters = i_Method.GetParameters();
            Type l_Type = l_Parameters.Length == 1 ? l_Parameters[0].ParameterType : null;
            try
            {
                return i_Method.Invoke(i_Target, l_Type == null ? null : new object[] { i_Arg == null && l_Type.IsValueType ? Activator.CreateInstance(l_Type) : i_Arg });
            }
            catch (Exception l_Exception)
            {
                Report(l_Exception);
                return null;
            }
        }

        internal static void Report(Exception i_Exception)
        {
            while (i_Exception is TargetInvocationException && i_Exception.InnerException != null)
            {
                i_Exception = i_Exception.InnerException;
            }
            Debug.LogException(i_Exception);
            Host.Errors.Add(i_Exception);
        }

        internal static void SendMessage(GameObject i_Object, string i_Name, object i_Arg, bool i_HasArg, SendMessageOptions i_Options, bool i_Broadcast)
        {
            bool l_Received = false;
            foreach (GameObject l_Object in Tree(i_Object, i_Broadcast).Where(o => o.activeInHierarchy))
            {
                foreach (MonoBehaviour l_Script in Scripts(l_Object))
                {
                    l_Received |= !l_Script.m_Destroyed && Call(l_Script, i_Name, i_Arg, i_HasArg);
                }
            }
            if (!l_Received && i_Options == SendMessageOptions.RequireReceiver)
            {
                // A missing receiver throws here, unlike Unity, which logs the error and lets the
                // caller go on.
                throw new MissingMethodException("SendMessage " + i_Name + " has no receiver!");
            }
        }

        internal static List<MonoBehaviour> Scripts(GameObject i_Object)
        {
            return i_Object.m_Components.OfType<MonoBehaviour>().ToList();
        }

        // Every script on an active object, in creation order.
        internal static List<MonoBehaviour> ActiveScripts()
        {
            return s_Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.m_Components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void SendToAll(string i_Name, object i_Arg)
        {
            foreach (MonoBehaviour l_Script in ActiveScripts().Where(s => !s.m_Destroyed && s.m_GameObject.activeInHierarchy))
            {
                Call(l_Script, i_Name, i_Arg, true);
            }
        }

        #endregion

        #region Objects and lifecycle

        internal static Component AddComponent(GameObject i_Object, Type i_Type)
        {
            if (i_Object.m_Destroyed || !typeof(Component).IsAssignableFrom(i_Type) || i_Type.IsAbstract || i_Type == typeof(Transform))
            {
                Debug.LogError("AddComponent: " + i_Type + " can't be added to " + i_Object.name + ".");
                return null;
            }
            foreach (RequireComponent l_Require in i_Type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type l_Type in new Type[] { l_Require.m_Type0, l_Require.m_Type1, l_Require.m_Type2 })
                {
                    if (l_Type != null && (object)i_Object.GetComponent(l_Type) == null)
                    {
                        AddComponent(i_Object, l_Type);
                    }
                }
            }
            Component l_Component = (Component)Activator.CreateInstance(i_Type, true);
            Attach(i_Object, l_Component);
            return l_Component;
        }

        private static void Attach(GameObject i_Object, Component i_Component)
        {
            i_Component.m_GameObject = i_Object;
            i_Object.m_Components.Add(i_Component);
            if (i_Component is MonoBehaviour)
            {
                Refresh((MonoBehaviour)i_Component);
            }
        }

        // Brings a script's Awake/OnEnable/OnDisable state in line with its object's active state and enabled flag.
        internal static void Refresh(MonoBehaviour i_Script)
        {
            GameObject l_Object = i_Script.m_GameObject;
            if (i_Script.m_Destroyed || (object)l_Object == null || l_Object.m_Destroying || l_Object.IsAsset)
            {
                return;
            }
            if (!i_Script.m_Awoken && l_Object.activeInHierarchy)
            {
                i_Script.m_Awoken = true;
                Call(i_Script, "Awake", null, false);
            }
            bool l_Running = !i_Script.m_Destroyed && i_Script.m_Awoken && i_Script.m_Enabled && l_Object.activeInHierarchy;
            if (l_Running != i_Script.m_OnEnableSent)
            {
                i_Script.m_OnEnableSent = l_Running;
                Call(i_Script, l_Running ? "OnEnable" : "OnDisable", null, false);
            }
            if (!l_Object.activeInHierarchy)
            {
                StopCoroutines(i_Script, null, null);
            }
        }

        internal static void RefreshTree(GameObject i_Object)
        {
            foreach (GameObject l_Object in Tree(i_Object, true))
            {
                Scripts(l_Object).ForEach(Refresh);
                if (!l_Object.activeInHierarchy)
                {
                    l_Object.m_Components.OfType<Animation>().ToList().ForEach(a => a.Deactivated());
                }
            }
        }

        private static bool IsRunning(MonoBehaviour i_Script)
        {
            return !i_Script.m_Destroyed && i_Script.m_OnEnableSent && i_Script.m_GameObject.activeInHierarchy;
        }

        // The object, then (with i_Children) its descendants depth-first.
        internal static List<GameObject> Tree(GameObject i_Object, bool i_Children)
        {
            List<GameObject> l_Objects = new List<GameObject> { i_Object };
            for (int i = 0; i_Children && i < l_Objects.Count; ++i)
            {
                l_Objects.InsertRange(i + 1, l_Objects[i].transform.m_Children.Select(t => t.m_GameObject));
            }
            return l_Objects;
        }

        internal static List<Component> Collect(GameObject i_Object, Type i_Type, bool i_Children, bool i_IncludeInactive)
        {
            return Tree(i_Object, i_Children).Where(o => i_IncludeInactive || o.ActiveChain).SelectMany(o => o.m_Components).Where(i_Type.IsInstanceOfType).ToList();
        }

        internal static T[] Cast<T>(Component[] i_Components)
        {
            return i_Components.Select(c => (T)(object)c).ToArray();
        }

        internal static Object[] FindObjects(Type i_Type)
        {
            List<Object> l_Found = new List<Object>();
            foreach (GameObject l_Object in s_Objects.Where(o => o.activeInHierarchy))
            {
                if (i_Type.IsInstanceOfType(l_Object))
                {
                    l_Found.Add(l_Object);
                }
                l_Found.AddRange(l_Object.m_Components.Where(i_Type.IsInstanceOfType));
            }
            return l_Found.ToArray();
        }

        #endregion

        #region Destroy

        internal static void QueueDestroy(Object i_Object, float i_Delay)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, double>(i_Object, Time.s_Time + i_Delay));
        }

        private static void ProcessDestroyQueue()
        {
            List<KeyValuePair<Object, double>> l_Due = s_DestroyQueue.FindAll(r => r.Value <= Time.s_Time + c_Epsilon);
            s_DestroyQueue.RemoveAll(r => r.Value <= Time.s_Time + c_Epsilon);
            l_Due.ForEach(r => DestroyNow(r.Key));
        }

        internal static void DestroyNow(Object i_Object)
        {
            Component l_Component = i_Object as Component;
            ScriptableObject l_Data = i_Object as ScriptableObject;
            if ((object)i_Object == null || i_Object.m_Destroyed)
            {
                return;
            }
            if (i_Object is GameObject)
            {
                DestroyGameObject((GameObject)i_Object);
                return;
            }
            if (l_Component is Transform)
            {
                Debug.LogError("Destroying the Transform component is not allowed; destroy its GameObject instead.");
                return;
            }
            if (l_Component is MonoBehaviour)
            {
                SendOff((MonoBehaviour)l_Component, "OnDisable");
                SendOff((MonoBehaviour)l_Component, "OnDestroy");
            }
            if ((object)l_Component != null)
            {
                l_Component.m_GameObject.m_Components.Remove(l_Component);
            }
            if ((object)l_Data != null)
            {
                if (l_Data.m_OnEnableSent)
                {
                    l_Data.m_OnEnableSent = false;
                    Call(l_Data, "OnDisable", null, false);
                }
                Call(l_Data, "OnDestroy", null, false);
            }
            i_Object.m_Destroyed = true;
        }

        // OnDisable on every enabled script of the object and its children, then OnDestroy on every awoken one, then all are gone.
        private static void DestroyGameObject(GameObject i_Object)
        {
            if (i_Object.m_Destroying)
            {
                return;
            }
            List<GameObject> l_Objects = Tree(i_Object, true);
            l_Objects.ForEach(o => o.m_Destroying = true);
            foreach (string l_Message in new string[] { "OnDisable", "OnDestroy" })
            {
                l_Objects.ForEach(o => Scripts(o).ForEach(s => SendOff(s, l_Message)));
            }
            foreach (GameObject l_Object in l_Objects)
            {
                l_Object.m_Components.ForEach(c => c.m_Destroyed = true);
                Scripts(l_Object).ForEach(s => StopScript(s));
                l_Object.m_Destroyed = true;
            }
            i_Object.transform.SetParentRaw(null);
            s_Objects.RemoveAll(o => o.m_Destroyed);
        }

        // The script's coroutines and Invokes end, then it gets i_Message if due (none on prefab assets).
        private static void SendOff(MonoBehaviour i_Script, string i_Message)
        {
            StopScript(i_Script);
            bool l_Due = i_Message == "OnDisable" ? i_Script.m_OnEnableSent : i_Script.m_Awoken;
            if (i_Message == "OnDisable")
            {
                i_Script.m_OnEnableSent = false;
            }
            if (l_Due && !i_Script.m_Destroyed && !i_Script.m_GameObject.IsAsset)
            {
                Call(i_Script, i_Message, null, false);
            }
        }

        private static void StopScript(MonoBehaviour i_Script)
        {
            StopCoroutines(i_Script, null, null);
            CancelInvokes(i_Script, null);
        }

        #endregion

        #region Invoke

        internal static void AddInvoke(MonoBehaviour i_Owner, string i_Name, float i_Delay, float i_Rate)
        {
            MethodInfo l_Method = FindMethods(i_Owner.GetType(), i_Name).FirstOrDefault(m => m.GetParameters().Length == 0);
            if (l_Method == null)
            {
                Debug.LogError("Trying to Invoke method: " + i_Owner.GetType().Name + "." + i_Name + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new Invocation { m_Owner = i_Owner, m_Name = i_Name, m_Method = l_Method, m_Due = Time.s_Time + i_Delay, m_Rate = i_Rate });
        }

        internal static void CancelInvokes(MonoBehaviour i_Owner, string i_Name)
        {
            s_Invokes.RemoveAll(i => (object)i.m_Owner == (object)i_Owner && (i_Name == null || i.m_Name == i_Name));
        }

        internal static bool IsInvoking(MonoBehaviour i_Owner, string i_Name)
        {
            return s_Invokes.Exists(i => (object)i.m_Owner == (object)i_Owner && (i_Name == null || i.m_Name == i_Name));
        }

        // Due Invokes in time order; one call per frame at most for a repeating one.
        private static void RunInvokes()
        {
            foreach (Invocation l_Invocation in s_Invokes.Where(i => i.m_Due <= Time.s_Time + c_Epsilon).OrderBy(i => i.m_Due).ToList())
            {
                if (!s_Invokes.Contains(l_Invocation))
                {
                    continue;
                }
                if (l_Invocation.m_Rate > 0f)
                {
                    l_Invocation.m_Due += l_Invocation.m_Rate;
                }
                else
                {
                    s_Invokes.Remove(l_Invocation);
                }
                if (!l_Invocation.m_Owner.m_Destroyed && !l_Invocation.m_Owner.m_GameObject.IsAsset)
                {
                    Invoke(l_Invocation.m_Owner, l_Invocation.m_Method, null);
                }
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour i_Owner, string i_Name, object i_Arg, bool i_HasArg)
        {
            MethodInfo l_Method = Pick(FindMethods(i_Owner.GetType(), i_Name), i_Arg, i_HasArg);
            if (l_Method == null || !typeof(IEnumerator).IsAssignableFrom(l_Method.ReturnType))
            {
                Debug.LogError("Coroutine '" + i_Name + "' couldn't be started!");
                return null;
            }
            return StartCoroutine(i_Owner, Invoke(i_Owner, l_Method, i_Arg) as IEnumerator, i_Name);
        }

        // Runs the routine to its first yield at once.
        internal static Coroutine StartCoroutine(MonoBehaviour i_Owner, IEnumerator i_Routine, string i_Name)
        {
            if (i_Routine == null)
            {
                return null;
            }
            if (i_Owner.m_Destroyed || !i_Owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + i_Owner.name + "' is inactive!");
                return null;
            }
            Coroutine l_Coroutine = new Coroutine(i_Owner, i_Routine, i_Name);
            s_Coroutines.Add(l_Coroutine);
            Advance(l_Coroutine);
            return l_Coroutine;
        }

        private static void Advance(Coroutine i_Coroutine)
        {
            bool l_More;
            try
            {
                l_More = i_Coroutine.m_Routine.MoveNext();
            }
            catch (Exception l_Exception)
            {
                Report(l_Exception);
                l_More = false;
            }
            if (!l_More || i_Coroutine.m_Done)
            {
                i_Coroutine.m_Done = true;
                return;
            }
            object l_Yield = i_Coroutine.m_Routine.Current;
            i_Coroutine.m_Frame = Time.s_FrameCount;
            i_Coroutine.m_Child = l_Yield as Coroutine;
            // Any other yielded value, null included, resumes in the next frame's coroutine phase,
            // so a yielded WaitForFixedUpdate waits a frame here, unlike Unity, which resumes it
            // after the next FixedUpdate.
            i_Coroutine.m_Wait = Coroutine.Wait.NextFrame;
            if (l_Yield is WaitForSeconds)
            {
                i_Coroutine.m_Wait = Coroutine.Wait.Seconds;
                i_Coroutine.m_ResumeTime = Time.s_Time + ((WaitForSeconds)l_Yield).m_Seconds;
            }
            else if (l_Yield is WaitForEndOfFrame)
            {
                i_Coroutine.m_Wait = Coroutine.Wait.EndOfFrame;
                i_Coroutine.m_Frame = s_InFrame ? Time.s_FrameCount : Time.s_FrameCount + 1;
            }
            else if (l_Yield is Coroutine || l_Yield is IEnumerator)
            {
                i_Coroutine.m_Wait = Coroutine.Wait.Routine;
                i_Coroutine.m_Child = i_Coroutine.m_Child ?? StartCoroutine(i_Coroutine.m_Owner, (IEnumerator)l_Yield, null);
            }
        }

        internal static void StopCoroutines(MonoBehaviour i_Owner, string i_Name, IEnumerator i_Routine)
        {
            foreach (Coroutine l_Coroutine in s_Coroutines.Where(c => (object)c.m_Owner == (object)i_Owner))
            {
                l_Coroutine.m_Done |= (i_Name == null || l_Coroutine.m_MethodName == i_Name) && (i_Routine == null || l_Coroutine.m_Routine == i_Routine);
            }
        }

        // Resumes the coroutines whose wait is over: in the frame's coroutine phase, or at its end for WaitForEndOfFrame.
        private static void RunCoroutines(bool i_EndOfFrame)
        {
            foreach (Coroutine l_Coroutine in s_Coroutines.ToArray())
            {
                l_Coroutine.m_Done |= l_Coroutine.m_Owner.m_Destroyed;
                if (l_Coroutine.m_Done || !l_Coroutine.m_Owner.m_GameObject.activeInHierarchy)
                {
                    continue;
                }
                bool l_EndOfFrame = l_Coroutine.m_Wait == Coroutine.Wait.EndOfFrame;
                bool l_Ready = i_EndOfFrame ? l_EndOfFrame && Time.s_FrameCount >= l_Coroutine.m_Frame
                    : !l_EndOfFrame && Time.s_FrameCount > l_Coroutine.m_Frame;
                if (l_Coroutine.m_Wait == Coroutine.Wait.Seconds)
                {
                    l_Ready &= Time.s_Time >= l_Coroutine.m_ResumeTime - c_Epsilon;
                }
                else if (l_Coroutine.m_Wait == Coroutine.Wait.Routine)
                {
                    l_Ready &= l_Coroutine.m_Child == null || l_Coroutine.m_Child.m_Done;
                }
                if (l_Ready)
                {
                    Advance(l_Coroutine);
                }
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        #endregion

        #region Frame

        internal static void Frame()
        {
            s_InFrame = true;
            Time.s_UnscaledDeltaTime = Host.FrameTime;
            Time.s_DeltaTime = Host.FrameTime * Time.s_TimeScale;
            Time.s_Time += Time.s_DeltaTime;
            Time.s_Realtime += Host.FrameTime;
            Time.s_FrameCount++;
            Input.BeginFrame();
            StartPending();
            // There is no catch-up limit: a long frame runs every fixed step it covers, unlike
            // Unity, which stops after Time.maximumDeltaTime worth of fixed steps in one frame.
            while (Time.s_FixedDeltaTime > 0f && Time.s_FixedTime + Time.s_FixedDeltaTime <= Time.s_Time + c_Epsilon)
            {
                Time.s_FixedTime += Time.s_FixedDeltaTime;
                Time.s_InFixedStep = true;
                Run("FixedUpdate");
                RunEngine(true);
                Time.s_InFixedStep = false;
            }
            StartPending();
            Run("Update");
            RunInvokes();
            RunCoroutines(false);
            RunEngine(false);
            Run("LateUpdate");
            RunCoroutines(true);
            // Objects destroyed in this frame are removed only after the end-of-frame coroutines
            // have run, unlike Unity, which removes them after the update loop and before
            // rendering, and so before WaitForEndOfFrame resumes.
            ProcessDestroyQueue();
            s_InFrame = false;
            if (s_LoadingLevel != null)
            {
                LoadLevel(s_LoadingLevel, s_LoadingIndex);
            }
        }

        // Start, once, for every enabled script on an active object that has not had it.
        private static void StartPending()
        {
            foreach (MonoBehaviour l_Script in ActiveScripts())
            {
                if (!l_Script.m_Started && IsRunning(l_Script))
                {
                    l_Script.m_Started = true;
                    Call(l_Script, "Start", null, false);
                }
            }
        }

        private static void Run(string i_Message)
        {
            foreach (MonoBehaviour l_Script in ActiveScripts())
            {
                if (l_Script.m_Started && IsRunning(l_Script))
                {
                    Call(l_Script, i_Message, null, false);
                }
            }
        }

        private static void RunEngine(bool i_Fixed)
        {
            foreach (Component l_Component in s_Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.m_Components).ToList())
            {
                try
                {
                    if (l_Component.m_Destroyed || !l_Component.m_GameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    if (i_Fixed)
                    {
                        l_Component.EngineFixedUpdate(Time.s_FixedDeltaTime);
                    }
                    else
                    {
                        l_Component.EngineUpdate(Time.s_DeltaTime);
                    }
                }
                catch (Exception l_Exception)
                {
                    Report(l_Exception);
                }
            }
        }

        #endregion

        #region Levels

        // Deferred to the end of the frame when called in one.
        internal static void RequestLevel(string i_Name, int i_Index)
        {
            s_LoadingLevel = i_Name;
            s_LoadingIndex = i_Index;
            if (!s_InFrame)
            {
                LoadLevel(i_Name, i_Index);
            }
        }

        private static void LoadLevel(string i_Name, int i_Index)
        {
            foreach (GameObject l_Object in s_Objects.ToArray())
            {
                if (!l_Object.m_Destroyed && (object)l_Object.transform.m_Parent == null && !l_Object.m_DontDestroyOnLoad && !l_Object.m_IsPrefab)
                {
                    DestroyGameObject(l_Object);
                }
            }
            Application.s_LoadedLevelName = i_Name;
            Application.s_LoadedLevel = i_Index;
            Time.s_LevelLoadTime = Time.s_Time;
            try
            {
                if (i_Index < 0)
                {
                    Debug.LogError("Level '" + i_Name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                }
                else
                {
                    s_SceneBuilders[i_Index]();
                }
            }
            catch (Exception l_Exception)
            {
                Report(l_Exception);
            }
            if (s_LoadingLevel == i_Name)
            {
                s_LoadingLevel = null;
            }
            SendToAll("OnLevelWasLoaded", i_Index);
        }

        #endregion

        #region Instantiate

        internal static Object Clone(Object i_Original, bool i_HasPose, Vector3 i_Position, Quaternion i_Rotation)
        {
            if (!i_Original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> l_Map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject l_Source = i_Original is Component ? ((Component)i_Original).m_GameObject : i_Original as GameObject;
            if ((object)l_Source == null)
            {
                Object l_Copy = (Object)Activator.CreateInstance(i_Original.GetType(), true);
                l_Map[i_Original] = l_Copy;
                CopyFields(i_Original, l_Copy, l_Map);
                l_Copy.name = i_Original.name + "(Clone)";
                return l_Copy;
            }
            List<KeyValuePair<Component, Component>> l_Pairs = new List<KeyValuePair<Component, Component>>();
            GameObject l_Root = CloneTree(l_Source, null, l_Map, l_Pairs);
            l_Root.name = l_Source.name + "(Clone)";
            l_Root.transform.localPosition = i_HasPose ? i_Position : l_Source.transform.position;
            l_Root.transform.localRotation = i_HasPose ? i_Rotation : l_Source.transform.rotation;
            l_Root.transform.localScale = l_Source.transform.localScale;
            foreach (KeyValuePair<Component, Component> l_Pair in l_Pairs)
            {
                CopyFields(l_Pair.Key, l_Pair.Value, l_Map);
                if (l_Pair.Key is Behaviour)
                {
                    ((Behaviour)l_Pair.Value).m_Enabled = ((Behaviour)l_Pair.Key).m_Enabled;
                }
            }
            l_Root.m_Held = false;
            RefreshTree(l_Root);
            return (Object)l_Map[i_Original];
        }

        // Copies the object and its children with new component instances; held (inactive) until the fields are copied.
        private static GameObject CloneTree(GameObject i_Source, Transform i_Parent, Dictionary<object, object> i_Map, List<KeyValuePair<Component, Component>> o_Pairs)
        {
            GameObject l_Object = new GameObject(i_Source.name, true);
            l_Object.m_ActiveSelf = i_Source.m_ActiveSelf;
            l_Object.tag = i_Source.tag;
            l_Object.layer = i_Source.layer;
            l_Object.transform.SetParentRaw(i_Parent);
            l_Object.transform.localPosition = i_Source.transform.localPosition;
            l_Object.transform.localRotation = i_Source.transform.localRotation;
            l_Object.transform.localScale = i_Source.transform.localScale;
            i_Map[i_Source] = l_Object;
            i_Map[i_Source.transform] = l_Object.transform;
            foreach (Component l_Component in i_Source.m_Components.Where(c => !(c is Transform)))
            {
                Component l_Copy = (Component)Activator.CreateInstance(l_Component.GetType(), true);
                Attach(l_Object, l_Copy);
                i_Map[l_Component] = l_Copy;
                o_Pairs.Add(new KeyValuePair<Component, Component>(l_Component, l_Copy));
            }
            foreach (Transform l_Child in i_Source.transform.m_Children)
            {
                CloneTree(l_Child.m_GameObject, l_Object.transform, i_Map, o_Pairs).m_Held = false;
            }
            return l_Object;
        }

        private static void CopyFields(object i_From, object i_To, Dictionary<object, object> i_Map)
        {
            foreach (FieldInfo l_Field in SerializedFields(i_From.GetType()))
            {
                l_Field.SetValue(i_To, CopyValue(l_Field.GetValue(i_From), i_Map));
            }
        }

        // The fields Unity would serialize: public or [SerializeField], not [NonSerialized] nor readonly, of a
        // serializable type. The stand-ins' own types (this assembly) keep inspector data in any non-[NonSerialized] field.
        private static FieldInfo[] SerializedFields(Type i_Type)
        {
            FieldInfo[] l_Fields;
            if (!s_Fields.TryGetValue(i_Type, out l_Fields))
            {
                List<FieldInfo> l_List = new List<FieldInfo>();
                for (Type l_Type = i_Type; !IsEngineBase(l_Type) && l_Type != typeof(Transform); l_Type = l_Type.BaseType)
                {
                    bool l_Engine = l_Type.Assembly == typeof(Engine).Assembly;
                    l_List.AddRange(l_Type.GetFields(c_Declared).Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(f.FieldType, true)
                        && (l_Engine || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))))));
                }
                l_Fields = l_List.ToArray();
                s_Fields[i_Type] = l_Fields;
            }
            return l_Fields;
        }

        private static bool IsSerializable(Type i_Type, bool i_AllowCollection)
        {
            if (i_Type.IsArray || (i_Type.IsGenericType && i_Type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type l_Element = i_Type.IsArray ? i_Type.GetElementType() : i_Type.GetGenericArguments()[0];
                return i_AllowCollection && (!i_Type.IsArray || i_Type.GetArrayRank() == 1) && IsSerializable(l_Element, false);
            }
            // Any non-generic struct passes here, whether or not it is marked [Serializable],
            // unlike Unity, which serializes a custom struct only when it carries [Serializable].
            return i_Type.IsPrimitive || i_Type.IsEnum || i_Type == typeof(string) || typeof(Object).IsAssignableFrom(i_Type)
                || (!i_Type.IsGenericType && (i_Type.IsValueType
                    || (i_Type.IsClass && !i_Type.IsAbstract && !typeof(Delegate).IsAssignableFrom(i_Type) && i_Type.IsDefined(typeof(SerializableAttribute), false))));
        }

        // References into the copied hierarchy point at the copies; arrays, lists and plain serializable objects are copied.
        private static object CopyValue(object i_Value, Dictionary<object, object> i_Map)
        {
            object l_Copy;
            // A null reference is copied as null, also for a field of a [Serializable] class type,
            // unlike Unity, whose serializer gives the clone a new default instance there.
            if (i_Value == null || i_Value is string || i_Value.GetType().IsValueType)
            {
                return i_Value;
            }
            if (i_Map.TryGetValue(i_Value, out l_Copy) || i_Value is Object)
            {
                return l_Copy ?? i_Value;
            }
            Type l_Type = i_Value.GetType();
            if (i_Value is Array)
            {
                Array l_Array = (Array)i_Value;
                Array l_NewArray = Array.CreateInstance(l_Type.GetElementType(), l_Array.Length);
                for (int i = 0; i < l_Array.Length; ++i)
                {
                    l_NewArray.SetValue(CopyValue(l_Array.GetValue(i), i_Map), i);
                }
                return l_NewArray;
            }
            if (i_Value is IList)
            {
                IList l_NewList = (IList)Activator.CreateInstance(l_Type);
                foreach (object l_Item in (IList)i_Value)
                {
                    l_NewList.Add(CopyValue(l_Item, i_Map));
                }
                return l_NewList;
            }
            l_Copy = l_Type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(l_Type, true) : RuntimeHelpers.GetUninitializedObject(l_Type);
            // Registering the copy before its fields are filled keeps shared and cyclic references
            // shared in the clone, unlike Unity, which serializes a plain class by value at each
            // reference, so one object held by two fields becomes two separate copies.
            i_Map[i_Value] = l_Copy;
            CopyFields(i_Value, l_Copy, i_Map);
            return l_Copy;
        }

        #endregion

        // Destroys everything (with messages); objects that scripts make while being destroyed go too.
        internal static void ResetWorld()
        {
            for (int l_Pass = 0; l_Pass < 4 && s_Objects.Count > 0; ++l_Pass)
            {
                s_Objects.Where(o => (object)o.transform.m_Parent == null).ToList().ForEach(DestroyGameObject);
            }
            foreach (GameObject l_Object in s_Objects)
            {
                l_Object.m_Components.ForEach(c => c.m_Destroyed = true);
                l_Object.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Invokes.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            s_SceneNames.Clear();
            s_SceneBuilders.Clear();
            s_LoadingLevel = null;
            s_InFrame = false;
        }
    }
}
