/*
 * Drives the invite panel from values held in UIPlayerGlobal. Start stores this instance in
 * UIPlayerGlobal.spreadgame and calls UpdateSpreadInfo, which copies the invite code, the inviter
 * name and the gold and cash balances into labels. It also shows or hides the get-code, share,
 * claim and activate controls. The OnClick handlers play a sound and pass requests to
 * UIPlayerGlobal. Entering an inviter goes through OnClickInviter, which opens an input window.
 * Its callback OnWriteInviterDone fills InviteLab, and OnClickActive checks that text before
 * submitting it.
 */
using UnityEngine;
using GUIGlobal;

public class SpreadGameControl : MonoBehaviour 
{
	#region public property

	public UILabel CodeLab;
	public UILabel GoldLab;
	public UILabel CashLab;
	public UILabel InviteLab;
	public GameObject ActiveObj;
	public GameObject GetCodeBtn;
	public GameObject ShareBtn;
	public GameObject GetCashBtn;
	public GameObject GetGoldBtn;
	#endregion

	
	#region system methods

	// Use this for initialization
	void Start () 
	{
		UIPlayerGlobal.spreadgame = this;
		UpdateSpreadInfo();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	#endregion
	
	#region private methods
	void OnClickGetCode()
	{
		UIGlobal.PlaySE(300001);
		UIPlayerGlobal.GetCode();
	}
	
	

	void OnClickCopyCode()
	{
		UIGlobal.PlaySE(300001);
		UIGlobal.CopyText(CodeLab);
	}

	void OnClickActive()
	{
		UIGlobal.PlaySE(300001);

		// An empty code shows notice 1079 and stops before any request is made.
		if(InviteLab.text == string.Empty)
		{
			UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(1079), null);
			InviteLab.text = string.Empty;
			return;
		}

		// Entering the player's own invite code is refused with notice 1081.
		if(InviteLab.text == UIPlayerGlobal.InviteCode)
		{
			UIGlobal.GameShowmessageBarInfo(theMessageType.Notice, UIGlobal.GetMessageStr(1081), null);
			return;
		}
		
		UIPlayerGlobal.ActiveInviter(InviteLab.text);
	}

	void OnClickGetGold()
	{
		// Claim clicks with a zero or negative balance are ignored silently, sound included.
		if(UIPlayerGlobal.InviteGold > 0)
		{
			UIGlobal.PlaySE(300001);
			UIPlayerGlobal.GetInviteGold();
		}
	}

	void OnClickGetCash()
	{
		if(UIPlayerGlobal.InviteCash > 0)
		{
			UIGlobal.PlaySE(300001);
			UIPlayerGlobal.GetInviteCash();
		}
	}

	void OnClickInviter()
	{
		// The input window opens only while no inviter is set; once one exists the click does
		// nothing.
		if(string.IsNullOrEmpty(UIPlayerGlobal.InviterName))
		{
			UIGlobal.PlaySE(300001);
			UIGlobal.GameShowCommonInputWindow(string.Empty, UIGlobal.GetMessageStr(1079), OnWriteInviterDone);
		}
	}
	
	void OnWriteInviterDone(string code)
	{
		// Only fills the label; submitting still needs OnClickActive.
		InviteLab.text = code;
	}
	
	/// <summary>
	/// Public, and the instance is reachable through UIPlayerGlobal.spreadgame, so the panel can be
	/// refreshed from outside after balances or codes change.
	/// </summary>
	public void UpdateSpreadInfo()
	{
		UIPlayerGlobal.UpdateHeadTip();
		if(UIPlayerGlobal.InviteCash > 0)
		{
			GetCashBtn.SetActive(true);
		}
		else
		{
			GetCashBtn.SetActive(false);
		}

		if(UIPlayerGlobal.InviteGold > 0)
		{
			GetGoldBtn.SetActive(true);
		}
		else
		{
			GetGoldBtn.SetActive(false);
		}
		
		CodeLab.text = UIPlayerGlobal.InviteCode;
		GoldLab.text = UIPlayerGlobal.InviteGold.ToString();
		CashLab.text = UIPlayerGlobal.InviteCash.ToString();
		InviteLab.text = UIPlayerGlobal.InviterName;

		// With no code yet, the get-code button is offered; once a code exists, share replaces it.
		if(string.IsNullOrEmpty(UIPlayerGlobal.InviteCode))
		{
			GetCodeBtn.SetActive(true);
			ShareBtn.SetActive(false);
		}
		else
		{
			GetCodeBtn.SetActive(false);
			ShareBtn.SetActive(true);
		}

		// The activate area is shown only while no inviter has been recorded.
		if(string.IsNullOrEmpty(UIPlayerGlobal.InviterName))
		{
			ActiveObj.SetActive(true);
		}
		else
		{
			ActiveObj.SetActive(false);
		}
	}
	#endregion
}
