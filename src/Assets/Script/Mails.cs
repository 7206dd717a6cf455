/*
 * Shows the mail list held in GUIGlobal.UIMailGlobal.Mails as one cloned row per mail, created on
 * demand and hidden rather than destroyed when the list shrinks. Start hides the templates,
 * registers this control in GUIGlobal so outside code can call UpdateMailsList and
 * UpdateMailsContent, builds the rows and hooks scrolling. Row state comes from each mail's read
 * and reward flags, and clicks report back to GUIGlobal by MailID. ChooseMailID is an index shared
 * between the click handlers and the later callbacks. It is parsed from the first three characters
 * of a row's or button's name.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mails : MonoBehaviour {
	public UIPanel MailScroll;
	public GameObject MailModel;
	public GameObject GetMessage;
	public CommonAlert Message;
	public GameObject NoMessage;
	/// <summary>
	/// Content object of the currently expanded mail, or null when none is open; OnClickMail uses
	/// it to collapse the previous one.
	/// </summary>
	GameObject LastContent;
	/// <summary>
	/// Set when OnClickMail starts a tween and cleared in ContentTweenFinshed; clicks are ignored
	/// in between.
	/// </summary>
	bool isChanging;
	[System.NonSerialized]
	public int OldCount;

	/// <summary>
	/// Rows indexed by mail index; the list only grows, and surplus rows are hidden.
	/// </summary>
	List<GameObject> MailsList = new List<GameObject>();
	/// <summary>
	/// Index into Mails (not a MailID), -1 when nothing is selected.
	/// </summary>
	int ChooseMailID = -1;

	/////////////////////////////////////////////////////////////////////////////////
	//---------------------------------初始化----------------------------------------//
	//////////////////////////////////////////////////////////////////////////////////
	// Use this for initialization
	void Start () {
		InsHallMail();
		//将模型隐藏
		MailModel.transform.FindChild("SubTable").FindChild("Down").FindChild("RewardModel").gameObject.SetActive(false);
		MailModel.transform.FindChild("SubTable").FindChild("Content").gameObject.SetActive(false);
		MailModel.SetActive(false);
		//将提示模型隐藏
		GetMessage.transform.FindChild("MessageTable").FindChild("RewardModel").gameObject.SetActive(false);
		GetMessage.SetActive(false);
		//将控制脚本存储下来
		GUIGlobal.UIMailGlobal.theMailControl = this;
		UpdateMailsList();
		
		MailScroll.transform.GetComponent<UIPanel>().onClipMove = OnMove;
	}

	void OnMove(UIPanel panel){
		// Requests only if the list grew since the last request and the loaded count differs from
		// MailsCount.
		if(OldCount != GUIGlobal.UIMailGlobal.Mails.Count && 
			GUIGlobal.UIMailGlobal.MailsCount != GUIGlobal.UIMailGlobal.Mails.Count){ //move时取
			// The second-to-last row is the trigger for loading more.
			GameObject Mail = MailsList[GUIGlobal.UIMailGlobal.Mails.Count-2];
			// Adds the y offsets of the row, its table and the table's parent, then compares them
			// with the clip height (w): for a height of 400, it fires once the summed y rises
			// above -400.
			if(Mail.transform.localPosition.y + Mail.transform.parent.localPosition.y + Mail.transform.parent.parent.localPosition.y > -MailScroll.baseClipRegion.w){
				// Recorded before the request so further scroll events do nothing until the count
				// changes.
				OldCount = GUIGlobal.UIMailGlobal.Mails.Count;
				GUIGlobal.UIMailGlobal.GUIOnRequestUpdateMailInfo(true);
			}
		}
		
	}

	//　界面初始化
	void InsHallMail(){
		//　移动到主场景
		gameObject.transform.localPosition = new Vector3(400.0f,0.0f,0.0f);
		GUIGlobal.UIGlobal.theHallControl.SetAllSceneObjValue(7,gameObject);
		GUIGlobal.UIGlobal.theHallControl.SetHallSceneMove(gameObject,true);
	}

	//更新List
	public void UpdateMailsList(){
		if(!gameObject.activeSelf){ //和ResetMenu交互用
			Debug.Log("UpdateMailsList but gameObject.activeSelf == false");
		}
		NoMessage.SetActive(GUIGlobal.UIMailGlobal.Mails.Count == 0);
		// For example, 3 rows and 5 mails create rows 3 and 4; 5 rows and 2 mails hide rows 2 to
		// 4.
		if(MailsList.Count < GUIGlobal.UIMailGlobal.Mails.Count){ //创建没有的Mail Model
			for(int i=MailsList.Count;i<GUIGlobal.UIMailGlobal.Mails.Count;i++){
				CreateOneMail(i);
			}
		}else{ //隐藏多余的Mail Model
			for(int i=GUIGlobal.UIMailGlobal.Mails.Count;i<MailsList.Count;i++){
				MailsList[i].SetActive(false);
			}
		}
		// Rows are filled and activated first, then colliders are refit to their new size, and
		// only then does the table lay them out.
		UpdateMailsInfo();
		UpdateMailsBoxColloder();
		MailModel.transform.parent.GetComponent<UITable>().Reposition();
	}
	//更新信息
	void UpdateMailsInfo(){
		for(int i=0;i<GUIGlobal.UIMailGlobal.Mails.Count;i++){
			UpdateOneMail(i);
		}
	}

	//更新碰撞器
	void UpdateMailsBoxColloder(){
		for(int i=0;i<GUIGlobal.UIMailGlobal.Mails.Count;i++){
			if(i < MailsList.Count && MailsList[i] != null){
				UpdateBoxColloder(MailsList[i]);
			}
		}
	}
	
	/////////////////////////////////////////////////////////////////////////////////
	//---------------------------------创建和更新----------------------------------------//
	//////////////////////////////////////////////////////////////////////////////////

	//创建Mail
	void CreateOneMail(int index){
		GameObject Mailobj = Instantiate(MailModel) as GameObject; //创建MailModel
		// OnClickMail parses the first three characters of this row name back into an index, so
		// the name must keep that prefix.
		Mailobj.name = GUIGlobal.UIGlobal.GetGameObjName("Mail", index, GUIGlobal.UIMailGlobal.Mails.Count); //初始化

		// Sharing the template's parent puts the row under the same UITable.
		Mailobj.transform.parent = MailModel.transform.parent;
		Mailobj.transform.localScale = MailModel.transform.localScale;
		MailsList.Add(Mailobj); //添加到List中

		Mailobj.SetActive(true);
	}
	
	//更新Mail
	void UpdateOneMail(int index){
		GameObject Mailobj = MailsList[index];
		Mailobj.transform.FindChild("SubTable").FindChild("Title").GetComponent<UILabel>().text = GUIGlobal.UIMailGlobal.Mails[index].MailName;
		Mailobj.transform.FindChild("SubTable").FindChild("Down").FindChild("Time").GetComponent<UILabel>().text = GUIGlobal.UIMailGlobal.Mails[index].MailTime;
		//是否是未开启的邮件
		bool ifNew = GUIGlobal.UIMailGlobal.Mails[index].IfNewMail;
		Mailobj.transform.FindChild("MailIcon").gameObject.SetActive(ifNew);
		Mailobj.transform.FindChild("ReadMailIcon").gameObject.SetActive(!ifNew);
		ChangeToGrey(Mailobj,ifNew);
		//是否有奖励
		if(!GUIGlobal.UIMailGlobal.Mails[index].IfHaveReward){
			Mailobj.transform.FindChild("SubTable").FindChild("Down").FindChild("NoHave").gameObject.SetActive(true);
			Mailobj.transform.FindChild("SubTable").FindChild("Down").FindChild("HaveGet").gameObject.SetActive(false);
			Mailobj.transform.FindChild("SubTable").FindChild("Down").FindChild("RewardTable").gameObject.SetActive(false);
			Mailobj.transform.FindChild("Get").gameObject.SetActive(false);
			Mailobj.transform.FindChild("Delete").gameObject.SetActive(true);
		}else if(GUIGlobal.UIMailGlobal.Mails[index].IfGetReward){
			Mailobj.transform.FindChild("SubTable").FindChild("Down").FindChild("NoHave").gameObject.SetActive(false);
			Mailobj.transform.FindChild("SubTable").FindChild("Down").FindChild("HaveGet").gameObject.SetActive(true);
			Mailobj.transform.FindChild("SubTable").FindChild("Down").FindChild("RewardTable").gameObject.SetActive(false);
			Mailobj.transform.FindChild("Get").gameObject.SetActive(false);
			Mailobj.transform.FindChild("Delete").gameObject.SetActive(true);
		}else{
			Mailobj.transform.FindChild("SubTable").FindChild("Down").FindChild("NoHave").gameObject.SetActive(false);
			Mailobj.transform.FindChild("SubTable").FindChild("Down").FindChild("HaveGet").gameObject.SetActive(false);
			Mailobj.transform.FindChild("SubTable").FindChild("Down").FindChild("RewardTable").gameObject.SetActive(true);
			Mailobj.transform.FindChild("Get").gameObject.SetActive(true);
			Mailobj.transform.FindChild("Delete").gameObject.SetActive(false);
			CreateReward(index,Mailobj.transform.FindChild("SubTable").FindChild("Down").FindChild("RewardTable"));
		}
		
		Mailobj.SetActive(true);
	}

	//将灰色文字颜色更新
	void ChangeToGrey(GameObject Mailobj,bool IfNewMail){
		// New mail has a full-alpha title and 0.7 for the other labels; read mail uses 0.4 for all
		// of them.
		Mailobj.transform.FindChild("SubTable").FindChild("Title").GetComponent<UILabel>().alpha = IfNewMail ?　1.0f : 0.4f;
		UILabel Content = Mailobj.transform.FindChild("SubTable").FindChild("Content").GetComponent<UILabel>();
		float Alpha = IfNewMail ?　0.7f : 0.4f;
		Mailobj.transform.FindChild("SubTable").FindChild("Down").FindChild("Time").GetComponent<UILabel>().alpha
		 = Alpha;
		Mailobj.transform.FindChild("SubTable").FindChild("Down").FindChild("HaveGet").GetComponent<UILabel>().alpha
		 = Alpha;
		Mailobj.transform.FindChild("SubTable").FindChild("Down").FindChild("NoHave").GetComponent<UILabel>().alpha
		 = Alpha;
		 Mailobj.transform.FindChild("SubTable").FindChild("Down").FindChild("Annex").GetComponent<UILabel>().alpha
		 = Alpha;
		 Content.alpha = Alpha;
	}
	//更新碰撞器
	void UpdateBoxColloder(GameObject Mailobj){
		NGUITools.UpdateWidgetCollider(Mailobj);
		// Applied right after the collider is refit to the widgets: the center shifts 90 left and
		// the box becomes 140 narrower and 10 taller.
		Mailobj.transform.GetComponent<BoxCollider>().center += new Vector3(-90.0f,0.0f,0.0f); //修改碰撞器
		Mailobj.transform.GetComponent<BoxCollider>().size += new Vector3(-140.0f,10.0f,0.0f);
	}

	//创建Reward
	void CreateReward(int index,Transform RewardTable){
		string icon = string.Empty;

		for(int i = 0 ; i < GUIGlobal.UIMailGlobal.Mails[index].RewardList.Count ; i++){
			//将Reward Model实例化
			GUIGlobal.MailInfo.Reward reward = GUIGlobal.UIMailGlobal.Mails[index].RewardList[i];
			UICache.HallItem item = UICache.HallItemsCache.FindHallItem((ushort)reward.ThingID);
			// ThingID below 200 uses the bare IconID, others are prefixed "Things"; icon is
			// declared outside the loop, so an unknown item keeps the previous reward's icon.
			if(item != null) icon = (reward.ThingID<200?string.Empty:"Things") + item.Item.IconID.ToString();
			string count = reward.Count.ToString();
			// IDs 400 and 401 show a bare number, and others get a multiplier sign, e.g. 5 becomes
			// "×5".
			if(reward.ThingID != 400 && reward.ThingID != 401) count = "×" + count;
			GameObject RewardObj;
			// Reward slots named Reward0, Reward1… are reused if present and cloned from the
			// sibling RewardModel otherwise.
			if(RewardTable.FindChild("Reward"+i.ToString())){
				RewardObj = RewardTable.FindChild("Reward"+i.ToString()).gameObject;
			}else{
				RewardObj = Instantiate(RewardTable.parent.FindChild("RewardModel").gameObject) as GameObject; //创建RewardModel
				RewardObj.name = "Reward"+i.ToString(); //初始化
				RewardObj.transform.parent = RewardTable;
				RewardObj.transform.localScale = RewardTable.parent.FindChild("RewardModel").localScale;
			}
			RewardObj.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = icon;
			RewardObj.transform.FindChild("Label").GetComponent<UILabel>().text = count;
			RewardObj.SetActive(true);
		}
		// Hides leftover slots up to index 1 only, e.g. one reward hides Reward1.
		for(int i = GUIGlobal.UIMailGlobal.Mails[index].RewardList.Count; i < 2 ; i++){
			if(RewardTable.FindChild("Reward"+i.ToString())){
				RewardTable.FindChild("Reward"+i.ToString()).gameObject.SetActive(false);
			}
		}

		//排序
		RewardTable.GetComponent<UITable>().enabled = true;
		RewardTable.GetComponent<UITable>().Reposition();
	}

	/////////////////////////////////////////////////////////////////////////////////
	//---------------------------------动画事件----------------------------------------//
	//////////////////////////////////////////////////////////////////////////////////

	public void OnClickMail(GameObject NowContent){
		if(isChanging) return;
		// NowContent is a grandchild of the row, so the row's name prefix gives the mail index.
		ChooseMailID = int.Parse(NowContent.transform.parent.parent.gameObject.name.Substring(0,3));
		NowContent.SetActive(true);
		isChanging = true;
		// Any open mail is greyed and collapsed first, including the one clicked again.
		if(LastContent != null){ //上次点开的Mail
			ChangeToGrey(LastContent.transform.parent.parent.gameObject,false);//将上次点开的Mail收起
			LastContent.transform.GetComponent<TweenScale>().PlayReverse();
		}
		// A different mail is marked read and expanded; clicking the open one only collapses it.
		if(LastContent != NowContent){ //是不是再次点击已开请求
			MailsList[ChooseMailID].transform.FindChild("MailIcon").gameObject.SetActive(false);
			MailsList[ChooseMailID].transform.FindChild("ReadMailIcon").gameObject.SetActive(true);
			NowContent.transform.GetComponent<TweenScale>().PlayForward();
			LastContent = NowContent;
		}
		else {
			LastContent = null;
		}
		// The server is notified in both cases, not only when expanding.
		GUIGlobal.UIMailGlobal.GUIOnChooseMail(GUIGlobal.UIMailGlobal.Mails[ChooseMailID].MailID);
	}

	public void UpdateMailsContent(string mailContent){
		// Writes into the row chosen by the last OnClickMail.
		MailsList[ChooseMailID].transform.FindChild("SubTable").FindChild("Content").GetComponent<UILabel>().text = mailContent; //将获取到的邮件信息更新
	}

	public void ContentTweenFinshed(GameObject SendMail){
		// The row's size changed during the tween, so the collider is refit before clicks are
		// unlocked.
		UpdateBoxColloder(SendMail);
		isChanging = false;
	}

	/////////////////////////////////////////////////////////////////////////////////
	//---------------------------------删除邮件----------------------------------------//
	//////////////////////////////////////////////////////////////////////////////////

	public void OnClickDelete(GameObject Sender){
		GUIGlobal.UIGlobal.PlaySE(300001);
		// Here the index comes from the button's own name.
		ChooseMailID = int.Parse(Sender.name.Substring(0,3));
		GUIGlobal.UIMailGlobal.GUIOnDeleteMail(GUIGlobal.UIMailGlobal.Mails[ChooseMailID].MailID);
		ChooseMailID = -1;
	}

	public void IsDeleteMail(bool isDelete){
		if(isDelete){
			// Uses whatever ChooseMailID an earlier handler left; it is reset to -1 either way.
			GUIGlobal.UIMailGlobal.GUIOnDeleteMail(GUIGlobal.UIMailGlobal.Mails[ChooseMailID].MailID);
		}
		ChooseMailID = -1;
	}
	
	/////////////////////////////////////////////////////////////////////////////////
	//---------------------------------领取邮件----------------------------------------//
	//////////////////////////////////////////////////////////////////////////////////

	public void OnClickGet(GameObject Sender){
		GUIGlobal.UIGlobal.PlaySE(300001);
		ChooseMailID = int.Parse(Sender.name.Substring(0,3));
		Message.OpenMessageWindow();
		// The popup's reward table is filled by the same CreateReward used for rows.
		CreateReward(ChooseMailID,GetMessage.transform.FindChild("MessageTable").FindChild("RewardTable"));
		GetMessage.transform.FindChild("MessageTable").GetComponent<UITable>().Reposition();
		GUIGlobal.UIGlobal.PlaySE(300018);
	}

	public void OnClickSure(){
		GUIGlobal.UIGlobal.PlaySE(300001);
		Message.CloseMessageWindow();
		// The mail is flagged as collected locally before the request is sent.
		GUIGlobal.UIMailGlobal.Mails[ChooseMailID].IfGetReward = true;
		GUIGlobal.UIMailGlobal.GUIOnGetMailReward(GUIGlobal.UIMailGlobal.Mails[ChooseMailID].MailID);
	}

	public void OnClickBack(){
		GUIGlobal.UIGlobal.PlaySE(300034);
		Message.CloseMessageWindow();
	}

	/////////////////////////////////////////////////////////////////////////////////
	//---------------------------------弹簧特效----------------------------------------//
	//////////////////////////////////////////////////////////////////////////////////
	void OnEnable(){
		GUIGlobal.UIGlobal.PlaySE(300007);
		// Nudges the spring target up by 0.2; PanelMoveBack reverses it 0.2 seconds later.
		MailScroll.transform.GetComponent<SpringPanel>().target = MailScroll.transform.localPosition + new Vector3(0.0f,0.2f);
		MailScroll.transform.GetComponent<SpringPanel>().enabled = true;
		Invoke("PanelMoveBack",0.2f);
	}

	void PanelMoveBack(){
		MailScroll.transform.GetComponent<SpringPanel>().target = MailScroll.transform.localPosition - new Vector3(0.0f,0.2f);
		MailScroll.transform.GetComponent<SpringPanel>().enabled = true;
	}
	
	void OnDestroy () {
		// Clears the global reference so no outside code calls into a destroyed control.
		GUIGlobal.UIMailGlobal.theMailControl = null;
	}
}
