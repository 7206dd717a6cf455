/*
 * Plain data holders. BaseObject keeps an id, a name and an icon id. ChangeObject raises OnChanged
 * from NotifyChange only when mIsChanged is set or the call is forced, and then clears mIsChanged.
 */
using System;

namespace UICache
{
    public class BaseObject
    {
        public int ID;
        public String Name;
        public int IconID;
    }

    public class ChangeObject
    {
        public event EventHandler OnChanged;
        protected bool mIsChanged;

        public virtual void NotifyChange(bool isForced)
        {
            if (mIsChanged || isForced)
            {
                if (OnChanged != null)
                {
                    OnChanged(this, new EventArgs());
                }
                mIsChanged = false;
            }
        }
    }
}
