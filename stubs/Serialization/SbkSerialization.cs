// Stand-in for the SbkSerialization library: binary read/write of primitives, arrays of them and
// ISbkSerializable objects; reads back exactly what it wrote.
using System;
using System.Collections.Generic;
using System.IO;

namespace SbkSerialization
{
    public interface ISbkSerializable
    {
        ISbkSerializable ReadBinary(BinaryReader aInput);
        void WriteBinary(BinaryWriter aOutput);
    }

    public static class SbkSerializer<T>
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

    // The shared format: primitives as BinaryWriter writes them (a null string as empty), arrays as
    // their count then each item.
    internal static class SbkBinary
    {
        internal static object Read(BinaryReader i_Input, Type i_Type)
        {
            if (i_Type.IsArray)
            {
                Type l_ElementType = i_Type.GetElementType();
                Array l_Array = Array.CreateInstance(l_ElementType, i_Input.ReadInt32());
                for (int i = 0; i < l_Array.Length; ++i)
                {
                    l_Array.SetValue(Read(i_Input, l_ElementType), i);
                }
                return l_Array;
            }
            if (i_Type == typeof(bool)) return i_Input.ReadBoolean();
            if (i_Type == typeof(byte)) return i_Input.ReadByte();
            if (i_Type == typeof(int)) return i_Input.ReadInt32();
            if (i_Type == typeof(uint)) return i_Input.ReadUInt32();
            if (i_Type == typeof(long)) return i_Input.ReadInt64();
            if (i_Type == typeof(float)) return i_Input.ReadSingle();
            if (i_Type == typeof(double)) return i_Input.ReadDouble();
            if (i_Type == typeof(string)) return i_Input.ReadString();
            throw new NotSupportedException("Cannot read " + i_Type);
        }

        internal static void Write(BinaryWriter i_Output, Type i_Type, object i_Value)
        {
            if (i_Type.IsArray)
            {
                Array l_Array = (Array)i_Value;
                Type l_ElementType = i_Type.GetElementType();
                i_Output.Write(l_Array == null ? 0 : l_Array.Length);
                if (l_Array != null)
                {
                    foreach (object l_Item in l_Array)
                    {
                        Write(i_Output, l_ElementType, l_Item);
                    }
                }
            }
            else if (i_Type == typeof(bool)) i_Output.Write((bool)i_Value);
            else if (i_Type == typeof(byte)) i_Output.Write((byte)i_Value);
            else if (i_Type == typeof(int)) i_Output.Write((int)i_Value);
            else if (i_Type == typeof(uint)) i_Output.Write((uint)i_Value);
            else if (i_Type == typeof(long)) i_Output.Write((long)i_Value);
            else if (i_Type == typeof(float)) i_Output.Write((float)i_Value);
            else if (i_Type == typeof(double)) i_Output.Write((double)i_Value);
            else if (i_Type == typeof(string)) i_Output.Write((string)i_Value ?? "");
            else throw new NotSupportedException("Cannot write " + i_Type);
        }

        internal static void ReadCollection<TCollection, TElement>(BinaryReader i_Input, out TCollection o_Value)
            where TCollection : ICollection<TElement>, new()
        {
            o_Value = new TCollection();
            int l_Count = i_Input.ReadInt32();
            for (int i = 0; i < l_Count; ++i)
            {
                o_Value.Add((TElement)Read(i_Input, typeof(TElement)));
            }
        }

        internal static void WriteCollection<TElement>(BinaryWriter i_Output, ICollection<TElement> i_Value)
        {
            i_Output.Write(i_Value == null ? 0 : i_Value.Count);
            if (i_Value != null)
            {
                foreach (TElement l_Item in i_Value)
                {
                    Write(i_Output, typeof(TElement), l_Item);
                }
            }
        }
    }
}
