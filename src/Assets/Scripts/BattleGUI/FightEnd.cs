/*
 * Builds and drives the end-of-match statistics screen. Start first sets the flags for judge mode,
 * replay and tutorial, stops any recording (saving it for some matches), then fills both panels
 * through UpdateEndStatistics and registers itself in GUIGlobal.UIGlobal.fightend until OnDestroy
 * clears it. Player rows are slots 0–9 that mirror allPlayerInfoUI. The friend/guild and report
 * dialogs find their row by parsing the parent object's name, and keep that index in ClickIndex or
 * SeleIndex for the confirm handler to read later. ArmyHeroInfo only holds UI references and has
 * no behaviour.
 */
using UnityEngine;
using System;

public class FightEnd : MonoBehaviour
{
	public UISprite LeftMark;
	public UISprite RightMark;
	public UISprite IsWinFlag;
	public GameObject BaseInfoPanel;
	public UILabel LeftTotleKill;
	public UILabel RightTotleKill;
	public UILabel GameTime;
	public GameObject DetailInfoPanel;
	public UILabel BackBtnLabel;
	public UILabel battleID;//战斗ID
	/// <summary>
	/// Slot i shows allPlayerInfoUI[i]; UpdateEndStatistics walks exactly 10 slots, so this array
	/// needs at least 10 assigned entries.
	/// </summary>
	public GameObject[] PlayerBaseArray=new GameObject[10];
	/// <summary>
	/// Detail-panel rows, indexed the same way as PlayerBaseArray.
	/// </summary>
	public GameObject[] PlayerDetailArray=new GameObject[10];
	public UIGrid L_B_grid;//左边玩家表格
	public UIGrid	R_B_grid;//右边玩家表格
	public UIGrid L_D_grid;
	public UIGrid R_D_grid;
	
	public UILabel RewardEXP;//奖励战队经验
	public UILabel RewardMoney;//奖励金钱
	public UILabel RewardSword;//奖励橘色魔石
	public GameObject ReportPanel;
	public UIToggle OnHook;
	public UIToggle SendKill;
	public CommonAlert ReportAlert;
	public GameObject RelationPanel;//加好友，加公会面板
	public UIButton RelationOkBtn;//关系面板的确定按钮
	public UIToggle AddFriend;//加好友开关
	public UIToggle InviteGuild;//公会公会开关
	public CommonAlert RelationAlert;
	
	/// <summary>
	/// Per-slot flags set when a friend request is sent from this screen. UpdateEndStatistics
	/// resets them, and UpdateRelationPanel reads them to grey out a repeat request.
	/// </summary>
	private bool[] AddedFriend = new bool[10];	
	private bool[] InvitedGuild = new bool[10];	
	/// <summary>
	/// Slot picked in OnClickRelation; UpdateRelationPanel and OnClickComfirmRelation both read it,
	/// so confirming acts on the row clicked last.
	/// </summary>
	private int ClickIndex = new int();
	/// <summary>
	/// Indexed by SeleIndex; the entry is hidden once a report for that slot is sent.
	/// </summary>
	public GameObject[] ReportBtn=new GameObject[10];

