/*
 * Defines a weapon record with read-only properties over private fields, filled from one CSV row
 * by LoadInfoFromString. Path properties prefix stored asset names with fixed folders and return
 * string.Empty when a name is missing. The audio list comes from AudioManager by packed ID.
 * ErrorIndex tells the caller which column failed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
    public class TyWeapon
    {
        #region Property
        private ushort mID;
        private string mName;                           // 武器名称
        private ushort mHeroID;                         // 所属英雄
        private byte mHeroSkinIndex;                    // 英雄皮肤
        private byte mWeaponIndex;                      // 武器编号
        private int mCashPrice;                         // 点券价格
        private int mGoldPrice;                         // 金币价格
        private string mWeaponAssetName;                // 武器资源路径
        private string mWeaponModel1;                   // 左武器模型编号
        private string mWeaponModel2;                   // 右武器模型编号
        private int mAttack1EffectGroup;                // 攻击1特效分组
        private int mAttack2EffectGroup;                // 攻击2特效分组
        /// <summary>
        /// The existing note says a resource manager uses this index.
        /// </summary>
        private int mEffectIndex;                       // 武器特效索引，这个索引在资源管理器里会用到
        private string mEffectAsset1Name;               // 武器特效1资源名
        private string mEffectAsset2Name;               // 武器特效2资源名
        private int mAudioPackedID;                     // 武器音频分组
        private string mController;                     // 控制器名称

        public string ControllerName
        {
            get { return mController; }
        }

        public ushort ID
        {
            get { return mID; }
        }
        public string Name
        {
            get { return mName; }
        }
        public ushort HeroID
        {
            get { return mHeroID; }
        }
        public byte HeroSkinIndex
        {
            get { return mHeroSkinIndex; }
        }
        public byte WeaponIndex
        {
            get { return mWeaponIndex; }
        }
        public int CashPrice
        {
            get { return mCashPrice; }
        }
        public int GoldPrice
        {
            get { return mGoldPrice; }
        }
        public string WeaponAssetName
        {
            get { return mWeaponAssetName; }
        }
        /// <summary>
        /// For example, the name "Axe01" gives "WeaponResource/Axe01"; a null or empty name gives
        /// string.Empty.
        /// </summary>
        public string WeaponAssetPath
        {
            get
            {
                if (!string.IsNullOrEmpty(mWeaponAssetName))
                {
                    return "WeaponResource/" + mWeaponAssetName;
                }
                return string.Empty;
            }
        }
        public string WeaponModel1
        {
            get { return mWeaponModel1; }
        }
        public string WeaponModel2
        {
            get { return mWeaponModel2; }
        }
        public int Attack1EffectGroup
        {
            get { return mAttack1EffectGroup; }
        }
        public int Attack2EffectGroup
        {
            get { return mAttack2EffectGroup; }
        }
        public int EffectIndex
        {
            get { return mEffectIndex; }
        }
        /// <summary>
        /// Both effect paths use the "ActorResource/" folder, unlike the weapon path.
        /// </summary>
        public string EffectAsset1Path
        {
            get
            {
                if (!string.IsNullOrEmpty(mEffectAsset1Name))
                {
                    return "ActorResource/" + mEffectAsset1Name;
                }
                return string.Empty;
            }
        }
        public string EffectAsset2Path
        {
            get
            {
                if (!string.IsNullOrEmpty(mEffectAsset2Name))
                {
                    return "ActorResource/" + mEffectAsset2Name;
                }
                return string.Empty;
            }
        }
        public int AudioPackedID
        {
            get { return mAudioPackedID; }
        }
        public List<string> AudioAssetPathList
        {
            get
            {
                // Zero or negative IDs skip AudioManager and return a new empty list on each call.
                if (mAudioPackedID > 0)
                {
                    return AudioManager.GetPackedPathList(mAudioPackedID);
                }
                return new List<string>();
            }
        }
        #endregion

        /// <summary>
        /// Reads 17 columns in a fixed order. ErrorIndex stays -1 on success.
        /// </summary>
        public void LoadInfoFromString(string[] values, out int ErrorIndex)
        {
            int k = 0;
            ErrorIndex = -1;

            // Fields are set one by one, so on failure the earlier ones keep their new values and
            // later ones keep whatever they held before.
            try
            {
                mID = ushort.Parse(values[k++]);//ID
                mName = values[k++];//Name
                mHeroID = ushort.Parse(values[k++]);//HeroID
                mHeroSkinIndex = byte.Parse(values[k++]);//HeroSkinIndex
                mWeaponIndex = byte.Parse(values[k++]);//WeaponIndex
                mCashPrice = int.Parse(values[k++]);//CashPrice
                mGoldPrice = int.Parse(values[k++]);//GoldPrice
                mWeaponAssetName = values[k++];//WeaponAssetName
                mWeaponModel1 = values[k++];//WeaponModel1
                mWeaponModel2 = values[k++];//WeaponModel2
                mAttack1EffectGroup = int.Parse(values[k++]);//Attack1EffectGroup
                mAttack2EffectGroup = int.Parse(values[k++]);//Attack2EffectGroup
                // Unlike its neighbours, this column goes through MyCommon.StringToIntDef, with 0
                // passed, instead of int.Parse.
                mEffectIndex = MyCommon.StringToIntDef(values[k++], 0);//EffectIndex
                mEffectAsset1Name = values[k++];//EffectAsset1Name
                mEffectAsset2Name = values[k++];//EffectAsset2Name
                mAudioPackedID = int.Parse(values[k++]);//AudioPackedID
                mController = values[k++];//Controller
            }
            catch
            {
                // k++ has already advanced before the failing parse or index, so ErrorIndex is the
                // failing column's index plus one. A bad HeroID (column 2) gives 3, and a row of
                // only 16 columns gives 17.
                ErrorIndex = k;
            }

        }
    }
}
