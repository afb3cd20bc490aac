/*
 * Abstract base for one character's own goods in an NPC shop or a trade. Money changes from a
 * selection are not kept here but forwarded through OnOppositeMoneyChange. Transaction takes the
 * value from this side's Money and passes the same value to the other side through
 * ChangeOtherSideMoney. Every view refresh rebuilds filterInventory so favourite items come first,
 * keeping their relative order, and then pads it with null cells again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenratro.UI
{
	/// <summary>
	/// 用於npc的商店介面, 也可以用於交易用的介面
	/// </summary>
	/// <seealso cref="Fenratro.UI.StoreInventoryController" />
	public abstract class CharacterStoreInventoryContorller : StoreInventoryController
	{
		public Action<int> OnOppositeMoneyChange; //交易金額變動時
		public Action<int> ChangeOtherSideMoney;  //改變對方的錢

		public CharacterStoreInventoryContorller(Data.Inventory model, params IView<Data.Inventory>[] view) :
			base(model, view)
		{
		}

		protected override void ChangSelectMoney(int value)
		{
			OnOppositeMoneyChange?.Invoke(value);
		}

		/// <summary>
		/// 將物品價格以對方的錢進行交換
		/// </summary>
		/// <param name="value"></param>
		public virtual void Transaction(int value)
		{
			Money -= value;
			ChangeOtherSideMoney?.Invoke(value);
		}

		public override void UpdateInventoryView(string id = "", int lastValue = 0, int value = 0)
		{
			base.UpdateInventoryView(id, lastValue, value);
			DoOrder();
		}

		/// <summary>
		/// 依照我的最愛排序
		/// </summary>
		private void DoOrder()
		{
			List<Data.InventoryEx> tempFavorite = new List<Data.InventoryEx>();
			List<Data.InventoryEx> tempNotFavorite = new List<Data.InventoryEx>();
			// Stops at the first null cell, treating it as the start of the padding that follows
			// the real items.
			foreach (var item in filterInventory)
			{
				if (item == null)
				{
					break;
				}
				if (IsFavoriteItem(item))
				{
					tempFavorite.Add(item);
				}
				else
				{
					tempNotFavorite.Add(item);
				}
			}
			// The list is rebuilt from the two temporary lists, favourites first, so favourite
			// items appear at the top.
			filterInventory.Clear();
			tempFavorite.ForEach(fitem =>
			{
				filterInventory.Add(fitem, fitem.Count);
			});
			tempNotFavorite.ForEach(nfitem =>
			{
				filterInventory.Add(nfitem, nfitem.Count);
			});
			// Clear removed the null padding too, so it is added back using the page and line
			// sizes before the view is told the new count.
			filterInventory.SupplementNull(OnePageCount(), OneLineCount());
			UpdateView?.Invoke(filterInventory.Count);
		}

		//既然我最愛是正的，那就改用複寫的方式
		protected override bool IsFavoriteItem(int idx)
		{
			//若角色沒有我的最愛，就全部取消
			if (favorites.Count == 0)
			{
				// With no favourites, the answer comes from the base rule instead of the favourite
				// lookup.
				return base.IsFavoriteItem(idx);
			}
			Data.InventoryEx itemEx = filterInventory[idx];
			return IsFavoriteItem(itemEx);
		}

		protected override bool IsFavoriteItem(Data.InventoryEx itemEx)
		{
			if (itemEx == null)
			{
				return false;
			}

			if (favorites.Count == 0)
			{
				// A character with no favourites treats every non-null item as a favourite.
				return true;
			}

			// 最愛的大類以上都是
			if (favorites[itemEx.Item.Type] > 0)
			{
				return true;
			}
			// The parent category is the type divided by 100, e.g. type 1203 gives 12, so a
			// positive favourite level on 12 makes every type from 1200 to 1299 count.
			int parentType = (int)itemEx.Item.Type / 100;
			if (favorites[(Data.InventoryType)parentType] > 0)
			{
				return true;
			}
			return false;
		}
	}
}
