// Stands in for the game's server (not part of this project, not rebuilt): the state of a fight started from a full
// and ready room, plain: its objects (the heroes of the seats, the buildings that the map's scene file names), where
// they stand and go (straight lines, no path finding), their health, mana, gold, exp, bags, skill cooldowns, deaths
// and revival times, the game clock and sync key, the surrender vote. Damage comes from the game's tables: a skill's
// damage and cost and cooldown from tb_skill_describe and its range from tb_skills, an item's values from tb_items.
// The messages that change it are Session.Fight.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GameServer
{
    /// <summary>An object of a fight: a hero (a player's or a bot's), a soldier or a building.</summary>
    class Unit
    {
        // A hero's values, which no table of the game holds (the server kept them): health, mana, attack, armor, move
        // speed (world units a second), attack range, seconds between attacks.
        public const int HeroHP = 600, HeroMP = 300, HeroAttack = 50, HeroSpeed = 30, HeroRange = 20;
        public const float HeroAttackTime = 1f;
        public const int TowerHP = 1500;
        public const int SoldierHP = 200, SoldierAttack = 20, SoldierRange = 15, SoldierGold = 40, SoldierExp = 20;

        public int ID;
        public int Seat = -1;          // index of the room's seat, -1 for a soldier or a building
        public Player Player;          // null for a bot or a building
        public byte BotLevel;
        public bool Building;
        public ushort Role;
        public byte Hero, Skin;
        public byte Weapon;            // the weapon number of the hero and skin, 0 the hero's own (tb_weapons WeaponIndex)
        public byte Camp;
        public string Name = string.Empty;

        public float X, Y, ToX, ToY, HomeX, HomeY;
        public int HP, MaxHP, MP, MaxMP, Attack, MagicAttack, Defence, MagicDefence;
        public float Range = HeroRange, Speed = HeroSpeed;
        public byte Level = 1;
        public int Gold, Exp, Kills, Deaths, Assists, Creeps;
        public bool Dead;
        public DateTime ReviveAt;
        public int TargetID;
        public DateTime NextAttack;
        public ushort[] Skills = new ushort[4];
        public DateTime[] SkillReady = new DateTime[4];
        public ushort[] Bag = new ushort[9];       // 0-5 equipment, 6-8 consumables (one each)
        public HashSet<int> Hitters = new HashSet<int>();   // heroes that hurt it since its last revival (assists)

        /// <summary>A seat's hero.</summary>
        public bool IsHero
        {
            get { return Seat >= 0; }
        }

        public float DistanceTo(float x, float y)
        {
            return (float)Math.Sqrt((X - x) * (X - x) + (Y - y) * (Y - y));
        }

        /// <summary>Goes on toward where it was sent for that many seconds.</summary>
        public void Walk(float seconds)
        {
            float left = DistanceTo(ToX, ToY);
            float step = Speed * seconds;
            if (left <= step)
            {
                X = ToX;
                Y = ToY;
                return;
            }
            X += (ToX - X) * step / left;
            Y += (ToY - Y) * step / left;
        }

        public int RevivalSeconds
        {
            get { return 4 + 2 * Level; }
        }
    }

    partial class Fight
    {
        public const int HeroGold = 300, HeroExp = 60, TowerGold = 500, StartGold = 600, IncomeGold = 10;
        public const float IncomeSeconds = 5f;

        public Room Room;
        public List<Unit> Units = new List<Unit>();
        public DateTime Started = DateTime.UtcNow;
        public uint SyncKey;
        public bool Over;
        public bool FirstBlood;               // a hero has killed a hero
        public DateTime NextIncome = DateTime.UtcNow.AddSeconds(IncomeSeconds);
        public byte SurrenderCamp;            // the camp voting, 0 none
        public List<Player> Yes = new List<Player>(), No = new List<Player>();
        public System.Threading.Timer Clock;

        /// <summary>The game clock in milliseconds.</summary>
        public uint GameTime
        {
            get { return (uint)(DateTime.UtcNow - Started).TotalMilliseconds; }
        }

        public Unit Of(Player player)
        {
            return Units.Find(u => u.Player == player);
        }

        public Unit Find(int id)
        {
            return Units.Find(u => u.ID == id);
        }

        /// <summary>Maps 3-5 are the tutorial's (UIGuiderGlobal.LoadGuiderScene): its guided fight starts with whoever
        /// sits in the room, and brings the soldiers that the guide's events ask for (1022).</summary>
        public static bool Guided(byte map)
        {
            return map > 2;
        }

        public static byte CampOf(int seat)
        {
            return (byte)(seat % 2 + 1);
        }

        /// <summary>The buildings that the map's scene file names (SceneResource/SceneFile/&lt;tb_maps Scene&gt;): its
        /// objects Tower_Blue (camp 1) and Tower_Red (camp 2), at their positions, each the camp's main tower (the first
        /// tb_roles row of Type 4), or the role that a suffix names (Tower_Red_39: role 39; the tutorial's map holds the
        /// towers that its guide points at).</summary>
        public static List<Unit> Buildings(byte map)
        {
            List<Unit> found = new List<Unit>();
            Dictionary<string, string> row = Tables.Row("tb_maps", map);
            string file = row != null ? Path.Combine(AppContext.BaseDirectory, "Tables", row["Scene"]) : null;
            if (file == null || !File.Exists(file))
                return found;
            ushort tower = (ushort)Tables.Rows("tb_roles").Where(r => r["Type"] == "4").Select(r => Tables.Int(r, "ID")).FirstOrDefault();
            string[][] lines = CSVUtil.SplitCSV(File.ReadAllText(file));
            for (int i = 1; i < lines.Length; i++)
            {
                string[] name = lines[i][0].Trim().Split('_');
                byte camp = (byte)(name[0] != "Tower" || name.Length < 2 ? 0 : name[1] == "Blue" ? 1 : name[1] == "Red" ? 2 : 0);
                if (camp == 0)
                    continue;
                ushort role = name.Length > 2 ? ushort.Parse(name[2]) : tower;
                Unit unit = new Unit { Building = true, Role = role, Camp = camp, Name = lines[i][0].Trim(), HP = Unit.TowerHP, MaxHP = Unit.TowerHP, Range = 0 };
                unit.X = unit.ToX = unit.HomeX = float.Parse(lines[i][2], CultureInfo.InvariantCulture);
                unit.Y = unit.ToY = unit.HomeY = float.Parse(lines[i][4], CultureInfo.InvariantCulture);
                found.Add(unit);
            }
            return found;
        }

        /// <summary>A camp's main tower (tb_roles Type 4): its fall ends the fight.</summary>
        public static bool MainTower(Unit unit)
        {
            Dictionary<string, string> role = Tables.Row("tb_roles", unit.Role);
            return unit.Building && role != null && role["Type"] == "4";
        }

        /// <summary>The role of a hero in a skin (tb_roles: HeroID and SkinID).</summary>
        public static ushort RoleOf(byte hero, byte skin)
        {
            Dictionary<string, string> row = Tables.Rows("tb_roles").Find(r => Tables.Int(r, "HeroID") == hero && Tables.Int(r, "SkinID") == skin)
                ?? Tables.Rows("tb_roles").Find(r => Tables.Int(r, "HeroID") == hero);
            return (ushort)(row != null ? Tables.Int(row, "ID") : 0);
        }

        /// <summary>A skill's values: tb_skill_describe (damage Data2 + Num1 x the attack Num2 names, mana ExpendValue1,
        /// cooldown CDTime in tenths of a second) and tb_skills (DoType, DoRange, Radius). Null when the tables lack it.</summary>
        public static SkillValues Skill(ushort id)
        {
            Dictionary<string, string> describe = Tables.Row("tb_skill_describe", id);
            Dictionary<string, string> skill = Tables.Rows("tb_skills").Find(r => r["SkillID"] == id.ToString());
            if (describe == null || skill == null)
                return null;
            float ratio;
            float.TryParse(describe.ContainsKey("Num1") ? describe["Num1"] : "", NumberStyles.Float, CultureInfo.InvariantCulture, out ratio);
            return new SkillValues
            {
                Damage = describe["Data1"] == "Damage" ? Tables.Int(describe, "Data2") : 0,
                Ratio = ratio,
                Magic = describe.ContainsKey("Num2") && describe["Num2"] == "AP",
                Mana = Tables.Int(describe, "ExpendValue1"),
                Cooldown = Tables.Int(describe, "CDTime"),
                Active = Tables.Int(skill, "DoType") > 0,
                Range = Tables.Int(skill, "DoRange"),
                Radius = Tables.Int(skill, "Radius"),
            };
        }

        /// <summary>Damage after armor: raw x 100 / (100 + armor).</summary>
        public static int AfterArmor(int raw, int armor)
        {
            return Math.Max(1, raw * 100 / (100 + armor));
        }
    }

    class SkillValues
    {
        public int Damage, Mana, Cooldown, Range, Radius;
        public float Ratio;
        public bool Magic, Active;
    }
}
