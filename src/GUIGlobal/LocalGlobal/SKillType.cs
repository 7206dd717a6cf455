/*
 * Holds one skill's data for the skill introduction screen, with the per-level parameters kept as
 * five separate string lists. Copying the struct copies only the list references, so the copies
 * share and change the same lists.
 */
using System.Collections.Generic;
using Game;

namespace GUIGlobal
{
    /// <summary>
    /// 技能数据结构使用于技能介绍界面
    /// </summary>
    public struct SKillType
    {
        public int SkillID;                    //技能ID
        public string SKillName;               //技能名称  
         
        public byte SkillLevel;                //技能可以升级的最高等级  

        public string SkillDescribe;            //技能描述   
        public SkillExpendInfo ExpendInfo;      //技能消耗信息
          
      
        public float SkillRange;               //技能释放距离
        public float SkillCoolTime;            //技能冷却时间
       
        public byte SkillNeedLv;                //技能释放层数  

        public byte SkillAllDataCount;           //技能显示数据个数
        public List<string> SkillDataName;               //技能数值显示参数Name
        #region 技能参数,基础值
        /// <summary>
        /// Each list is null in a default instance until code assigns it, and SkillAllDataCount is
        /// stored separately from any list's length.
        /// </summary>
        public List<string> SkillLv1Data;						      //技能参数Lv1
        public List<string> SkillLv2Data;						      //技能参数Lv2
        public List<string> SkillLv3Data;						      //技能参数Lv3
        public List<string> SkillLv4Data;						      //技能参数Lv4
        public List<string> SkillLv5Data;						      //技能参数Lv5
        #endregion
    }
}
