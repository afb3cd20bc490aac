/*
 * Staging area for items the player offers to sell, priced as the negated discounted sell price so
 * each pick lowers the running total.
 */
using Fenratro.Data;

namespace Fenratro.UI
{
	public class PlayerSelectInventoryController : CharacterSelectInvnetoryController
	{
		/* init */

		public PlayerSelectInventoryController(Inventory model, params IView<Inventory>[] view) : base(model, view)
		{
		}

		/* price */

		public override int Price(InventoryEx itemEx)
		{
			return -ComputePrice(itemEx, itemEx.Item.SellPrice);
		}
	}
}
