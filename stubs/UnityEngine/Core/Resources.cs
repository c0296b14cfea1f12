// Stand-in for UnityEngine.Resources and TextAsset (Unity 4 engine API): Load reads text assets from the
// Resources folder next to the program (the game's build copies src/Resources there).
using System;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset() { m_Bytes = new byte[0]; }

        internal TextAsset(string i_Name, byte[] i_Bytes)
        {
            name = i_Name;
            m_Bytes = i_Bytes;
        }

        public string text
        {
            get
            {
                using (StreamReader l_Reader = new StreamReader(new MemoryStream(m_Bytes), true))
                {
                    return l_Reader.ReadToEnd();
                }
            }
        }

        public byte[] bytes { get { return m_Bytes; } }

        public override string ToString() { return text; }
    }

    public sealed class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            // Only text assets are loaded: a request for any type that TextAsset cannot be
            // assigned to, such as a texture or prefab, gives null here, where Unity would load
            // that asset.
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            string l_Full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('\\', '/'));
            string l_Folder = Path.GetDirectoryName(l_Full);
            string l_Name = Path.GetFileName(l_Full);
            if (!Directory.Exists(l_Folder))
            {
                return null;
            }
            string[] l_Files = Directory.GetFiles(l_Folder);
            Array.Sort(l_Files, StringComparer.Ordinal);
            foreach (string l_File in l_Files)
            {
                if (Path.GetFileNameWithoutExtension(l_File) == l_Name)
                {
                    return new TextAsset(l_Name, File.ReadAllBytes(l_File));
                }
            }
            return null;
        }
    }
}
