/*
 * Shared callback delegates for single values and load results, the string-or-bytes file type
 * choice, and small records that describe a file load request and a named flag.
 */
using UnityEngine;

using Game;
using GameEngine;

namespace BeldeTo
{
    public delegate void IntEvent(int Value);

    public delegate void FloatEvent(float Value);

    public delegate void BoolEvent(bool Value);

    public delegate void BoolIntEvent(bool Value1, int Value2);

    public delegate void StringEvent(string Value);

    public delegate void GameObjectEvent(GameObject Value);

    public delegate void NormalEvent();

    public enum TFileType
    {
        StringFile,
        ByteFile
    };

    public delegate void LoadFinishEvent(string Value);

    public delegate void LoadBytesFinishEvent(byte[] Bytes);

    /// <summary>
    /// Adds a bool Flag to LoadFinishEvent; LoadBytesFinishEvent2 does the same for byte-array
    /// results.
    /// </summary>
    public delegate void LoadFinishEvent2(string Value, bool Flag);

    public delegate void LoadBytesFinishEvent2(byte[] Bytes, bool Flag);

    /// <summary>
    /// Carries FileType beside one string callback and one byte-array callback; as a struct it is
    /// copied on assignment, and both delegate fields stay null until they are set.
    /// </summary>
    public struct LoadNode
    {
        public string FileName;
        public TFileType FileType;
        public LoadFinishEvent onLoadFinish;
        public LoadBytesFinishEvent onLoadByteFinish;
    }

    public struct StructFile
    {
        public string FileName;
        public bool Flag;
    }

}
