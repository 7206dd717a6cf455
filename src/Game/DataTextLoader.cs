/*
 * Loads the game's text tables. Two packed data files are handed to BeldeTo.FileLoader with
 * byte-array callbacks. LoadAllDataFromBytes and LoadDesDataFromBytes unpack them with
 * DataFileReader, index the sub-files by name and pass each known CSV, decoded as UTF-8, to the
 * static table that parses it. Three text parsers here fill names and descriptions for heroes,
 * items and talents already present in HeroList, ItemList and GameTalents. Those base tables must
 * therefore be loaded first, or the matching rows are skipped. In the parsers here, row 0 of the
 * CSV is a header and is skipped.
 */
using System.Collections.Generic;
using System.Text;
using BeldeTo;
using System.IO;
using UnityEngine;
using GameEngine;
using AudioSpace;
using EffectSpace;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

namespace Game
{
    public static class DataTextLoader
    {
        /// <summary>预加载英雄名字文件</summary>
        public static void PrepareLoadHeroName(string FileName)
        {
            // Passes the path and the string parser to BeldeTo.FileLoader, which takes the parser
            // as a callback.
            BeldeTo.FileLoader.PrepareLoadFileByPath(FileName, LoadHeroNameFromString);
        }

        // 读取英雄名字信息
        public static void LoadHeroNameFromString(string Src)
        {
            // Each row is hero ID, name, story, trick and cope. Example: a row 101,N,S,T,C sets
            // those four text fields on hero 101.
            string[][] TextArray = CSVUtil.SplitCSV(Src);

            for (int i = 1; i < TextArray.Length; i++)
            {
                try
                {
                    int j = 0;
                    // An unknown ID skips the row. A non-numeric ID or a short row throws and the
                    // catch moves on, but fields assigned before the missing column keep their new
                    // values.
                    TyHero item = HeroList.FindHero(ushort.Parse(TextArray[i][j++]));

                    if (item != null)
                    {
                        // j advances one column per read, so the order of these assignments must
                        // match the CSV column order.
                        item.Name = TextArray[i][j++];
                        item.Story = TextArray[i][j++];

                        item.Trick = TextArray[i][j++];
                        item.Cope = TextArray[i][j++];
                    }
                }
                catch
                { }
            }
        }

        /// <summary>预加载物品文字描述文件</summary>
        public static void PrepareLoadItemText(string FileName)
        {
            // Rows are matched against ItemList by ID, so the item table must already be loaded
            // when the callback runs.
            BeldeTo.FileLoader.PrepareLoadFileByPath(FileName, LoadItemTextFromString);
        }


        /// <summary>预加载天赋描述文件</summary>
        public static void PrepareLoadTalentDescribe(string FileName)
        {
            // Rows are matched against GameTalents by ID, so the talent table must already be
            // loaded when the callback runs.
            BeldeTo.FileLoader.PrepareLoadFileByPath(FileName, LoadTalentDescribeFromString);
        }

        // 读取物品文字描述信息 
        public static void LoadItemTextFromString(string Src)
        {
            // Each row is item ID, name, a count of attribute columns, a count of describe lines,
            // then the describe lines themselves.
            string[][] TextArray = CSVUtil.SplitCSV(Src);

            int AttLength;
            int DescribeLength;            
            int IndexArray;

            for (int i = 1; i < TextArray.Length; i++)
            {
                try
                {
                    IndexArray = 0;
                    TyItem item = ItemList.FindItem(ushort.Parse(TextArray[i][IndexArray++]));
                    if (item != null)
                    {
                        item.Name = TextArray[i][IndexArray++];

                        AttLength = int.Parse(TextArray[i][IndexArray++]);
                        DescribeLength = int.Parse(TextArray[i][IndexArray++]);

                        int NotusedLength = IndexArray;
                        // Describe lines are read starting from the column right after the two
                        // counts. Example: 7,Sword,2,3,a,b,c gives item 7 the Describe array [a,
                        // b, c].
                        if (DescribeLength > 0)
                        {
                            // A new array replaces Describe before it is filled. A row with fewer
                            // columns than DescribeLength throws and leaves a partly filled array;
                            // a count of zero or less keeps the old Describe.
                            item.Describe = new string[DescribeLength];

                            for (int j = 0; j < DescribeLength; j++)
                            {
                                item.Describe[j] = TextArray[i][IndexArray++];
                            }
                        }
                        IndexArray = NotusedLength + AttLength;
                    }
                }
                catch
                { }
            }
        }




        // 读取天赋描述信息 
        public static void LoadTalentDescribeFromString(string Src)
        {
            // Each row is talent ID, name, description and unlock description. The last read does
            // not advance the index because no column follows it.
            string[][] TextArray = CSVUtil.SplitCSV(Src);

            int IndexArray;
            TyTalent tempTalent = null;

            for (int i = 1; i < TextArray.Length; i++)
            {
                try
                {
                    IndexArray = 0;
                    // A talent not yet in GameTalents leaves the row unused.
                    tempTalent = GameTalents.FindTalent(ushort.Parse(TextArray[i][IndexArray++]));
                    if (tempTalent != null)
                    {
                        tempTalent.TalentName = TextArray[i][IndexArray++];
                        tempTalent.TalentDescribe = TextArray[i][IndexArray++];
                        tempTalent.UnLockDescribe = TextArray[i][IndexArray];
                    }
                }
                catch
                { }
            }
        }

