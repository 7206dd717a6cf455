/*
 * Builds a shared hero list and formats numeric hero codes as text. SetHeroListBySort fills
 * HeroListBySort from UIPlayerGlobal's owned heroes plus the unowned entries of AllTYHeroList. The
 * other methods turn codes into display strings through UIGlobal.GetMessageStr, and GetHeroPost
 * splits a bit field into one string per set bit, which it gets from GetHeroPostString.
 */
using System.Collections.Generic;
using Game;

namespace GUIGlobal
{ 
    public class UIHallHeroGlobal
    {

        /// <summary>
        /// Rebuilt by each SetHeroListBySort call; no code here sorts it.
        /// </summary>
        public static List<HeroBriefInfo> HeroListBySort = new List<HeroBriefInfo>();

        /// <summary>
        /// Clears the list, adds every owned hero, then adds each entry of AllTYHeroList whose
        /// IsOwn is false. The order follows the enumeration of the two Values collections.
        /// </summary>
        public static void SetHeroListBySort()
        {
            HeroListBySort.Clear();

            foreach (HeroBriefInfo TheOwnHero in UIPlayerGlobal.TheOwnHeroList.Values)
            {
                HeroListBySort.Add(TheOwnHero);
            }

            foreach (HeroBriefInfo TYHero in UIPlayerGlobal.AllTYHeroList.Values)
            {
                if (!TYHero.IsOwn)
                    HeroListBySort.Add(TYHero);
            }
        }

        public static TyHeroBaseInfo GetHeroBaseInfo(ushort ID)
        {
            TyHeroBaseInfo hero = null;

            hero = DBADesHero.FindItem(ID);

            return hero;
        }

        /// <summary>
        /// Ten codes map to message strings; any other value, such as 4 or 6, returns string.Empty.
        /// </summary>
        public static string GetHeroTypeName(byte Num)
        {
            string type = string.Empty;
            switch (Num)
            {
                case 1: type = UIGlobal.GetMessageStr(508); break;
                case 2: type = UIGlobal.GetMessageStr(509); break;
                case 14: type = UIGlobal.GetMessageStr(510); break;
                case 15: type = UIGlobal.GetMessageStr(511); break;
                case 3: type = UIGlobal.GetMessageStr(512); break;
                case 5: type = UIGlobal.GetMessageStr(513); break;
                case 16: type = UIGlobal.GetMessageStr(514); break;
                case 17: type = UIGlobal.GetMessageStr(515); break;
                case 8: type = UIGlobal.GetMessageStr(516); break;
                case 7: type = UIGlobal.GetMessageStr(517); break;
            }
            return type;
        }

        /// <summary>
        /// Checks bits 0 to 5 of the hero's Property, collects a name for each set bit, and joins
        /// the names with "/". For Property 5 (bits 0 and 2), values 1 and 4 are looked up, giving
        /// name(1)/name(4). A hero that is not found, or one with none of those bits set, yields
        /// string.Empty.
        /// </summary>
        public static string GetHeroPost(ushort ID)
        {
            string post = string.Empty;
            List<string> list = new List<string>();
            byte i = 0;
            TyHero hero = HeroList.FindHero(ID);

            if (hero != null)
            {
                for (int j = 0; j < 6; j++)
                {
                    // The masked value is the bit's own weight (1, 2, 4 up to 32). It fits in a
                    // byte and is exactly the key GetHeroPostString expects.
                    i = (byte)((1 << j) & hero.Property);
                    if (i > 0)
                    {
                        list.Add(GetHeroPostString(i));
                    }
                }
            }
            if (list.Count == 1)
                post = list[0];
            else if (list.Count > 1)
            {
                string temp = string.Empty;
                for (int k = 1; k < list.Count; k++)
                {
                    temp += "/" + list[k];
                }
                post = list[0] + temp;
            }
            return post;
        }

        /// <summary>
        /// Accepts only the single-bit values 1 to 32; any other byte returns string.Empty.
        /// </summary>
        public static string GetHeroPostString(byte ID)
        {
            string name = string.Empty;
            switch (ID)
            {
                case 1:
                    name = UIGlobal.GetMessageStr(557);
                    break;
                case 2:
                    name = UIGlobal.GetMessageStr(558);
                    break;
                case 4:
                    name = UIGlobal.GetMessageStr(559);
                    break;
                case 8:
                    name = UIGlobal.GetMessageStr(560);
                    break;
                case 16:
                    name = UIGlobal.GetMessageStr(561);
                    break;
                case 32:
                    name = UIGlobal.GetMessageStr(562);
                    break;
            }
            return name;
        }
    }
}
