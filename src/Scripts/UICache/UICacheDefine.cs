/*
 * Declares UI cache enums for award state, account binding results, daily awards, gift codes, hall
 * items, lotteries, magic stone quality and special items. It also declares callback delegates
 * over BaseObject and PricedObject that take one object, a List or an array. Several enums use
 * explicit values with gaps, so declaration order does not give their numbers.
 */
using System.Collections.Generic;

namespace UICache
{
    public enum AwardFlag
    {
        CanNotGet = 0,
        CanGet = 1,
        Got = 2,
    }

    public delegate void BaseObjectEventHandler(BaseObject baseObject);

    public delegate void BaseObjectListEventHandler(List<BaseObject> objectList);

    public delegate void BaseObjectsEventHandler(BaseObject[] baseObjects);

    public enum BindingFlag
    {
        /// <summary>
        /// Unknown is 0 and the rest run 8 to 24 without gaps, so the values 1 to 7 have no name.
        /// </summary>
        Unknown = 0,
        Binding = 8,
        Unbinding = 9,
        BindPass = 10,
        BindFail = 11,
        BindUnknownUser = 12,
        BindUsedTel = 13,
        BindBindingUser = 14,
        UnbindPass = 15,
        UnbindFail = 16,
        UnbindUnknownUser = 17,
        UnbindUnbinding = 18,
        ChangePSWVerifyPass = 19,
        ChangePSWVerifyFail = 20,
        ChangePSWPass = 21,
        ChangePSWUnknownUser = 22,
        ChangePSWUnbinding = 23,
        ChangePSWOtherTel = 24,
    }

    /// <summary>
    /// The values 3 and 5 are unnamed, so casting either one gives an enum value that matches no
    /// member.
    /// </summary>
    public enum DayAwardClass
    {
        Recharge = 0,
        Login = 1,
        Sign = 2,
        Level = 4,
        FbInvite = 6,
    }

    public enum DayAwardType
    {
        GameCoin = 1,
        VirtualCoin = 2,
        Consum = 3,
    }

    public enum GiftSerialNumberError
    {
        SerialNumberError = 0,
        Used = 1,
        /// <summary>
        /// None aliases SerialNumberError, so both are 0 and ToString on that value may give either
        /// name.
        /// </summary>
        None = SerialNumberError,   //序列号不存在
    }

    public enum HallItemClass
    {
        WisdomScroll = 1,
        WealthScroll = 2,
        MagicStone = 11,
        TaskItem = 12,
        SpecialItem = 99,
        Coin = 100,
        HallBuff = 101,
        /// <summary>
        /// Hero at 253 is declared before Weapon at 252, so source order differs from numeric
        /// order; every value in this enum fits in a byte.
        /// </summary>
        Hero = 253,
        Weapon = 252,
        ValityBag = 254,
        GiftPack = 255,
    }

    public enum HallItemUIType
    {
        Unkown = 0,
        MagicStone = 1,
        HallConsum = 2,
        HallGiftPack = 3,
        HallCoin = 4,
        HallHero = 5,
        HallSkin = 6,
        HallBuff = 7,
        HallWeapon = 8,
        TaskItem = 9,
        VitalityBox = 10,
    }

    public enum LotteryType
    {
        Lottery_Wood = 1,
        Lottery_Silver_Game_Coin = 2,
        Lottery_Silver_Virtual_Coin = 3,
        Lottery_Gold = 4,
    }

    public enum MagicStoneQuality
    {
        Quality_None = 0,
        Quality_Base = 1,
        Quality_Middling = 2,
        Quality_High = 3,
        Quality_Rare = 11,
        Quality_Rare_High = 12,
    }

    public delegate void NormalEventHandler();

    public delegate void PricedObjectEventHandler(PricedObject pricedObject);

    public delegate void PricedObjectListEventHandler(List<PricedObject> pricedObjectList);

    public delegate void PricedObjectsEventHandler(PricedObject[] pricedObjects);

    public enum SpecialItemType
    {
        NameCard = 1,
        Horn = 2,
        TalentPage = 3,
        /// <summary>
        /// MagicStonePage is 0 even though it is declared last, so default(SpecialItemType) and any
        /// unset field of this type equal MagicStonePage.
        /// </summary>
        MagicStonePage = 0,
    }
}
