namespace Game{
	using GUIGlobal;
	using GameUI;
	
	/// <summary>
	/// 英雄列表 (大厅): 免费英雄与已拥有的英雄, 登录后服务器发来 (购买后的单个英雄见 HandlePlayerAddHero)
	/// </summary>
	public partial class GameNetwork{
		
		/// <summary>
		/// 15031 本周免费英雄: [byte 数量] 然后每个 [ushort HeroID]
		/// </summary>
		void HandleFreeHeros(){
			for(int i = 0; i < UIRoomGlobal.FreeHeros.Length; i++){
				UIRoomGlobal.FreeHeros[i] = 0;
			}
			int count = netMessage.GetInt8(4);
			for(int i = 0; i < count; i++){
				ushort heroID = (ushort)netMessage.GetInt16(5 + i * 2);
				if(heroID < UIRoomGlobal.FreeHeros.Length){
					UIRoomGlobal.FreeHeros[heroID] = (byte)heroID;
				}
			}
			UpdatePlayerCanChooseHero();
			UIGlobal.GameUpdatePersonalHeroList();
		}
		
		/// <summary>
		/// 15033 已拥有的英雄和皮肤及其期限: [byte 数量] 然后每个 [ushort HeroID][byte 剩余天数, 255 永久]; HeroID >= 256 为皮肤
		/// </summary>
		void HandleOwnHerosLife(){
			int count = netMessage.GetInt8(4);
			for(int i = 0; i < count; i++){
				ushort heroID = (ushort)netMessage.GetInt16(5 + i * 3);
				byte life = netMessage.GetInt8(7 + i * 3);
				if(heroID < 256){
					UIRoomGlobal.BuyHeros[heroID] = (byte)heroID;
					UIRoomGlobal.BuyHerosLife[heroID] = life;
				}else{
					HeroSkinInfo skinData;
					if(UIGlobal.AllTYHeroSkins.TryGetValue(heroID, out skinData) && !skinData.IsOwn){
						skinData.IsOwn = true;
						skinData.UsefulDay = life;
						UIPlayerGlobal.TheOwnHeroSkin += 1;
					}
				}
			}
			UpdatePlayerCanChooseHero();
			UIGlobal.GameUpdatePersonalHeroList();
		}
	}
}
