/*
 * The NPC's own goods in a shop. The entity supplies the NPC's favourite levels per category, its
 * areas and its starting Money. Filter hides items the NPC dislikes, and each Transaction
 * registers a one-time money restock timer. UpdateMoney writes the current Money back into the
 * character data.
 */
using System;
using System.Collections.Generic;
using Artemis;
using Fenratro.Data;
using Fenratro.Features;
using Fenratro.Flow;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.UI
{
	/// <seealso cref="Fenratro.UI.CharacterStoreInventoryContorller" />
	public class NpcStoreInventoryController : CharacterStoreInventoryContorller
	{
		private List<Area> area;
		private NpcItem npcItem;
		private CharacterData charData;
		public Action ShowNpcWarning; //當錢太少時的警告

		/* init */

		public NpcStoreInventoryController(Entity e, Inventory model, params IView<Inventory>[] view) : base(model, view)
		{
			npcItem = e.GetComponent<NpcObjectComponent>().Npc;
			charData = e.GetComponent<CharacterData>();
			// A null favourite table is replaced by an empty one so the Count checks elsewhere
			// never hit null.
			favorites = npcItem.FavoriteLevel;
			if (favorites == null)
			{
				favorites = new EnumArray<InventoryType, int>();
			}
			area = npcItem.Area;
			// Money starts from the current Value of the money property, while UpdateMoney writes
			// to Base.
			Money = charData.Data[CharacterProperty.Money].Value;
		}

		/* 覆寫過濾器，商人討厭的物品過濾，過濾時要包含大類 */

		protected override bool Filter(InventoryEx itemEx)
		{
			bool isBase = base.Filter(itemEx);
			if (isBase)
			{
				if (favorites.Count == 0) //沒有我的最愛代表都可以賣出東西
				{
					// An NPC with no favourites offers every item that passes the base filter.
					return true;
				}
				else if (favorites[itemEx.Item.Type] >= 3)
				{
					// A favourite level of 3 or more on the exact type hides the item; the parent
					// category (type / 100) is checked next with the same threshold.
					return false;
				}
				else
				{
					int parentType = (int)itemEx.Item.Type / 100;
					if (favorites[(InventoryType)parentType] >= 3)
					{
						return false;
					}
					else
						return true;
				}
			}
			return isBase;
		}

		/* price */

		public override int Price(InventoryEx itemEx)
		{
			// Positive buy price, the opposite sign of what the NPC selection side uses.
			return ComputePrice(itemEx, itemEx.Item.BuyPrice);
		}

		/* money */

		public override void Transaction(int value)
		{
			Money -= value;
			ChangeOtherSideMoney?.Invoke(value);
			// The money restock is tried after every transaction but registers at most once per
			// NPC while its token exists.
			OnMoneyChanged();
		}

		public void UpdateMoney()
		{
			// Must be called to keep the shop's Money after the trade, because Transaction only
			// changes the local field.
			charData.Data[CharacterProperty.Money].Base = Money;
		}

		public override void ClickCell(int index)
		{
			var item = filterInventory[index];
			if (item == null)
				return;
			//只有在真的已有數量的物品(非交易才會放入的區域)才可選擇
			if (!IsFavoriteItem(index))
				return;
			clickIndex = index;
			// A stack of more than one opens the overlay to choose an amount; a single item is
			// removed at once.
			if (item.Count > 1)
				OpenOverlay?.Invoke(item);
			else
			{
				RemoveCell(item, 1);
				// The warning fires only when the NPC has a positive favourite level for the Money
				// category.
				if (favorites[InventoryType.Money] > 0)
					ShowNpcWarning?.Invoke();
			}
		}

		/* image */

		public Sprite HeadImage
		{
			get
			{
				return npcItem.HeadImage;
			}
		}

		protected override float PriceOff(float value)
		{
			float result = value;
			if (area.HasData())
			{
				foreach (var item in area)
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

		private void OnMoneyChanged()
		{
			// One money token per NPC, keyed by its id.
			string tokenName = npcItem.Id + "_Money";

			//若是已經註冊過
			if (Game.Time.GetTimeToken(tokenName).Name != null)
			{
				return;
			}

			int replenushInterval = charData?.ReplenushInterval ?? 0;

			//若不是每天刷新的npc
			if (replenushInterval <= 0)
			{
				// A zero or negative interval means this NPC never gets money back.
				return;
			}

			// Hours split into days and hours, e.g. 30 gives 1 day and 6 hours.
			int d = replenushInterval / 24;
			int h = replenushInterval % 24;

			//register
			ReplenishMoneyAction timer = new ReplenishMoneyAction
			{
				characterID = charData?.Character?.Id,
				tokenName = tokenName,
				replenushTime = (d, h),
				lastReplenishTime = Game.Time.CurrentTime.ToString("yyyy/MM/dd HH:mm:ss")
			};
			// Registering under the token name is what makes later calls see a pending restock and
			// return early.
			Game.Time.Register(tokenName, timer, d, h);
			Logger.Log(npcItem.Id + "註冊了補錢！" + d + "天" + h + "小時之後補給(" + Game.Time.CurrentTime.AddHours(replenushInterval) + ")");
		}
	}
}
