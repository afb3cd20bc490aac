/*
 * Steal screen over another character's items, where probabilitys holds one success chance in
 * percent for each cell index of filterInventory. Hovering always shows the chance, but the item
 * tip appears only at 50 or more. Below 50 the icon is shown as unknown. A click rolls once,
 * reports success with the index or failure, and always closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.UI
{
	/// <seealso cref="Fenratro.UI.InventoryController" />
	public class StealInventoryController : InventoryController
	{
		public Action<int> ShowProbability;
		public Action HideProbability;
		public Action<int> SuccessSteal;
		public Action FailSteal;
		public Action ExitSteal;
		public Action Close;

		List<int> probabilitys = new List<int>();

		public StealInventoryController(Data.Inventory model, List<int> itemProbabilitys, params IView<Data.Inventory>[] view) : base(model, view)
		{
			probabilitys = itemProbabilitys;
		}

		public override void SelectCell(UIScrollCellBase cell, int index)
		{
			var item = filterInventory[index];
			var rectTransform = cell.transform as RectTransform;
			if (item == null)
			{
				return;
			}
			// At 50% or more the item is treated as known, so its tip is shown.
			if (probabilitys[index] >= 50)
			{
				ShowTip?.Invoke(rectTransform, item);
			}
			ShowProbability?.Invoke(probabilitys[index]);
		}

		public override void ClickCell(int index)
		{
			var item = filterInventory[index];
			if (item == null)
			{
				return;
			}

			//計算機率
			int probability = probabilitys[index];
			System.Guid guid = Guid.NewGuid();
			// Reseeds the shared UnityEngine.Random state from a fresh Guid hash before each roll.
			UnityEngine.Random.InitState(guid.GetHashCode());
			// Range(0, 100) with ints gives 0 to 99, so a chance of 30 succeeds on 30 of 100
			// rolls, 100 always succeeds and 0 never does.
			int roll = UnityEngine.Random.Range(0, 100);

			//不確定的話這裡自己處理就好
			if (roll < probability)
			{
				SuccessSteal?.Invoke(index);
			}
			else
			{
				FailSteal?.Invoke();
			}
			// The screen closes after either outcome, so each opening allows a single attempt.
			Close?.Invoke();
		}

		public override void DeselectCell()
		{
			base.DeselectCell();
			// The probability display is hidden along with the base deselection.
			HideProbability?.Invoke();
		}

		protected override Sprite GetItemSprite(int index)
		{
			// Cells with no matching probability get no sprite.
			if (index > probabilitys.Count - 1)
			{
				return null;
			}
			//若機率不是確定的，那物品圖就是未知
			if (probabilitys[index] < 50)
			{
				return Game.Resource.Load<Sprite>("UI/Sprite/Steal/Icon_item_unknown.png");
			}
			return base.GetItemSprite(index);
		}
	}
}
