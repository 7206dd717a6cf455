/*
 * Builds the weapon list that the weapon screen shows for one hero skin and relays buy and equip
 * requests from that screen to whatever has subscribed. GetHeroAllWeapons fills HeroWeapons from
 * the GameWeapon table, sorted by weapon number, and sets OwnSkin from the hero or skin records in
 * UIGlobal. It marks each weapon owned by checking PlayerHaveAllWeapons, so that list must be
 * filled before GetHeroAllWeapons runs. All state is static and shared, and each call to
 * GetHeroAllWeapons replaces the previous list.
 */
using System.Collections.Generic;
using Game;

namespace GUIGlobal
{
    /// <summary>
    /// 武器(枪)界面的全局数据: 当前英雄皮肤的所有武器、玩家已拥有的武器, 购买/选用武器的事件
    /// </summary>
    public static class UIWeaponGlobal
    {
        /// <summary>
        /// 界面显示的一把武器
        /// </summary>
        public class WeaponType
        {
            public ushort ID;               //武器ID (GameWeapon 表)
            public byte Number;             //武器编号(选用时发送)
            public string Name;             //武器名称
            public int CashPrice;           //点券价格
            public string ResourcesName;    //WeaponResource 下的资源名
            public bool IsHave;             //是否拥有
        }

        /// <summary>
        /// 武器展示界面
        /// </summary>
        public static UIWeaponShow weapon = null;

        /// <summary>
        /// 当前英雄皮肤的所有武器
        /// </summary>
        public static List<WeaponType> HeroWeapons = new List<WeaponType>();

        /// <summary>
        /// 玩家已拥有的所有武器ID
        /// </summary>
        public static List<ushort> PlayerHaveAllWeapons = new List<ushort>();

        /// <summary>
        /// 是否拥有当前的英雄皮肤(没有时不显示武器的价格与拥有状态)
        /// </summary>
        public static bool OwnSkin = false;

        /// <summary>
        /// Raised by GUIOnBuyWeapon with the weapon ID.
        /// </summary>
        public static event OnushortEvent OnBuyWeapon;

        /// <summary>
        /// Raised by GUIOnChooseUseWeapon with the weapon Number, not the ID.
        /// </summary>
        public static event OnByteEvent OnChooseUseWeapon;

        /// <summary>
        /// 取英雄某个皮肤的所有武器到 HeroWeapons, 按武器编号排列; 编号 0 为皮肤自带的武器
        /// </summary>
        public static void GetHeroAllWeapons(ushort HeroID, byte SkinIndex)
        {
            HeroWeapons.Clear();
            // Starts as not owned, so an unknown hero, a missing skin record or an out-of-range
            // skin index all leave OwnSkin false.
            OwnSkin = false;
            HeroInfo heroInfo;
            if (UIGlobal.AllTYHeroInfo.TryGetValue(HeroID, out heroInfo))
            {
                // Skin index 0 takes its ownership from the hero record itself rather than from
                // the HeroSkin list.
                if (SkinIndex == 0)
                {
                    OwnSkin = heroInfo.IfHave;
                }
                else if (SkinIndex < heroInfo.HeroSkin.Count)
                {
                    HeroSkinInfo skinInfo;
                    if (UIGlobal.AllTYHeroSkins.TryGetValue(heroInfo.HeroSkin[SkinIndex], out skinInfo))
                    {
                        OwnSkin = skinInfo.IsOwn;
                    }
                }
            }

            // The weapons are still loaded when the hero lookup fails; only OwnSkin depends on
            // that lookup.
            List<TyWeapon> weapons = GameWeapon.GetHeroAllWeapons(HeroID, SkinIndex);
            // Sorting by WeaponIndex makes list position follow the weapon number, with the
            // number-0 weapon first.
            weapons.Sort((a, b) => a.WeaponIndex.CompareTo(b.WeaponIndex));
            for (int i = 0; i < weapons.Count; i++)
            {
                WeaponType weaponType = new WeaponType();
                weaponType.ID = weapons[i].ID;
                weaponType.Number = weapons[i].WeaponIndex;
                weaponType.Name = weapons[i].Name;
                weaponType.CashPrice = weapons[i].CashPrice;
                weaponType.ResourcesName = weapons[i].WeaponAssetName;
                // Weapon number 0 always counts as owned, even when it is absent from
                // PlayerHaveAllWeapons.
                weaponType.IsHave = weapons[i].WeaponIndex == 0 || PlayerHaveAllWeapons.Contains(weapons[i].ID);
                HeroWeapons.Add(weaponType);
            }
        }

        public static void GUIOnBuyWeapon(ushort WeaponID)
        {
            // With no subscriber the event is null, so the request is dropped without error.
            if (OnBuyWeapon != null)
            {
                OnBuyWeapon(WeaponID);
            }
        }

        public static void GUIOnChooseUseWeapon(byte WeaponNumber)
        {
            if (OnChooseUseWeapon != null)
            {
                OnChooseUseWeapon(WeaponNumber);
            }
        }
    }
}
