/*
 * Starts a payment by building a GET query and opening the payment page in an Android web view
 * through the current activity's openWebViewGET Java method. Nothing here reads the payment
 * result.
 */
using UnityEngine;

public class MMGVPayment:MonoBehaviour
{
    static GameObject GameObj = null;
	
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 与GV支付
    /// </summary>
    /// <param name="amount">金额</param>
    /// <param name="product">产品</param>
    /// <param name="custom">自定义字段</param>
    public static void payWithGVMM(int amount, string product, string custom)
    {
            // Values are joined as given, so amount 500 and product gems give
            // "...&amount=500&product=gems&custom=...".
            string getData1 = "merchantid=" + "YOUR_MERCHANT_ID" + "&amount=" + amount + "&product=" + product + "&custom=" + custom;
            SDKManager.ShowDebug("payWithAsiaSoft", "getData", getData1);

            string httpUrl1 = "https://www.evoucher.com.mm/payment.php?" + getData1;
            OpenWebViewAndroid(httpUrl1);
    }
    //安卓打开webView
    static void OpenWebViewAndroid(string url)
    {
        // Looks up the running activity through the UnityPlayer class to reach the Java web view
        // method.
        AndroidJavaClass jcs = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jos = jcs.GetStatic<AndroidJavaObject>("currentActivity");
        jos.Call("openWebViewGET", new object[] { url });
    }
}
