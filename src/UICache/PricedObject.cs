/*
 * Adds game-coin and virtual-coin price fields to BaseObject.
 */
namespace UICache
{
	public class PricedObject : BaseObject
	{
		public int GameCoin;
		public int VirtualCoin;

		public PricedObject()
		{
		}
	}
}
