/*
 * Keeps the list of promotional offers and passes shop actions between the UI and game code.
 * Requests go out through delegate fields that are invoked only when assigned.
 * OnGetPromotionDataFinished redraws the shop's promotion panel and hero display, and does nothing
 * while no shop view is registered.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GUIGlobal {
    public class PromotionsType {
            public int ID;
            public byte type;
            public int IconID;
            public string name;
            public List<string> Items = new List<string>();
            public int OriginalPrice;
            public int NowPrice;
        }

    public static class UIPromotionGlobal {
        public static OnNormalEvent OnRequestPromotionData;
        public static OnDoubleIntBoolEvent OnBuyPromotionThing;

        public static List<PromotionsType> AllPromotion = new List<PromotionsType>();

        public static void UIOnRequestPromotionData() {
            if(OnRequestPromotionData != null) {
                OnRequestPromotionData();
            }
        }

        public static void OnGetPromotionDataFinished() {
            if(UIGlobal.theShopInfoControl != null) {
                UIGlobal.theShopInfoControl.UpdatePromoPanel();
                UIGlobal.theShopInfoControl.UpdatePromoHero();
            }
        
        }

        public static void UIOnBuyItem(int ItemID) {
            if(OnBuyPromotionThing != null) {
                // Promotion item purchases always request a quantity of one, with the boolean
                // argument set to true.
                OnBuyPromotionThing(ItemID, 1, true);
            }
        }

        public static void UIOnBuyHero(int heroID) {
            // Hero purchases skip the promotion delegate and go straight to UIGlobal's ticket
            // purchase.
            UIGlobal.GUIOnBuyHeroByTicket(heroID);
        }

        public static bool CheckPlayerIsPuchased() {
            // Any positive recorded payment total counts as having purchased.
            return Game.GameGloble.PlayerInfo.PaymentTotal > 0;
        }
    }
}
