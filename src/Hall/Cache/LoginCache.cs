/*
 * Holds two process-wide login flags, with get and set: whether the account already has a player
 * and whether one must be created. BindPhoneCache.DoNotBind reads them to choose its next step and
 * clears the one it acts on.
 */
namespace UICache
{
    using Game;

    public static class LoginCache
    {
        private static bool mHavePlayer = false;
        private static bool mNeedCreatePlayer = false;

        public static bool HavePlayer
        {
            get
            {
                return mHavePlayer;
            }
            set
            {
                mHavePlayer = value;
            }
        }

        public static bool NeedCreatePlayer
        {
            get
            {
                return mNeedCreatePlayer;
            }
            set
            {
                mNeedCreatePlayer = value;
            }
        }
    }
}
