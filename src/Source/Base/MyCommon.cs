/*
 * Converts marshalable structures to and from byte arrays through a temporary unmanaged buffer. It
 * also parses table strings with the invariant culture, falling back to a default value.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

/// <summary>
/// 公共函数: 数据包结构与字节数组的转换, 表格字符串转换
/// </summary>
public static class MyCommon
{
    /// <summary>
    /// 结构转字节数组 (Marshal, 结构为Sequential Pack=1)
    /// </summary>
    public static byte[] StructToBytesArray(object Structure)
    {
        // The size and byte order come from the struct's layout attributes, as Marshal.SizeOf and
        // StructureToPtr apply them.
        int size = Marshal.SizeOf(Structure);
        byte[] bytes = new byte[size];
        IntPtr ptr = Marshal.AllocHGlobal(size);
        try
        {
            Marshal.StructureToPtr(Structure, ptr, false);
            Marshal.Copy(ptr, bytes, 0, size);
        }
        finally
        {
            // The buffer is freed even when marshalling throws.
            Marshal.FreeHGlobal(ptr);
        }
        return bytes;
    }

    /// <summary>
    /// 字节数组转结构 (从数组开头读; 数组短于结构时不足部分为0)
    /// </summary>
    public static object BytesToStruct(byte[] Bytes, Type StructType)
    {
        int size = Marshal.SizeOf(StructType);
        IntPtr ptr = Marshal.AllocHGlobal(size);
        try
        {
            // The padded copy fills a short input with zeros and drops extra bytes. A 10-byte
            // struct read from 6 bytes gets four zero bytes at the end.
            byte[] copy = new byte[size];
            Buffer.BlockCopy(Bytes, 0, copy, 0, Math.Min(size, Bytes.Length));
            Marshal.Copy(copy, 0, ptr, size);
            return Marshal.PtrToStructure(ptr, StructType);
        }
        finally
        {
            Marshal.FreeHGlobal(ptr);
        }
    }

    public static int StringToIntDef(string Value, int Default)
    {
        int result;
        // Invariant culture makes "1.5" parse the same on every device locale. Text that is null
        // or cannot be parsed gives Default.
        if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
        {
            return result;
        }
        return Default;
    }

    public static float StringToFloatDef(string Value, float Default)
    {
        float result;
        if (float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
        {
            return result;
        }
        return Default;
    }

    public static bool IntToBool(int Value)
    {
        // Any nonzero value, including -1, is true.
        return Value != 0;
    }
}
