namespace Game{
	using GUIGlobal;
	
	/// <summary>
	/// Facebook 邀请 (好友界面的邀请任务): 登录后服务器发来已邀请的好友数和各邀请奖励是否已领取
	/// </summary>
	public partial class GameNetwork{
		
		/// <summary>
		/// 15271 邀请信息: [ushort 已邀请好友数][byte 数量 n] 然后 n 个 [byte 邀请奖励已领取 1/0], 依 tb_awards 中 Class 6 的奖励顺序
		/// </summary>
		void HandleShareInfo(){
			UIFriendGlobal.ShareFriendNum = (ushort)netMessage.GetInt16(4);
			int count = netMessage.GetInt8(6);
			for(int i = 0; i < UIFriendGlobal.FbAwardFlag.Length; i++){
				UIFriendGlobal.FbAwardFlag[i] = i < count && netMessage.GetInt8(7 + i) != 0;
			}
		}
	}
}
