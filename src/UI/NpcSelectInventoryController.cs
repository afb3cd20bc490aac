/*
 * Staging area for items the player is buying from one NPC. Price negates the discounted buy
 * price, so picking an item lowers the running Money total. Transaction hands the items over like
 * the base does and also registers a restock for each sold item. PriceOff multiplies the price by
 * 0.8 or 0.9 for each of the NPC's areas whose discount flag is set on the blackboard.
 */
using System;
using Fenratro.Data;
using Fenratro.Features;
using Fenratro.Flow;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.UI
{
	/// <summary>
	/// 與交易角色的背包介面
	/// </summary>
	/// <seealso cref="Fenratro.UI.CharacterSelectInvnetoryController" />
	public class NpcSelectInventoryController : CharacterSelectInvnetoryController
	{
		public Action OnSelect;
		/// <summary>
		/// Looked up again on every access and null when the entity has no NpcObjectComponent.
		/// </summary>
		public NpcItem NpcItem => Game.EntityManager.GetComponent<NpcObjectComponent>(npcId)?.Npc;

		/* init */

		private string npcId = string.Empty;
		private CharacterData characterData;

		public NpcSelectInventoryController(string npcId, Inventory model, params IView<Inventory>[] view) : base(model, view)
		{
			this.npcId = npcId;
			characterData = Game.EntityManager.GetComponent<CharacterData>(npcId);
		}

		/* price */

		public override int Price(InventoryEx itemEx)
		{
			return -ComputePrice(itemEx, itemEx.Item.BuyPrice);
		}

		/// <summary>
		/// 如果交易成功，則使物品出現另一邊的inventoryView
		/// </summary>
		public override void Transaction()
		{
			for (int i = 0; i < Model.Count; i++)
			{
				Model[i].IsNew = false;
				AddToOtherSide?.Invoke(Model[i], Model[i].Count);
				// The restock check runs once for each sold stack, before Model is cleared.
				OnItemSold(Model[i]);
			}
			Model.Clear();
			Money = 0;

			//因為不會增減空格，所以只要更新inventory
			UpdateInventoryView();
		}

		protected override float PriceOff(float value)
		{
			float result = value;
			if (NpcItem != null && NpcItem.Area.HasData())
			{
				// In each area the 80% flag wins over the 90% one, and areas multiply together,
				// e.g. 100 with one area at _80 and another at _90 gives 100 × 0.8 × 0.9 = 72.
				foreach (var item in NpcItem?.Area)
				{
					// 各村打折
					string key = GameConfig.AchievementTitle + "Area" + (int)item + "_80";
					if (Game.Blackboard.GetEntry<int>(key) == 1)
						result *= 0.8f;
					else
					{
						key = GameConfig.AchievementTitle + "Area" + (int)item + "_90";
						if (Game.Blackboard.GetEntry<int>(key) == 1)
							result *= 0.9f;
					}
				}
			}
			if (result != value)
				Logger.Log("有打折喔：原價" + value + "  特價：" + result);
			return result;
		}

		private void OnItemSold(InventoryEx itemEx)
		{
			// The token name joins the NPC id and the item id, so each NPC has at most one pending
			// restock per item.
			string tokenName = npcId + "_" + itemEx.ItemId;

			//若是已經註冊過
			if (Game.Time.GetTimeToken(tokenName).Name != null)
			{
				// A token that already has a name means a restock is pending, so selling again
				// does not restart its timer.
				return;
			}

			// A missing CharacterData gives 0, which ends the method below; the item may still
			// change the interval through GetReplenish.
			int replenushInterval = characterData?.ReplenushInterval ?? 0;
			//是否有特殊的補貨機制
			replenushInterval = itemEx.GetReplenish(replenushInterval);

			//若不是每天刷新的npc
			if (replenushInterval <= 0)
			{
				return;
			}

			// The interval is in hours, split into days and hours, e.g. 50 gives 2 days and 2
			// hours.
			int d = replenushInterval / 24;
			int h = replenushInterval % 24;

			ReplenishAction timer = new ReplenishAction(characterData.Id, itemEx.ItemId, tokenName, (d, h), Game.Time.CurrentTime.ToString("yyyy/MM/dd HH:mm:ss"));
			Logger.Log(npcId + "註冊了補貨" + itemEx.ItemId + "！" + d + "天" + h + "小時之後補給(" + Game.Time.CurrentTime.AddHours(replenushInterval) + ")");
		}
	}
}
