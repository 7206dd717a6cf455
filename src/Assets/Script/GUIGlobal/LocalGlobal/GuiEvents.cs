/*
 * Declares the delegate types the GUI code uses as callback signatures. They hold no state and fix
 * only parameter and return types. Most return void and serve as notifications, while four return
 * a string or a list, so the assigned handler supplies a lookup result to the caller.
 * SocietyMessage stores an OnBoolEvent as its Operation callback.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GUIGlobal
{
    /// <summary>
    /// 界面事件委托
    /// </summary>
    public delegate void OnAudioEvent(int ID, AudioClip Value);
    /// <summary>
    /// This is the type of SocietyMessage.Operation.
    /// </summary>
    public delegate void OnBoolEvent(bool Value);
    public delegate void OnByteAndStringEvent(byte ValueOne, string str);
    public delegate void OnByteEvent(byte value);
    public delegate void OnByteTwoString(byte ValueOne, string str1, string str2);
    public delegate void OnByteUshortEvent(byte bytevalue, ushort ushortvalue);
    public delegate void OnByteUshortIntEvent(byte bytevalue, ushort ushortvalue, int intvalue);
    /// <summary>
    /// The two flags are separate, so a handler can receive reconnect and logout both true at once.
    /// </summary>
    public delegate void OnCloseNetEx(bool reconnect, bool logout);
    public delegate void OnDoubleFloatEvent(float ValueOne, float ValueTwo);
    public delegate void OnDoubleIntBoolEvent(int valueOne, int ValueTwo, bool Bool1);
    public delegate void OnDoubleIntEvent(int valueOne, int ValueTwo);
    public delegate void OnDoubleStringEvent(string strOne, string strTwo);
    public delegate void OnFloatEvent(float value);
    public delegate void OnFourValueEvent(string ValueOne, string ValueTwo, int ValueThree, byte ValueFour);
    /// <summary>
    /// If several methods are combined into one of these, invoking it returns only the last
    /// method's result.
    /// </summary>
    public delegate string OnGetDecryptString(string str);
    public delegate string OnGetLeagueStr(ushort lv, ushort sublv);
    public delegate string OnGetStr(ushort strID);
    public delegate List<string> OnGetStringList(byte value);
    public delegate void OnIntBoolEvent(int valueone, bool valuetwo);
    public delegate void OnIntEvent(int Value);
    public delegate void OnIntVectorEvento(int type, Vector3 pos);
    public delegate void OnLoginEvent(string ID, string Pwd);
    public delegate void OnNormalEvent();
    public delegate void OnOneIntOneByteEvent(int IntValue, byte ByteValue);
    public delegate void OnOneIntOneStringEvent(int ValueOne, string ValueTwo);
    public delegate void OnQueryEquipInfo(ushort itemID, bool isBuy, bool isDown);
    /// <summary>
    /// Arguments are positional, so callers must pass all fifteen values, including the six
    /// equipment slots, in exactly this order.
    /// </summary>
    public delegate void OnReportPlayerbehavior(byte type, string myName, string targetName, byte level, int gold, byte killNum, byte deadNum, byte assistNum, ushort killMonster, ushort equip1, ushort equip2, ushort equip3, ushort equip4, ushort equip5, ushort equip6);
    /// <summary>
    /// The talents array is passed by reference, so the handler and the caller see the same bytes.
    /// </summary>
    public delegate void OnSaveTalent(int page, int talentClass, byte[] talents);
    public delegate void OnSixStrEvent(string StrOne, string StrTwo, string StrThree, string StrFour, string StrFive, string StrSix);
    public delegate void OnStringBoolEvent(string ValueOne, bool ValueTwo);
    public delegate void OnStringEvent(string Value);
    public delegate void OnThreeStrEvent(string theReceiver, string theTitle, string theText);
    public delegate void OnUIntEvent(uint Value);
    public delegate void OnVector2Event(Vector2 pos);
    public delegate void OnVector3Event(Vector3 pos, float length);
    public delegate void OnushortEvent(ushort Value);
}