	public UILabel AddLab;//关系面板添加好友、添加
	public UILabel InviteLab;//好友面板的公会关系标签
	public UISprite AddCheckSp;//加好友图标状态
	public UISprite InviteCheckSp;//公会图标状态
	private string ChoosePalyerName="";//被选择的玩家
	/// <summary>
	/// Set by OnClickReportPlayer and read later by OnClickConfirmReport.
	/// </summary>
	private int SeleIndex = new int();//被选择的下标
	private GameObject WinFBIcon;
	/// <summary>
	/// Cleared for judges and replays; UpdateEndStatistics reads it to show or hide report buttons,
	/// so it must be settled before that call in Start.
	/// </summary>
	private bool isReportShow = true;//匿名对局模式则不显示玩家详细信息
	// Use this for initialization
	void Start ()
	{
		// Judge viewers get no battle-view overlay, no loot screen and no report buttons.
		if (GUIGlobal.UIGlobal.IsJudge == true)
		{
			//关闭显示战圏
			GUIGlobal.UIWatchGlobal.myWatchScene.CloseBattleAllView();
			//不出现战利品界面
			GUIGlobal.UIGlobal.IsShowBattleGets = false;
			isReportShow = false ;
		}
		else
		{
			// Later checks for replay and tutorial can still turn this back off, so their order
			// after this line matters.
			GUIGlobal.UIGlobal.IsShowBattleGets = true ;
		}
		//回放时
		if(GameRecorder.Playing)
		{
			//不出现战利品界面
			GUIGlobal.UIGlobal.IsShowBattleGets = false;   
			isReportShow = false;
		}		
		RelationPanel.SetActive(false);
		ReportPanel.SetActive(false);
		// While a tutorial step is in progress, the loot screen stays off even for a normal
		// player.
		if (GUIGlobal.UIGuiderGlobal.Progress != GUIGlobal.GuiderProgress.GUIDER_NONE)
		{
			GUIGlobal.UIGlobal.IsShowBattleGets = false;
		}

		// A recording is always stopped here. It is saved only for map IDs up to 2, for a
		// non-judge who holds a hero position of 0 or more.
		if (GameRecorder.Recording)
		{
			//停止录像
			GameRecorder.StopRecord();
			//游戏结束时，立刻保存对局视频
			if (GUIGlobal.UIGlobal.MapID <= 2 && GUIGlobal.UIGlobal.IsJudge == false && GUIGlobal.UIRoomGlobal.MyHeroPosition >= 0 )
			{
				// Shows a loading display that RecordSaveFinish removes when the asynchronous save
				// calls back.
				GUIGlobal.UIGlobal.GameShowRoundLoad();
				GameRecorder.SaveToTempVideo(RecordSaveFinish);
			}
		}
		BackBtnLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1043);
		DetailInfoPanel.SetActive(false);
		// Runs after isReportShow has its final value, because row setup depends on it.
		UpdateEndStatistics(GUIGlobal.UIGlobal.IfOurWin);
		if (GUIGlobal.UIGlobal.IfOurWin)
		{
			GUIGlobal.UIGlobal.PlaySE(38);
		}
		else
			GUIGlobal.UIGlobal.PlaySE(39);

		//非马来版不显示
		if (GameMain.shared.AreaVersion != GUIGlobal.VersionsID.Versions_Malaysia || GUIGlobal.UIGlobal.IfOurWin == false)
		{
			WinFBIcon = GameObject.Find("WinFBIcon");
			if (WinFBIcon != null)
				WinFBIcon.SetActive(false);
		}

		// Lets other UI code reach this screen; OnDestroy resets it to null.
		GUIGlobal.UIGlobal.fightend = this;

		battleID.text=GUIGlobal.UIGlobal.batlleID.ToString();//显示战斗ID

