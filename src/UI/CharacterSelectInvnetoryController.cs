/*
 * Abstract base for the staging area that holds the items picked for a pending trade, where every
 * item is selectable and selection price changes add straight into Money. Committing with
 * Transaction hands each staged item to the other side through AddToOtherSide and then empties the
 * area. Closing instead returns each staged item through the inherited AddItemToOpposite callback
 * before the base close runs.
 */
using System;
using Fenratro.Data;
using UnityEngine;

namespace Fenratro.UI
{
	/// <summary>
	/// 與交易角色的背包介面
	/// </summary>
	/// <seealso cref="Fenratro.UI.StoreInventoryController" />
	public abstract class CharacterSelectInvnetoryController : StoreInventoryController
	{
		public Action<InventoryEx, int> AddToOtherSide;

		/* init */

		public CharacterSelectInvnetoryController(Inventory model, params IView<Inventory>[] view) : base(model, view)
		{
		}

		/* 因為暫存格物品都是可以是選的，所以過濾要設全 true */

		protected override bool Filter(InventoryEx itemEx)
		{
			return true;
		}

		/* money */

		protected override void ChangSelectMoney(int value) => Money += value;

		/* transaction */

		public bool CheckCount()
		{
			// True when at least one item is staged, so an empty selection can be told apart
			// before a trade.
			if (Model.Count > 0)
				return true;
			else
				return false;
		}

		/// <summary>
		/// 正常物品的返回機制
		/// </summary>
		public override void OnClose()
		{
			for (int i = 0; i < Model.Count; i++)
			{
				// Each staged stack goes back with its full count; Model itself is not cleared
				// here.
				AddItemToOpposite?.Invoke(Model[i], Model[i].Count);
			}
			base.OnClose();
		}

		/// <summary>
		/// 如果交易成功，則使物品出現另一邊的inventoryView
		/// </summary>
		public virtual void Transaction()
		{
			for (int i = 0; i < Model.Count; i++)
			{
				Model[i].IsNew = false;
				// Hands each stack over with its whole count after clearing its IsNew flag.
				AddToOtherSide?.Invoke(Model[i], Model[i].Count);
			}
			// Clearing only after the loop matters, since the loop reads Model[i]; Money is reset
			// so the next selection starts from zero.
			Model.Clear();
			Money = 0;

			//因為不會增減空格，所以只要更新inventory
			UpdateInventoryView();
		}
	}
}
