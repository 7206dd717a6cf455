/*
 * Builds the hall's list of purchasable packs from UIPayGlobal.PayList and drives a purchase
 * through SDKManager. Start registers the component in UIPayGlobal.hall_Pay, which OnDestroy
 * clears, so outside code can call UpdatePayScene, InitPurchase and the SDK result callbacks on
 * it. OnClickPay records PurchaseIndex, starts a timeout and a loading indicator and sends a
 * purchase request. InitPurchase and OnPurchaseInittilDone both read PurchaseIndex, so a click
 * must come before them. A successful result in OnPurchaseDone is passed on through
 * GUIOnSendPurchaseBill.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;
using BeldeTo;
using GUIGlobal;


public class Hall_Pay : MonoBehaviour
{
    /// <summary>
    /// Seconds OnClickPay waits before RequestTimeout fires, unless InitPurchase or
    /// OnPurchaseInittilDone cancels it first.
    /// </summary>
    private const float TimeOut = 15f;

    GameObject PayModel;
    /// <summary>
    /// Row objects, one per pack; element 0 is the scene's "000Pay" object itself, so it serves as
    /// the first row as well as the template.
    /// </summary>
    List<GameObject> ThisPayList = new List<GameObject>();

    /// <summary>
    /// Index into UIPayGlobal.PayList of the last clicked pack; -1 until OnClickPay parses one.
    /// </summary>
    int PurchaseIndex = -1;

    void Start()
    {
        PayModel = GameObject.Find("000Pay");
        InsPayScene();
        UIPayGlobal.HallGUIOnClickPurchaseButton();
    }

    void Update()
    {

    }

    private void InsPayScene()
    {
        ThisPayList.Add(PayModel);
        UIPayGlobal.hall_Pay = this;
    }

    public void UpdatePayScene()
    {
        // Rows are only added, never destroyed: PublicUI.InitializeObj is given the current and
        // wanted counts, and surplus rows are hidden by the loop below.
        if (ThisPayList.Count < UIPayGlobal.PayList.Count)
        {
            List<GameObject> TemShopList = new List<GameObject>();
            TemShopList = PublicUI.InitializeObj(ThisPayList.Count, UIPayGlobal.PayList.Count, PayModel);
            if (TemShopList != null)
            {
                for (int i = 0; i < TemShopList.Count; i++)
                {
                    ThisPayList.Add(TemShopList[i]);
                }
            }
        }
        for (int i = 0; i < ThisPayList.Count; i++)
        {
            if (i < UIPayGlobal.PayList.Count)
            {
                ThisPayList[i].SetActive(true);
                ThisPayList[i].transform.FindChild("Label_VCCount").GetComponent<UILabel>().text = UIPayGlobal.PayList[i].VC.ToString();
                // Price is divided by 100 and shown with two decimals, e.g. 600 shows as "6.00".
                ThisPayList[i].transform.FindChild("Button_Buy").FindChild("Label_Price").GetComponent<UILabel>().text = (UIPayGlobal.PayList[i].Price / 100).ToString("F2");
                // The icon is picked by row position ("Ticket0", "Ticket1", ...), not by any field
                // of the pack.
                ThisPayList[i].transform.FindChild("GoodsIcon").GetComponent<UISprite>().spriteName = "Ticket" + i;
            }
            else
            {
                ThisPayList[i].SetActive(false);
            }
        }
    }

    public void OnPurchaseInittilDone(int result, string error)
    {
        if (result == 0)
        {
            // Quantity is 1; the username read from PlayerPrefs is decrypted before it is passed
            // on.
            SDKManager.PurchaseProduct(UIPayGlobal.PayList[PurchaseIndex].Flag, 1, UIPayGlobal.RandomKey, UIPayGlobal.PublickKey,
                 UIPayGlobal.PayList[PurchaseIndex].notifyUrl, UILoginGlobal.GetDecryptTxt(PlayerPrefs.GetString("username")));
        }
        else
        {
            UIGlobal.CloseRoundLoad();
            UIGlobal.GameShowmessageBarInfo((theMessageType.Notice), error, null);
        }
        // The timeout is cancelled and the loader closed whether initialisation succeeded or
        // failed.
        if (IsInvoking("RequestTimeout"))
        {
            CancelInvoke("RequestTimeout");
        }
        UIGlobal.CloseRoundLoad();
    }

    public void OnPurchaseDone(int Result, string PurchaseInfo, string ErrorInfo)
    {
        // Result 2 shows the error, 0 forwards the purchase info to GUIOnSendPurchaseBill with the
        // loader still open, and 1 only closes the loader; other values do nothing.
        if (Result == 2)
        {
            UIGlobal.CloseRoundLoad();
            Debug.LogError(ErrorInfo);
            UIGlobal.GameShowmessageBarInfo((theMessageType.Notice), ErrorInfo, null);
        }
        else if (Result == 0)
        {
            UIPayGlobal.GUIOnSendPurchaseBill(PurchaseInfo);
        }
        else if (Result == 1)
        {
            UIGlobal.CloseRoundLoad();
        }

    }

    void OnClickPay(GameObject sender)
    {
        // The first three characters of the button's parent name give the index, e.g. "002Pay"
        // gives 2; if parsing fails, TryParse sets PurchaseIndex to 0 and nothing is sent.
        if (int.TryParse(sender.transform.parent.name.Substring(0, 3), out PurchaseIndex))
        {
            Debug.Log("now purchase system is out! index is :" + PurchaseIndex);
            // The timeout is started before the request, so a request that never gets an answer
            // still closes the loader.
            Invoke("RequestTimeout", TimeOut);
            UIGlobal.GameShowRoundLoad();
            UIPayGlobal.GUIOnSendPurchaseRequest(UIPayGlobal.PayList[PurchaseIndex].Flag);
        }
    }

    private void RequestTimeout()
    {
        UIGlobal.CloseRoundLoad();
        UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(539), null);
    }

    public void InitPurchase()
    {
        if (IsInvoking("RequestTimeout"))
        {
            CancelInvoke("RequestTimeout");
        }
        // Product IDs are the Flag of every pack, in PayList order.
        string[] IDs = new string[UIPayGlobal.PayList.Count];

        for (int i = 0; i < UIPayGlobal.PayList.Count; i++)
        {
            IDs[i] = UIPayGlobal.PayList[i].Flag;
        }

        SDKManager.InitPurchase(
            IDs,
             UIPayGlobal.PublickKey,
             UIPayGlobal.PayList[PurchaseIndex].appId, UIPayGlobal.PayList[PurchaseIndex].priKey);
    }

    void OnDestroy()
    {
        // Clearing the global reference stops callbacks from reaching a destroyed component.
        UIPayGlobal.hall_Pay = null;
    }
}
