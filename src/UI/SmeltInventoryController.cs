/*
 * Material picker for smelting. When a list of assigned materials is given, only items with those
 * ids are shown. Otherwise an item must have one of the listed types and exactly the given level.
 * Clicking a filled cell reports it through SetMaterial and then closes.
 */
using System;
using System.Collections.Generic;
using Fenratro.Data;
using UnityEngine;

namespace Fenratro.UI
{
	public class SmeltInventoryController : InventoryController
	{
		public Action<Sprite> SetMaterialImage;
		public Action<InventoryEx> SetMaterial;
		public Action Close;

		List<InventoryType> typeFilter = new List<InventoryType>();
		InventoryLevel levelFilter;

		List<NormalInventoryItem> assignedMaterials = new List<NormalInventoryItem>();

		public SmeltInventoryController(Inventory model, List<InventoryType> types, InventoryLevel level, List<NormalInventoryItem> materials, params IView<Inventory>[] view) : base(model, view)
		{
			typeFilter = types;
			levelFilter = level;

			// The assigned materials are copied into this controller's own list, and a null or
			// empty argument leaves it empty.
			assignedMaterials.Clear();
			if (materials.HasData())
			{
				assignedMaterials.AddRange(materials);
			}
		}

		protected override bool Filter(InventoryEx itemEx)
		{
			if (typeFilter == null)
			{
				// A null type list hides everything, even when assigned materials exist.
				return false;
			}

			if (assignedMaterials.HasData())
			{
				// Assigned materials take priority over the type and level rules, matching by item
				// id.
				return assignedMaterials.Exists(item => item.Id.Equals(itemEx.ItemId));
			}

			InventoryType type = itemEx.Item.Type;
			InventoryLevel level = itemEx.Level;
			// Types must match exactly; unlike the forge picker, parent categories are not
			// matched.
			return typeFilter.Exists(t => t == type) && levelFilter == level;
		}

		public override void ClickCell(int index)
		{
			HideTip?.Invoke();
			var item = filterInventory[index];
			if (item == null)
			{
				return;
			}
			SetMaterial?.Invoke(item);
			Close?.Invoke();
		}
	}
}
