/*
 * The player's own goods in a trade. Money is read from the player's data when built, and
 * UpdateMoney writes it back to the Base value. The head image is loaded from the head image path
 * formatted with the player tag. The filter hides every item when there are no favourites;
 * otherwise every item the base filter accepts is shown.
 */
using Fenratro.Data;
using UnityEngine;

namespace Fenratro.UI
{
	public class PlayerStoreInventoryController : CharacterStoreInventoryContorller
	{
		private Sprite headimage;

		public Sprite HeadImage
		{
			get
			{
				return headimage;
			}
		}

		public PlayerStoreInventoryController(Inventory model, params IView<Inventory>[] view) : base(model, view)
		{
			Money = Game.PlayData.Player.Data[CharacterProperty.Money].Value;

			string path = string.Format(GameConfig.HeadImagePath, GameConfig.PlayerTag);
			Sprite image = Game.Resource.Load<Sprite>(path);
			// A failed load leaves HeadImage null.
			if (image != null)
			{
				headimage = image;
			}
			else
			{
				headimage = null;
			}
		}

		/* 覆寫過濾器，對方對該物品有意願購買才能選 */
		protected override bool Filter(InventoryEx itemEx)
		{
			bool isBase = base.Filter(itemEx);
			if (isBase)
			{
				//和npc的狀況不一樣，是要沒有我的最愛才不能交易
				if (favorites.Count == 0)
				{
					// Unlike the NPC side, having no favourites means nothing can be traded.
					return false;
				}

				// 最愛的大類以上都是
				if (favorites[itemEx.Item.Type] > 0)
				{
					return true;
				}
				int parentType = (int)itemEx.Item.Type / 100;
				if (favorites[(InventoryType)parentType] > 0)
				{
					return true;
				}
				return true;
			}
			return isBase;
		}

		/* price */

		public override int Price(InventoryEx itemEx)
		{
			// Positive sell price, the opposite sign of the player selection side.
			return ComputePrice(itemEx, itemEx.Item.SellPrice);
		}

		public override void Transaction(int value)
		{
			base.Transaction(value);
		}

		/* money */

		public void UpdateMoney()
		{
			// Persists the trade result; Transaction alone only changes the local Money.
			Game.PlayData.Player.Data[CharacterProperty.Money].Base = Money;
		}
	}
}