        /// <summary>预加载全部的数据</summary>
        /// <param name="FileName">数据文件名</param>
        public static void PrepareLoadAllData(string FileName)
        {
            // Unlike the text loaders, this callback takes raw bytes because the file is a packed
            // data file.
            BeldeTo.FileLoader.PrepareLoadFile(FileName, LoadAllDataFromBytes);
        }

        /// <summary>获取子文件</summary>
        /// <param name="fileName">子文件名</param>
        /// <param name="subFiles">子文件组</param>
        /// <returns> 如果存在则返回子文件，不存在则返回空值</returns>
        private static SubFile GetSubFile(string fileName, Dictionary<string, SubFile> subFiles)
        {
            // Returns the sub-file for an exact, case-sensitive name, or logs the missing name and
            // returns null. A null map returns null without logging.
            if (subFiles == null)
                return null;
            SubFile subFile = null;
            if (subFiles.TryGetValue(fileName, out subFile))
                return subFile;
            Debug.Log("DataTextLoader not find file. File's name is " + fileName);
            return null;
        }

        private static void LoadAllDataFromBytes(byte[] Src)
        {
            // If the bytes cannot be parsed, the reader returns null and no table is loaded, with
            // nothing logged.
            DataFileReader dataFile = new DataFileReader();

            DataFile file = dataFile.ReadDataFileFromBytes(Src);

            if (file != null)
            {
                // Maps sub-file names to entries so that each table below is found by name.
                Dictionary<string, SubFile> subFiles = new Dictionary<string, SubFile>();

                foreach (SubFile item in file.FileList)
                {
                    // Dictionary.Add throws on a duplicate or null name. Nothing here catches it,
                    // so the exception leaves this callback before any table is loaded.
                    subFiles.Add(item.Name, item);
                }

                // Each block below follows one pattern: look up a name, decode the already
                // unmasked content as UTF-8, and pass the text to that table's loader. A missing
                // sub-file is logged and skipped, and later tables still load.
                SubFile subfile = GetSubFile("tb_audios.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    // The loader receives the whole sub-file as one string; parsing and error
                    // handling belong to that loader.
                    AudioList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_audioIndex.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    AudioIndexList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_audioPackedList.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    AudioPackedList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_audioPath.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    GameAudioPath.LoadFromString(str);
                }

                subfile = GetSubFile("tb_heroVoiceInfo.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    HeroVoiceManager.LoadInfoListFromString(str);
                }

                subfile = GetSubFile("tb_heroVoiceGroup.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    HeroVoiceManager.LoadGroupListFromString(str);
                }

                subfile = GetSubFile("tb_SceneSE.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    SceneSEManager.LoadFromString(str);
                }

                // HeroList filled here is what LoadHeroNameFromString later searches, so the
                // description pack must be processed after this one.
                subfile = GetSubFile("tb_heros.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    HeroList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_effects.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    EffectInfoList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_effectGroup.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    EffectGroupList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_effectIndex.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    EffectIndexList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_skills.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    SkillList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_SummonSkill.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    SummonSkills.LoadFromString(str);
                }

                subfile = GetSubFile("tb_maps.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    MapList.LoadFromString(str);
                }

                // ItemList filled here is what LoadItemTextFromString later searches by item ID.
                subfile = GetSubFile("tb_items.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    ItemList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_skill_describe.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    SkillDescribeList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_equipment_recommended.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    FixedEquipments.LoadFromString(str);
                }

                subfile = GetSubFile("tb_roles.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    RoleList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_ui_string.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    GameInfoList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_ad.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    DBAAd.LoadFromString(str);
                }

                // Temp holds the name only for this one lookup and acts like the literal used in
                // the other blocks.
                string Temp = "tb_ui_Scene.csv";

                subfile = GetSubFile(Temp, subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    UISceneList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_text_label.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    GameUIText.LoadFromString(str);
                }

                // GameTalents filled here is what LoadTalentDescribeFromString later searches by
                // talent ID.
                subfile = GetSubFile("tb_talent.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    GameTalents.LoadFromString(str);
                }

                // Fills the hall item cache; that cache's descriptions come later from
                // tb_des_things.csv in LoadDesDataFromBytes.
                subfile = GetSubFile("tb_Things.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    UICache.HallItemsCache.LoadHallItemsFromString(str);
                }

                subfile = GetSubFile("tb_equip_advanced.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    AdvancedEquipList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_recharges.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    RechargeList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_MonthCard.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    MonthCardList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_awards.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    UICache.DayAwardCache.LoadAwardFromString(str);
                }

                subfile = GetSubFile("tb_lottery.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    LotteryInfo.LoadFromString(str);
                }

                subfile = GetSubFile("tb_achievements.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    DBAchievements.LoadFromString(str);
                }

                subfile = GetSubFile("tb_News.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    DBANews.LoadFromString(str);
                }

                subfile = GetSubFile("tb_magic_stone.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    // Stones and slots come from two sub-files loaded through two methods of the
                    // same cache. Stone descriptions are added later by LoadDesDataFromBytes.
                    UICache.MagicStoneCache.LoadStonesFromString(str);
                }

                subfile = GetSubFile("tb_magic_stone_slot.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    UICache.MagicStoneCache.LoadSlotFromString(str);
                }

                subfile = GetSubFile("tb_filter_name.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    Fliter.LoadFromString(str);
                }

                subfile = GetSubFile("tb_Traditional.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    ShieldTraditional.LoadFromString(str);
                }

                // GameWeapon clears its table before parsing, so loading again replaces the
                // weapons instead of adding to them.
                subfile = GetSubFile("tb_weapons.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    GameWeapon.LoadFromString(str);
                }
                subfile = GetSubFile("tb_guild_item.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    GameGuildItem.LoadFromString(str);
                }

                subfile = GetSubFile("tb_ui_language.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    GameLanguage.LoadFromString(str);
                }

                // This hero table is read from the main pack, not from the description pack.
                subfile = GetSubFile("tb_des_heros.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    DBADesHero.LoadFromString(str);
                }
            }
        }

