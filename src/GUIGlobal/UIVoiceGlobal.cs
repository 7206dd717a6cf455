/*
 * Lets other code switch the fight voice on or off by forwarding to a registered FightVoice, and
 * ignores the call when none is registered.
 */
using UnityEngine;

namespace GUIGlobal {
    public class UIVoiceGlobal  {
        
        public static FightVoice theFightVoice = null;

        private void Start() {
        }

        private void Update() {
        }

        public static void SetVoliceActive(bool active) {
            if(theFightVoice != null) {
                theFightVoice.SetVoiceActive(active);
            }
        }
    }
}
