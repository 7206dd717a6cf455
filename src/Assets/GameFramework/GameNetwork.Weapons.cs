namespace Game{
	using GUIGlobal;
	
	/// <summary>
	/// 武器 (大厅/房间): 玩家已拥有的武器, 购买武器后得到的武器 (购买 SendBuyWeapon 10053, 选用 SendSelectWeapon 10012)
	/// </summary>
	public partial class GameNetwork{
		
		/// <summary>
		/// 15035 已拥有的武器, 登录后服务器发来: [byte 数量] 然后每个 [ushort WeaponID]
		/// </summary>
		void HandleOwnWeapons(){
			UIWeaponGlobal.PlayerHaveAllWeapons.Clear();
			int count = netMessage.GetInt8(4);
			for(int i = 0; i < count; i++){
				UIWeaponGlobal.PlayerHaveAllWeapons.Add((ushort)netMessage.GetInt16(5 + i * 2));
			}
			UpdateWeaponShow();
		}
		
		/// <summary>
		/// 15054 得到一把武器 (购买后): [ushort WeaponID]
		/// </summary>
		void HandleAddWeapon(){
			ushort weaponID = (ushort)netMessage.GetInt16(4);
			if(!UIWeaponGlobal.PlayerHaveAllWeapons.Contains(weaponID)){
				UIWeaponGlobal.PlayerHaveAllWeapons.Add(weaponID);
			}
			UpdateWeaponShow();
		}
		
		/// <summary>正在显示武器的界面 (英雄信息/房间) 重新列出当前英雄的武器</summary>
		void UpdateWeaponShow(){
			if(UIWeaponGlobal.weapon == null){
				return;
			}
			if(UIGlobal.theHeroInfoViewControl != null){
				UIGlobal.theHeroInfoViewControl.CreateWeapon();
			}
			if(UIRoomGlobal.theGameRoom != null){
				UIRoomGlobal.theGameRoom.UpdateWeaponList();
			}
		}
	}
}