        /// <summary>预加载描述数据</summary>
        public static void PrepareLoadDesData(string FileName)
        {
            // The description pack's loader expects the base tables from PrepareLoadAllData to be
            // filled already.
            BeldeTo.FileLoader.PrepareLoadFile(FileName, LoadDesDataFromBytes);
        }

        /// <summary>
        /// Unpacks the description pack with the same name lookup and UTF-8 decoding as
        /// LoadAllDataFromBytes.
        /// </summary>
        private static void LoadDesDataFromBytes(byte[] Src)
        {
            DataFileReader dataFile = new DataFileReader();

            DataFile file = dataFile.ReadDataFileFromBytes(Src);

            if (file != null)
            {
                Dictionary<string, SubFile> subFiles = new Dictionary<string, SubFile>();

                foreach (SubFile item in file.FileList)
                {
                    // A duplicate or null name throws here as well, before any table is loaded.
                    subFiles.Add(item.Name, item);
                }

                SubFile subfile = GetSubFile("tb_des_item.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    // Only items already in ItemList get their name and describe lines.
                    LoadItemTextFromString(str);
                }

                subfile = GetSubFile("tb_des_talent.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    // Only talents already in GameTalents get their texts.
                    LoadTalentDescribeFromString(str);
                }

                subfile = GetSubFile("tb_name_hero.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    // Heroes not yet in HeroList are skipped.
                    LoadHeroNameFromString(str);
                }

                subfile = GetSubFile("tb_des_skill.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    SkillDesList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_des_achievements.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    DesAchievement.LoadFromString(str);
                }

                subfile = GetSubFile("tb_des_task.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    TaskDesList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_des_things.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    // Adds descriptions to the hall items that were loaded from tb_Things.csv in
                    // the main pack.
                    UICache.HallItemsCache.LoadHallItemsDescribeFromString(str);
                }

                subfile = GetSubFile("tb_title.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    DBATitle.LoadFromString(str);
                }

                subfile = GetSubFile("tb_magic_stone_describe.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    // Adds descriptions to the stones that were loaded from tb_magic_stone.csv in
                    // the main pack.
                    UICache.MagicStoneCache.LoadStonesDescribeFromString(str);
                }

                subfile = GetSubFile("tb_help.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    HelpTextList.LoadFromString(str);
                }

                subfile = GetSubFile("tb_notice.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    DBATips.LoadFromString(str);
                }

                subfile = GetSubFile("tb_random_name.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    UICache.RandomNameCache.LoadNameFromString(str);
                }

                subfile = GetSubFile("tb_GiftPacks.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    GamePromotions.LoadNameFromString(str);
                }

                subfile = GetSubFile("tb_lvMessage.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    DBALvMessage.LoadFromString(str);
                }

                subfile = GetSubFile("tb_des_weapons.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    // GameWeaponDes.LoadFromString catches nothing. A malformed row throws out of
                    // this method, and the five tables after this one are not loaded.
                    GameWeaponDes.LoadFromString(str);
                }

                subfile = GetSubFile("tb_des_active.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    GameActive.LoadFromString(str);
                }

                subfile = GetSubFile("tb_shortspeak.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    DBAShortSpeak.LoadFromString(str);
                }

                subfile = GetSubFile("tb_holidayaward.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    GameHolidayAward.LoadFromString(str);
                }

                subfile = GetSubFile("tb_ui_vitalityboxes.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    GameVitalityBox.LoadFromString(str);
                }

                subfile = GetSubFile("tb_ui_vitalitymissions.csv", subFiles);
                if (subfile != null)
                {
                    string str = System.Text.Encoding.UTF8.GetString(subfile.Content);
                    GameVitalityMission.LoadFromString(str);
                }
            }
        }
    }
}
