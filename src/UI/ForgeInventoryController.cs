/*
 * Material picker for forging. It shows only items whose type, or whose parent category (type
 * divided by 100), appears in the list given at construction. Clicking a filled cell reports that
 * item through SetMaterial and then closes the picker.
 */
using System;
using System.Collections.Generic;
using Fenratro.Data;
using UnityEngine;

namespace Fenratro.UI
{
	public class ForgeInventoryController : InventoryController
	{
		public Action<Sprite> SetMaterialImage;
		public Action<InventoryEx> SetMaterial;
		public Action Close;

		List<InventoryType> materials = new List<InventoryType>();

		public ForgeInventoryController(Data.Inventory model, List<InventoryType> material, params IView<Data.Inventory>[] view) : base(model, view)
		{
			materials = material;
		}

		protected override bool Filter(InventoryEx itemEx)
		{
			if (materials == null)
			{
				// Without a material list no item is shown.
				return false;
			}

			for (int i = 0; i < materials.Count; i++)
			{
				InventoryType type = itemEx.Item.Type;
				int parentType = (int)type / 100;
				// Material 12 matches type 12 itself and, through the parent category, every type
				// from 1200 to 1299.
				if (type == materials[i] || parentType == (int)materials[i])
				{
					return true;
				}
			}

			return false;
		}

		public override void ClickCell(int index)
		{
			HideTip?.Invoke();
			var item = filterInventory[index];
			if (item == null)
			{
				// Null cells are padding and do nothing on click.
				return;
			}
			SetMaterial?.Invoke(item);
			Close?.Invoke();
		}
	}
}
