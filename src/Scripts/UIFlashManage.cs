/*
 * Holds the read-only TopFlash and BottomFlash flags that UIChangeHead reads after calling
 * GetDragFlash each frame.
 */
namespace GUIGlobal
{
    using UnityEngine;

    public class UIFlashManage : MonoBehaviour 
    {
        /// <summary>
        /// Static, so every caller shares these values.
        /// </summary>
        private static bool mTopFlash = false;
        private static bool mBottomFlash = false;

        public static bool TopFlash
        {
            get { return mTopFlash; }
        }

        public static bool BottomFlash
        {
            get { return mBottomFlash; }
        }

        // Use this for initialization
	    void Start () 
        {
		
	    }
	
	    // Update is called once per frame
	    void Update () 
        {
		
	    }

        public static void GetDragFlash(UIScrollView dragPanel)
        {
        }
    }
}
