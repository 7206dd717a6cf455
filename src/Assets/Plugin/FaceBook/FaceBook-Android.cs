using UnityEngine;
 
public class FacebookSDKAndroid : MonoBehaviour {
	private static GameObject CameObj = null;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Resolves a Java object through a static factory on javaClass, then calls callMethod on it.
	/// An empty or null argarr gives a no-argument call, so the Java method must have a matching
	/// zero-argument overload.
	/// </summary>
	public static void CallJavaFromClass (string javaClass, string instanceMethod, string callMethod, params object[] argarr)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClass))
		{
			AndroidJavaObject jActivity = jc.CallStatic<AndroidJavaObject>(instanceMethod);
			// A single explicit null passed as the params argument makes argarr null. A null
			// string inside a longer list still counts toward Length and is sent as a Java null.
			if (argarr != null && argarr.Length > 0)
				jActivity.Call(callMethod, argarr);
			else
				jActivity.Call(callMethod);
		}
	}
	
	static void CallJavaFromObject (string method, params object[] argarr)
	{
		CallJavaFromClass("com.melsavo.facebook.FacebookU3D", "getInstance", method, argarr);	
	}

    #region FacebookSDK
	
	/// <summary>
	///  Init facebook SDK
	/// </summary>
	public static void InitFB()
	{
		// Only one FBObj is created per run; repeated calls just repeat the Java init.
		if (CameObj == null)
		{
			CameObj = new GameObject();
			CameObj.name = "FBObj";
			CameObj.AddComponent<FacebookSDKAndroid> ();
		}
		// The object's name is handed to the Java side. The string-taking handlers below are
		// reached through it, so the name "FBObj" and the handler names must stay in step with the
		// Java code.
		CallJavaFromObject("InitFB", CameObj.name);
	}
	/// <summary>
	/// achievement
	/// </summary>
	/// <level number>
	public static void LevelAchieved(string level)
	{
		CallJavaFromObject ("levelAchieved",level);
	}

   	/// <summary>
   	/// Facebook sdk Login Default Permission: "public_profile", "user_friends", "email"
   	/// Event Listening: OnLoginSuc or OnLoginFailure
   	/// </summary>
	public static void Login()
	{
		CallJavaFromObject("sdkLogin");
	}
	/// <summary>
	/// Facebook sdk Logout
	/// AccessToken.setCurrentAccessToken(null); and LoginManager.getInstance().logOut();
	/// Event Listening: OnLogoutSuc
	/// </summary>
	public static void Logout()
	{
		CallJavaFromObject("sdkLogout");
	}
	
	/// <summary>
	/// Facebook sdk FacebookLinkAndFriend
	/// Event Listening: OnAppInviteSuc 
	/// </summary>
	/// appLinkUrl:上传后台获得
	/// previewImageUrl：URL of the image to preview
	public static void AppInvite (string appLinkUrl, string previewImageUrl = null)
	{
		// previewImageUrl may be null and is still passed as a second argument.
		CallJavaFromObject("sdkAppInvite", appLinkUrl, previewImageUrl);
	}
	
	/// <summary>
	/// Facebook sdk Share Link
	/// Event Listening: OnShareSuc
	/// </summary>
	/// contentUrl : The URL to be shared
	public static void ShareLink (string contentUrl, string contentTitle = null, string contentDescription = null)
	{
		// sdkShareLink takes (url, title, imageUrl, description) in that order. The image slot is
		// null here, and ShareLinkWithImage must keep the same order.
		CallJavaFromObject("sdkShareLink", contentUrl, contentTitle, null, contentDescription);
	}
	
	/// <summary>
	/// Facebook sdk shareLink With Image
	/// Event Listening: OnShareSuc
	/// Before using please goto https://developers.facebook.com/x/apps to retrieve the Facebook APP ID
	/// </summary>
	/// contentUrl : The URL to be shared
	/// contentTitle:ShareLink Title
	/// contentDescription: ShareLink Description
	/// imageUrl: URL of the image to share
	public static void ShareLinkWithImage (string contentUrl, string contentTitle = null, string contentDescription = null, string imageUrl = null)
	{	
		CallJavaFromObject("sdkShareLink", contentUrl, contentTitle, imageUrl, contentDescription);
	}
	
	/// <summary>
	/// Facebook sdk ShareImage
	/// Event Listening: OnShareSuc
	/// </summary>
	/// imagePath: path of the image to share
	public static void ShareImage (string imagePath)
	{	
		CallJavaFromObject("sdkShareImage", imagePath);
	}
	
	
	//Event Listening
	void OnInitSuc (string msg) {
		log("Facebook->OnInitSuc  msg=" + msg);
	}
	void OnLoginSuc (string msg) {	
		log("Facebook->OnLoginSuc  msg=" + msg);
	}
	
	void OnAppInviteSuc (string msg) {
		log("Facebook->OnAppInviteSuc  msg=" + msg);
		// Only a successful invite or share reaches SDKManager; the other handlers just log.
		SDKManager.CIBFacebookInvite();
	}	
	
	void GetInvitedPlayerSuc (string json)
	{
		log("Facebook->GetInvitedPlayerSuc  Player=" + json);
	}
	
	void OnShareSuc (string msg) {
		log("Facebook->OnShareSuc  msg=" + msg);
        SDKManager.CIBFacebookShare();
	}	
	
	void OnLogoutSuc (string msg) {
		log("Facebook->OnLogoutSuc  msg=" + msg);
	}
	#endregion
	
	static void log(string msg){
        SDKManager.ShowDebug(msg, "", "");
	}
}
