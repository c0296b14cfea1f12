// Stand-in for UnityEngine.AndroidJavaObject, AndroidJavaClass (Unity 4's JNI bridge) and the stand-in's own
// JavaClassAttribute: a Java class is the C# class marked [JavaClass("java.class.Name")], and each call goes
// to its public method of that name and argument count.
using System;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class JavaClassAttribute : Attribute
    {
        public string Name { get; private set; }

        public JavaClassAttribute(string i_Name)
        {
            Name = i_Name;
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        object m_Object;
        Type m_Type;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_Type = FindClass(className);
            m_Object = Activator.CreateInstance(m_Type, args);
        }

        internal AndroidJavaObject(Type i_Type, object i_Object)
        {
            m_Type = i_Type;
            m_Object = i_Object;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Result<T>(Invoke(m_Object, methodName, args));
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(m_Object, methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Result<T>(Invoke(null, methodName, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(null, methodName, args);
        }

        /// <summary>
        /// This stub's Dispose does nothing; Unity's Dispose releases the JNI reference to the Java
        /// object.
        /// </summary>
        public void Dispose()
        {
        }

        internal static Type FindClass(string i_Name)
        {
            foreach (Assembly l_Assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] l_Types;
                try
                {
                    l_Types = l_Assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException l_Exception)
                {
                    l_Types = l_Exception.Types;
                }
                foreach (Type l_Type in l_Types)
                {
                    JavaClassAttribute l_Attribute = l_Type == null ? null : l_Type.GetCustomAttribute<JavaClassAttribute>(false);
                    if (l_Attribute != null && l_Attribute.Name == i_Name)
                    {
                        return l_Type;
                    }
                }
            }
            // A plain Exception is thrown here, whereas Unity throws AndroidJavaException carrying
            // the Java exception's text.
            throw new Exception("java.lang.ClassNotFoundException: " + i_Name);
        }

        object Invoke(object i_Target, string i_Method, object[] i_Args)
        {
            i_Args = i_Args ?? new object[0];
            BindingFlags l_Flags = BindingFlags.Public | (i_Target == null ? BindingFlags.Static : BindingFlags.Instance);
            foreach (MethodInfo l_Method in m_Type.GetMethods(l_Flags))
            {
                if (l_Method.Name == i_Method && Accepts(l_Method.GetParameters(), i_Args))
                {
                    return l_Method.Invoke(i_Target, i_Args);
                }
            }
            throw new Exception("java.lang.NoSuchMethodError: " + m_Type.Name + "." + i_Method);
        }

        static bool Accepts(ParameterInfo[] i_Parameters, object[] i_Args)
        {
            if (i_Parameters.Length != i_Args.Length)
            {
                return false;
            }
            for (int i = 0; i < i_Args.Length; i++)
            {
                if (i_Args[i] != null && !i_Parameters[i].ParameterType.IsInstanceOfType(i_Args[i]))
                {
                    return false;
                }
            }
            return true;
        }

        static T Result<T>(object i_Result)
        {
            if (i_Result == null)
            {
                return default(T);
            }
            if (typeof(T) == typeof(AndroidJavaObject) && !(i_Result is AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(i_Result.GetType(), i_Result);
            }
            return (T)i_Result;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(FindClass(className), null)
        {
        }
    }
}