		//战斗结束界面宽度适配屏幕
		GUIGlobal.UIGlobal.changeScene.SetUIRootFit( true, true );
	}

	/// <summary>
	/// Completion callback handed to SaveToTempVideo; it ends the loading display started in Start.
	/// </summary>
	void RecordSaveFinish()
	{
		GUIGlobal.UIGlobal.GameLoadEnd();
		Debug.Log("ShowButton");
	}

	/// <summary>
	/// Swaps between summary and detail panels. The back button label follows: message 1044 while
	/// details show, 1043 for the summary.
	/// </summary>
	private void OnClickShowDetail()//点击显示详细或概要信息按钮
	{
		GUIGlobal.UIGlobal.PlaySE(300001);

		if (BaseInfoPanel.activeSelf == true)
		{
			//显示详情信息
			BaseInfoPanel.SetActive(false);
			BackBtnLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1044);
			DetailInfoPanel.SetActive(true);
		}
		else
		{
			//显示概要信息
			BaseInfoPanel.SetActive(true);
			BackBtnLabel.text = GUIGlobal.UIGlobal.GetMessageStr(1043);
			DetailInfoPanel.SetActive(false);
		}
	}

	private void OnClickWinFBIcon()
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		// The callback is assigned before Share so the share result is routed to
		// OnShareWinGameDone.
		SDKManager.CIBFacebookShare = GUIGlobal.UIGlobal.OnShareWinGameDone;
		SDKManager.Share(3, GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.PlayerNickName, string.Empty);
	}

	void Update ()
	{

	}

	/// <summary>
	/// Closes the in-fight UI, then fills score, time, win/lose marks and every player row in both
	/// panels.
	/// </summary>
	public void UpdateEndStatistics(bool isOurWin)//更新游戏结束界面统计信息
	{
		//隐藏游戏内所有UI
		GUIGlobal.UIGlobal.fightingscene.CloseFightingAllUI(false);
		if (GUIGlobal.UIGlobal.fightingMainMenu != null)
			GUIGlobal.UIGlobal.fightingMainMenu.CloseUI();
		if (GUIGlobal.UIGlobal.IsJudge == true)
		{
			// A judge sees fixed sides: camp 1 puts MyScore on the left, any other camp swaps
			// them. Non-judges always see their own score on the left.
			if (Game.GameGloble.ActorData.Camp == 1)//蓝方
			{
				LeftTotleKill.text = GUIGlobal.UIGlobal.MyScore.ToString();
				RightTotleKill.text = GUIGlobal.UIGlobal.OtherScore.ToString();
			}
			else
			{
				LeftTotleKill.text = GUIGlobal.UIGlobal.OtherScore.ToString();
				RightTotleKill.text = GUIGlobal.UIGlobal.MyScore.ToString();
			}
		}
		else//非裁判
		{
			LeftTotleKill.text = GUIGlobal.UIGlobal.MyScore.ToString();
			RightTotleKill.text = GUIGlobal.UIGlobal.OtherScore.ToString();
		}
		// Minutes and seconds from a total in seconds; seconds are not zero-padded, e.g. 605 gives
		// "10:5".
		GameTime.text = GUIGlobal.UIGlobal.GameTime / 60 + ":" + (GUIGlobal.UIGlobal.GameTime % 60);

		if (isOurWin)
		{
			LeftMark.spriteName = "WinMark";
			RightMark.spriteName = "LoseMark";
			IsWinFlag.spriteName = "WinFlag";
		}
		else
		{
			LeftMark.spriteName = "LoseMark";
			RightMark.spriteName = "WinMark";
			IsWinFlag.spriteName = "LoseFlag";
		}
		// A null entry hides both rows for that slot. The friend/guild flags for every slot start
		// out cleared.
		for (int i = 0; i < 10; i++)
		{
			AddedFriend[i] = false;
			InvitedGuild[i] = false;
			GUIGlobal.AllPlayersInfo curInfo = GUIGlobal.UIGlobal.allPlayerInfoUI[i];
			if (curInfo != null)
			{	
				PlayerDetailArray[i].SetActive(true);
				PlayerBaseArray[i].SetActive(true);
				// Child objects are looked up by name, so each row prefab needs these exact child
				// names.
				UISprite m_Head = PlayerBaseArray[i].transform.FindChild("HeroIcon").GetComponent<UISprite>();
				UILabel m_PlayerName = PlayerBaseArray[i].transform.FindChild("PlayerName").GetComponent<UILabel>();
				UILabel m_Money = PlayerBaseArray[i].transform.FindChild("MoneyLabel").GetComponent<UILabel>();
				UILabel m_Kill = PlayerBaseArray[i].transform.FindChild("KillLabel").GetComponent<UILabel>();
				UILabel m_Die = PlayerBaseArray[i].transform.FindChild("DieLabel").GetComponent<UILabel>();
				UILabel m_Assist = PlayerBaseArray[i].transform.FindChild("AssistLabel").GetComponent<UILabel>();
				UILabel m_Creep = PlayerBaseArray[i].transform.FindChild("CreepLabel").GetComponent<UILabel>();
				GameObject m_AddFriend = PlayerBaseArray[i].transform.FindChild("AddFriend").gameObject;
				GameObject m_ReportPalyer = PlayerBaseArray[i].transform.FindChild("ReportPlayer").gameObject;
				UISprite m_MVP = PlayerBaseArray[i].transform.FindChild("MVP").GetComponent<UISprite>();
				
				UISprite m_Head2 = PlayerDetailArray[i].transform.FindChild("HeroIcon").GetComponent<UISprite>();
				UILabel m_PlayerName2 = PlayerDetailArray[i].transform.FindChild("PlayerName").GetComponent<UILabel>();
				UILabel m_Kill2 = PlayerDetailArray[i].transform.FindChild("KillLabel").GetComponent<UILabel>();
				UILabel m_Die2 = PlayerDetailArray[i].transform.FindChild("DieLabel").GetComponent<UILabel>();
				UILabel m_Assist2 = PlayerDetailArray[i].transform.FindChild("AssistLabel").GetComponent<UILabel>();
				UILabel m_Lv = PlayerDetailArray[i].transform.FindChild("PlayerLv").GetComponent<UILabel>();
				
				// Atlas and sprite names come from the hero ID, e.g. hero 12 uses atlas "Head12"
				// and sprite "Hero12". A missing atlas hides both icons instead of showing a wrong
				// one.
				UIAtlas m_HeroIconAtlas = GUIGlobal.PublicUI.GetAtlas("Head" + curInfo.HeroID);
				
				if (m_HeroIconAtlas != null)
				{
					m_Head2.enabled = true;
					m_Head.enabled = true;
					m_Head2.atlas = m_HeroIconAtlas;
					m_Head2.spriteName = "Hero" + curInfo.HeroID;
					m_Head.atlas = m_HeroIconAtlas;
					m_Head.spriteName = "Hero" + curInfo.HeroID;
				}
				else
				{
					m_Head2.enabled = false;
					m_Head.enabled = false;
				}
				// GameMvpSeat is compared after subtracting 1, e.g. GameMvpSeat 3 marks the player
				// with SeatID 2. Only the 3v3 and 5v5 single modes show a marker.
				if (curInfo.SeatID == GUIGlobal.UIGlobal.GameMvpSeat - 1)//MVP标记
				{
					m_MVP.enabled = true;
					if (GUIGlobal.UIGlobal.LastGameModel == GUIGlobal.MatchingType.PVP_3V3_Single)
						m_MVP.spriteName = "MVP3v3";
					else if (GUIGlobal.UIGlobal.LastGameModel == GUIGlobal.MatchingType.PVP_5V5_Single)
						m_MVP.spriteName = "MVP5v5";
					else
					{
						m_MVP.enabled = false;
					}
				}
				else
				{
					m_MVP.enabled = false;
				}

				m_PlayerName.text = curInfo.HeroName;
				m_PlayerName2.text = curInfo.HeroName;
				m_Money.text = curInfo.Money + "";
				m_Kill.text = curInfo.KillNum + "";
				m_Kill2.text = curInfo.KillNum + "";
				m_Die.text = curInfo.DieNum + "";
				m_Die2.text = curInfo.DieNum + "";
				m_Assist.text = curInfo.HelpAttack + "";
				m_Assist2.text = curInfo.HelpAttack + "";
				m_Creep.text = curInfo.KillSoldiers + "";
				m_Lv.text = curInfo.HeroLv + "";
				// The local player's row is found by matching hero name and shown in green.
				if (curInfo.HeroName == GUIGlobal.UIGlobal.heroProperty.Name)
				{
					m_PlayerName.color = Color.green;
					m_PlayerName2.color = Color.green;
				}
				//是否显示使用此模式则不显示加好友和举报按钮
				if (curInfo.IsAI || curInfo.HeroName == GUIGlobal.UIGlobal.heroProperty.Name)
				{
					m_AddFriend.SetActive(false);
					m_ReportPalyer.SetActive(false);
				}
				else
				{
					m_AddFriend.SetActive(true);
					if(isReportShow)
						 m_ReportPalyer.SetActive(true);
					else
						m_ReportPalyer.SetActive(false);
				}
				// Six equipment slots map to children "0Equip" to "5Equip". A positive item ID
				// becomes the sprite name; zero or below hides the icon.
				for (int j = 0; j < 6; j++)
				{
					UISprite m_Icon = PlayerDetailArray[i].transform.FindChild(j.ToString() + "Equip").GetComponent<UISprite>();
					if (curInfo.Equips[j] > 0)
					{
						m_Icon.enabled = true;
						m_Icon.spriteName = curInfo.Equips[j].ToString();
					}
					else
					{
						m_Icon.enabled = false;
					}
				}
			}
			else
			{
				PlayerDetailArray[i].SetActive(false);
				PlayerBaseArray[i].SetActive(false);
			}
		}
		// Runs after all SetActive calls so each grid closes the gaps left by hidden rows.
		L_B_grid.Reposition();
		R_B_grid.Reposition();
		L_D_grid.Reposition();
		R_D_grid.Reposition();
	}
	
	//点击关系
	public void OnClickRelation(GameObject sender)
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		// The first three characters of the parent name give the slot, e.g. "003..." gives 3, so
		// the name needs at least three characters. A failed parse sets ClickIndex to 0 and opens
		// nothing.
		if (int.TryParse(sender.transform.parent.name.Substring(0, 3), out ClickIndex) == true)
		{
			if (GUIGlobal.UIGlobal.allPlayerInfoUI[ClickIndex] != null)
			{
				ChoosePalyerName = GUIGlobal.UIGlobal.allPlayerInfoUI[ClickIndex].HeroName;
				UpdateRelationPanel();
			}
		}
	}
	
	//加好友公会面板
	private void UpdateRelationPanel()
	{
		// Friend option: already a friend (message 325) or requested on this screen (326) disables
		// it; otherwise it starts checked (324).
		if (GUIGlobal.UIGlobal.allPlayerInfoUI[ClickIndex].IsFriend == true)
		{
			AddFriend.value	= false;
			AddFriend.enabled = false;
			AddCheckSp.alpha = 0;
			//添加好友灰色
			if (AddLab != null)
			{
				AddLab.text = GUIGlobal.UIGlobal.GetMessageStr(325);
				AddLab.color = GUIGlobal.UIColorGlobal.GrayColor;
			}
		}
		else if(AddedFriend[ClickIndex] == true)//已添加的
		{
			AddFriend.value	= false;
			AddFriend.enabled = false;
			AddCheckSp.alpha = 0;
			if (AddLab != null)
			{
				AddLab.text = GUIGlobal.UIGlobal.GetMessageStr(326);
				AddLab.color = GUIGlobal.UIColorGlobal.GrayColor;
			}
		}
		else//可添加
		{
			AddFriend.value = true;
			AddFriend.enabled = true;
			AddCheckSp.alpha = 1;
			if (AddLab != null)
			{
				AddLab.text = GUIGlobal.UIGlobal.GetMessageStr(324);
				AddLab.color = GUIGlobal.UIColorGlobal.WhiteColor;
			}
		}
		// Guild invites need rank VCM or above; a lower rank, or an invite already sent for this
		// slot, disables the option.
		if (GUIGlobal.UIPlayerGlobal.TheHallPersonalInfo.FactionPost < GUIGlobal.FactionMemberPost.VCM)//不是会长或副会长
		{
			InviteGuild.value = false;
			InviteGuild.enabled = false;
			InviteCheckSp.alpha =0;
			if (InviteLab != null)
			{
				InviteLab.text = GUIGlobal.UIGlobal.GetMessageStr(327);
				InviteLab.color = GUIGlobal.UIColorGlobal.GrayColor;
			}
		}
		else if(InvitedGuild[ClickIndex] == true)//已邀请的
		{
			InviteGuild.value = false;
			InviteGuild.enabled = false;
			InviteCheckSp.alpha =0;
			if (InviteLab != null)
			{
				InviteLab.text = GUIGlobal.UIGlobal.GetMessageStr(328);
				InviteLab.color = GUIGlobal.UIColorGlobal.GrayColor;
			}
		}
		else//可邀请
		{
			// The guild option starts checked only when the friend option is not, so a new player
			// defaults to the friend request alone.
			InviteGuild.value	=	!AddFriend.value;
			InviteGuild.enabled = true;
			InviteCheckSp.alpha =InviteGuild.value?1:0;
			if (InviteLab != null)
			{
				InviteLab.text = GUIGlobal.UIGlobal.GetMessageStr(327);
				InviteLab.color = GUIGlobal.UIColorGlobal.WhiteColor;
			}
		}
		// OK state is computed before the dialog opens, so it matches the preset toggles.
		UpdateOkStatus();
		RelationAlert.OpenMessageWindow();
	}
	//点击开关
	private void OnClickToggle()
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		// Each toggle change rechecks whether OK may be pressed.
		UpdateOkStatus();
	}
	//更新加好友公会按钮状态
	private void UpdateOkStatus()
	{
		// OK is usable when at least one option is checked; its "Label" child, if present, turns
		// white or gray to match.
		if (InviteGuild.value  == true || AddFriend.value == true)
		{
			RelationOkBtn.enabled = true;
			if (RelationOkBtn.gameObject.transform.FindChild("Label") != null)
			{
				RelationOkBtn.gameObject.transform.FindChild("Label").GetComponent<UILabel>().color = GUIGlobal.UIColorGlobal.WhiteColor;
			}
		}
		else
		{
			RelationOkBtn.enabled = false;
			if (RelationOkBtn.gameObject.transform.FindChild("Label") != null)
			{
				RelationOkBtn.gameObject.transform.FindChild("Label").GetComponent<UILabel>().color = GUIGlobal.UIColorGlobal.GrayColor;
			}
		}
	}
	//点击取消加好友公会
	private void OnClickCancelRelation()
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		RelationAlert.CloseMessageWindow();	
	}
	//点击确定加好友公会
	private void OnClickComfirmRelation()
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		//邀请好友
		if (AddFriend.value == true)
		{
			AddedFriend[ClickIndex] = true;
			GUIGlobal.UIFriendGlobal.GUIOnClickAddFriend(ChoosePalyerName);
		}
		//邀请加入公会
		if (InviteGuild.value == true)
		{
			InvitedGuild[ClickIndex] = true;
			GUIGlobal.UIGuildGlobal.GUIOnApplyPlayerJoinFaction(ChoosePalyerName);
		}
		RelationAlert.CloseMessageWindow();
	}
	
	//点击举报
	private void OnClickReportPlayer(GameObject sender)
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		// Same name-prefix parsing as OnClickRelation, plus a bounds and null check. The dialog
		// opens with the idle option checked and the random-kill option cleared.
		if (int.TryParse(sender.transform.parent.name.Substring(0, 3), out SeleIndex) == true 
		    && SeleIndex < GUIGlobal.UIGlobal.allPlayerInfoUI.Length
		    && GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex] != null)
		{
			ReportAlert.OpenMessageWindow();
			OnHook.value = true;
			SendKill.value = false;
		}
	}
	//点击确定举报
	private void OnClickConfirmReport()
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		// The dialog closes before the choice is read; the toggle values keep their state.
		ReportAlert.CloseMessageWindow();
		//如果挂机
		if (OnHook.value == true)
		{
			ReportBtn[SeleIndex].SetActive(false);
			GUIGlobal.UIGlobal.UIReportPlayer(1, GUIGlobal.UIGlobal.heroProperty.Name, GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].HeroName, GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].HeroLv, GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].Money,
			                        (byte)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].KillNum, (byte)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].DieNum, (byte)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].HelpAttack, (ushort)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].KillSoldiers,
			                        (ushort)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].Equips[0], (ushort)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].Equips[1], (ushort)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].Equips[2], (ushort)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].Equips[3],
			                        (ushort)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].Equips[4], (ushort)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].Equips[5]);
		}
		//如果乱杀
		else if (SendKill.value == true)
		{
			ReportBtn[SeleIndex].SetActive(false);
			GUIGlobal.UIGlobal.UIReportPlayer(2, GUIGlobal.UIGlobal.heroProperty.Name, GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].HeroName, GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].HeroLv, GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].Money,
			                        (byte)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].KillNum, (byte)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].DieNum, (byte)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].HelpAttack, (ushort)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].KillSoldiers,
			                        (ushort)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].Equips[0], (ushort)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].Equips[1], (ushort)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].Equips[2], (ushort)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].Equips[3],
			                        (ushort)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].Equips[4], (ushort)GUIGlobal.UIGlobal.allPlayerInfoUI[SeleIndex].Equips[5]);
		}
		//都未选择
		else
		{
			// With neither option checked, nothing is sent and message 1064 is shown.
			GUIGlobal.UIGlobal.GUIOnStringAnima(GUIGlobal.UIGlobal.GetMessageStr(1064));
		}
	}
	//点击取消举报
	private void OnClickCancelReport()
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		ReportAlert.CloseMessageWindow();
		// Cancelling shows the same message 1064 as confirming with nothing chosen.
		GUIGlobal.UIGlobal.GUIOnStringAnima(GUIGlobal.UIGlobal.GetMessageStr(1064));
	}

	private void OnLeaveStatistics() // 离开战绩结算
	{
		GUIGlobal.UIGlobal.PlaySE(300001);
		
		// Video playback mode leaves through the video exit; otherwise the normal post-match exit
		// runs. The screen is then hidden either way.
		if (GUIGlobal.UIVideoGlobal.IsVidoeType == true)
		{
			GUIGlobal.UIVideoGlobal.GUIOnOutPlayVideo();
		}
		else
		{
			GUIGlobal.UIGlobal.GUIOnLeaveFightEndStatistics();
		}

		gameObject.SetActive(false);                                //游戏结束界面
    }

	private void OnClickOnceMore() // 再来一局
	{
	}
	
	private void OnDestroy()
	{
		// Clears the global reference set in Start and switches the camera type back.
		GUIGlobal.UIGlobal.fightend = null;
		GUIGlobal.UIGlobal.changeScene.SetCameraType(true);
	}
}

/// <summary>
/// Plain holder of UI references for one hero entry: head, level, HP slider, death effect,
/// countdown and offline marker.
/// </summary>
public class ArmyHeroInfo
{
	public GameObject InsObj;
	public UISprite HeroHead;
	public UILabel HeroLv;
	public UISlider HeroHp;
	public UISlider HeroDieEffect;
	public UILabel HeroDieCountDown;
	public UISprite HeroUnLine;
}
