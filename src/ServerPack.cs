/*
 * Pause packet laid out sequentially with one-byte packing, so its two ushorts take exactly four
 * bytes.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 暂停包
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct PktPause
{
    public ushort pktSize;
    public ushort pktType;
}
