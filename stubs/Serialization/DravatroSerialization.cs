// Stand-in for the DravatroSerialization library: binary read/write of primitives, arrays, lists,
// dictionaries and lists of ISbkSerializable objects; reads back exactly what it wrote (format shared
// with SbkSerialization: counts before items, a null string or collection written as empty).
using System.Collections.Generic;
using System.IO;
using SbkSerialization;

namespace DravatroSerialization
{
    public static class DravatroSerializer<T>
    {
        public static void Read(BinaryReader aInput, ref T aValue)
        {
            aValue = (T)SbkBinary.Read(aInput, typeof(T));
        }

        public static void Write(BinaryWriter aOutput, T aValue)
        {
            SbkBinary.Write(aOutput, typeof(T), aValue);
        }
    }

    public static class DravatroSerializer<TCollection, TElement>
        where TCollection : ICollection<TElement>, new()
    {
        public static void Read(BinaryReader aInput, ref TCollection aValue)
        {
            SbkBinary.ReadCollection<TCollection, TElement>(aInput, out aValue);
        }

        public static void Write(BinaryWriter aOutput, TCollection aValue)
        {
            SbkBinary.WriteCollection<TElement>(aOutput, aValue);
        }
    }

    public static class DravatroSerializer<TDictionary, TKey, TValue>
        where TDictionary : IDictionary<TKey, TValue>, new()
    {
        public static void Read(BinaryReader aInput, ref TDictionary aValue)
        {
            aValue = new TDictionary();
            int l_Count = aInput.ReadInt32();
            for (int i = 0; i < l_Count; ++i)
            {
                TKey l_Key = (TKey)SbkBinary.Read(aInput, typeof(TKey));
                aValue[l_Key] = (TValue)SbkBinary.Read(aInput, typeof(TValue));
            }
        }

        public static void Write(BinaryWriter aOutput, TDictionary aValue)
        {
            aOutput.Write(aValue == null ? 0 : aValue.Count);
            if (aValue != null)
            {
                foreach (KeyValuePair<TKey, TValue> l_Pair in aValue)
                {
                    SbkBinary.Write(aOutput, typeof(TKey), l_Pair.Key);
                    SbkBinary.Write(aOutput, typeof(TValue), l_Pair.Value);
                }
            }
        }
    }

    public static class DravatroSerializerClass<TCollection, TElement>
        where TCollection : ICollection<TElement>, new()
        where TElement : ISbkSerializable, new()
    {
        public static void Read(BinaryReader aInput, out TCollection aValue)
        {
            aValue = new TCollection();
            int l_Count = aInput.ReadInt32();
            for (int i = 0; i < l_Count; ++i)
            {
                TElement l_Element = new TElement();
                l_Element.ReadBinary(aInput);
                aValue.Add(l_Element);
            }
        }

        public static void Write(BinaryWriter aOutput, TCollection aValue)
        {
            aOutput.Write(aValue == null ? 0 : aValue.Count);
            if (aValue != null)
            {
                foreach (TElement l_Element in aValue)
                {
                    l_Element.WriteBinary(aOutput);
                }
            }
        }
    }
}
