/*
 * Plain record of a buff: an ID, a flag and a description, all set by the constructor.
 */
using UnityEngine;

namespace GUIGlobal
{
    public class BuffType
    {
        public int ID;
        public bool isGet;
        public string Des;

        public BuffType(int id, bool Get, string Ds)
        {
            ID = id;
            isGet = Get;
            Des = Ds;
        }

    }
}
