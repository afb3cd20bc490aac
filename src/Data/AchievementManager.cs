/*
 * Keeps account-wide achievement flags on its own blackboard and registers completion triggers for
 * each achievement item. InitTrigger(mode) attaches a trigger per eligible item to Game.Blackboard
 * for Normal items, or to this manager otherwise. When every condition flag reaches its value,
 * OnFire removes the item's triggers, records it, runs its events and sends a hint. Flags change
 * through SetFlag and AssignFlag. SaveData and LoadData persist the entries and savedData through
 * Game.Platform, and LoadData restores entries before it sets up Total-mode triggers.
 */
using UnityEngine;
using System.Collections.Generic;
using Fenratro.Utility;
using Fenratro.Flow;
using Fenratro.Data;
using Fenratro.Events;
using System;
using Artemis.Blackboard;
using System.Linq;
using Fenratro.FlowScript;

namespace Fenratro.Data
{
	public class AchievementManager : BlackBoard
	{
		/// <summary>
		/// Created on demand by whichever method writes to it first. LoadData replaces it with the
		/// file contents, which may be null.
		/// </summary>
		AchievementSaveData savedData;

		IDataProvider dataManager;

		public AchievementManager(IDataProvider data)
		{
			dataManager = data;
		}
		public void InitTrigger(AchievementMode mode)
		{
			if (dataManager == null)
			{
				Logger.LogError($"成就無法設定Trigger，Mode:{mode}因為DataManager = null");
				return;
			}

			Dictionary<string, AchievementItem> achItems = dataManager.Get<AchievementItem>();
			if (achItems == null)
			{
				Logger.LogError($"成就無法設定Trigger，Mode:{mode}因為AchievementItem = null");
				return;
			}

			IEnumerable<AchievementItem> achModeItem = achItems.Values.Where(ach => ach.Mode == mode);
			if (achModeItem == null || achModeItem.Count() <= 0)
			{
				Logger.LogError($"成就無法設定Trigger，因為沒有Mode = :{mode} 的Item");
				return;
			}

			foreach (var achItem in achModeItem)
			{
				InitTrigger(achItem);

				// The trigger is registered first. Then, if the start condition fails, the item Id
				// is listed under each condition flag; for example, items A and B sharing "kills"
				// give "kills" -> [A, B].
				if (achItem.StartCondition != null && !achItem.StartCondition.GetValue<bool>())
				{
					foreach (var flagId in achItem.Condition.Keys)
					{
						if (!Game.PlayData.DisabledAchievementFlags.ContainsKey(flagId))
							Game.PlayData.DisabledAchievementFlags.Add(flagId, new List<string>());

						Game.PlayData.DisabledAchievementFlags[flagId].Add(achItem.Id);
					}
				}
			}
		}

		/// <summary>
		/// Registers nothing if the item has no conditions, is already unlocked, has a reward title
		/// entry above 0 on this manager, or has passed its day limit.
		/// </summary>
		private void InitTrigger(AchievementItem item)
		{
			if (!item.Condition.HasData())
				return;

			//若已獲得解鎖則不在做Trigger燈檢查
			if (Game.PlayData.AvailableAchievement.Exists((id) =>
			{
				return id == item.Id;
			}))
			{
				return;
			}

			//若已獲得成就獎勵稱號則不再做檢查
			if (GetEntry<int>(GameConfig.AchievementRewardTitle + item.Id) > 0)
				return;

			//已經過了成就達成時間限制 則不再做Trigger檢查
			if(item.DayLimited >= 0 && Game.PlayData.DaysFromBeginning > item.DayLimited)
			{
				return;
			}

			BlackBoard blackboard = (item.Mode == AchievementMode.Normal) ? Game.Blackboard : this;

			List<string> fields = new List<string>();
			foreach (var entry in item.Condition)
			{
				fields.Add(entry.Key);
			}
			// The item Id goes first among the watched names. OnFire and CheckDayLimited later
			// look up the triggers by that Id.
			fields.Insert(0, item.Id);


			// Returns true only if every flag is at least its value. With {"a":3,"b":1}, a=3 and
			// b=0 give false. Any exception counts as not met and is logged.
			Func<bool> condition = (() =>
			{
				foreach (var checkItem in item.Condition)
				{
					try
					{
						if (blackboard.GetEntry<int>(checkItem.Key) < checkItem.Value)
						{
							return false;
						}
					}
					catch
					{
						Logger.LogError("檢查成就Trigger條件有誤 : " + item.Id);
						return false;
					}
				}
				return true;
			});

			// The trigger fires only on Forward or Repeat states while the condition holds.
			var t = new TriggerMultiCondition((board, state) =>
			{
				if ((state == TriggerStateType.Forward || state == TriggerStateType.Repeat) && condition())
					return true;
				else
					return false;
			},
					state =>
					{
						OnFire(state, blackboard, item);
					},
				fields.ToArray()
			);

			if(t != null)
				blackboard.AddTrigger(t, false);

		}


		private void OnFire(TriggerStateType state, BlackBoard blackboard, AchievementItem item)
		{
			if (state == TriggerStateType.Forward || state == TriggerStateType.Repeat)
			{
				List<Trigger> triggerList = blackboard.TriggerList(item.Id);

				// Walks the list from the end so indices stay valid if removing a trigger shrinks
				// it.
				for (int i = (triggerList.Count) - 1; i >= 0; i--)
				{
					triggerList[i].RemoveThisTrigger();
				}

				blackboard.TriggerList().Remove(item.Id);

				// The Id is added to AvailableAchievement at most once. Only Normal items are
				// queued in NewAchievements, without a duplicate check.
				if (!Game.PlayData.AvailableAchievement.Exists((str) => { return (str == item.Id); }))
				{
					Game.PlayData.AvailableAchievement.Add(item.Id);
				}

				if(item.Mode == AchievementMode.Normal)
					Game.PlayData.NewAchievements.Add(item.Id);

				//達成成就時會觸發的事件
				if (item.TriggerEvent != null)
					item.TriggerEvent.GetValue();

				if (item.RewardEvent == null)
				{
					string entryTitle = GameConfig.AchievementRewardTitle + item.Id;
					blackboard?.SetEntry(entryTitle, 1);
				}

				Game.Event.Send(new HintEventArgs()
				{
					Type = HintType.Achievement,
					StringName = item.Name,
				});
			}
		}

		/// <summary>
		/// 移除限制達成天數內未達成的成就的Trigger
		/// </summary>
		/// <param name="currentDay"></param>
		public void CheckDayLimited(int currentDay)
		{	
			//取得所有有限制天數的成就資料
			var itemList = dataManager.Get<AchievementItem>().Where(item => item.Value.DayLimited >= 0).Select(item => item.Value).ToList();
			// Only items with a limit of 0 or more are checked. A limit of 7 loses its triggers
			// when currentDay is 8, but not when it is 7.
			if (itemList == null || itemList.Count <= 0)
				return;

			//遍歷成就資料
			foreach (var item in itemList)
			{
				//若成就的限制天數少於當前天數
				if (item.DayLimited < currentDay)
				{
					BlackBoard blackboard = (item.Mode == AchievementMode.Normal) ? Game.Blackboard : this;

					if (blackboard.TriggerList().ContainsKey(item.Id))
					{
						List<Trigger> triggerList = blackboard.TriggerList(item.Id);
						if (triggerList == null)
							continue;

						// Each pass removes the last trigger and logs once per trigger; the loop
						// ends when the list is empty.
						while (triggerList.Count > 0) //triggerList.Count等同於這個成就擁有的Trigger數量
						{
							triggerList[triggerList.Count - 1].RemoveThisTrigger();
							Logger.Log($"成就{item.Id}由於超過限制天數{item.DayLimited}天，故被移除Trigger了", Logger.LogLevel.MESSAGE, "white");
						}
					}
				}
			}
		}

		/// <summary>
		/// 覆寫模式
		/// </summary>
		/// <param name="mode"></param>
		/// <param name="flagName"></param>
		/// <param name="value"></param>
		public void AssignFlag(AchievementMode mode, string flagName, int value)
		{
			// Flags disabled by a failed start condition are left unchanged.
			if (Game.PlayData.DisabledAchievementFlags.ContainsKey(flagName))
				return;

			SetAchievementAction act = new SetAchievementAction();

			act.mode = mode;
			act.flagName = flagName;
			act.value = value;
			act.method = SetFlagAction.Method.Assign;

			act.GetValue();
		}

		/// <summary>
		/// 累加模式
		/// </summary>
		/// <param name="mode"></param>
		/// <param name="flagName"></param>
		/// <param name="value"></param>
		public void SetFlag(AchievementMode mode, string flagName, int value)
		{
			if (Game.PlayData.DisabledAchievementFlags.ContainsKey(flagName))
				return;
			
			SetAchievementAction act = new SetAchievementAction();

			act.mode = mode;
			act.flagName = flagName;
			act.value = value;
			act.method = SetFlagAction.Method.Add;

			act.GetValue();
		}

		/// <summary>
		/// Unlike SetFlag, this has no disabled-flag check and always adds.
		/// </summary>
		public void SetAreaFriendly(Area area, int value)
		{
			SetAreaFriendlyAction act = new SetAreaFriendlyAction();

			act.area = area;
			act.value = value;
			act.method = SetFlagAction.Method.Add;

			act.GetValue();
		}

		/// <summary>
		/// Copies the flags into savedData without writing them to storage; SaveData or
		/// ApplyGameFlag persists them.
		/// </summary>
		public void SetGameFlags(Dictionary<string, int> dic)
		{
			if (savedData == null)
				savedData = new AchievementSaveData();

			savedData.GameStartedFlag = new Dictionary<string, int>(dic);

			Logger.Log("成功儲存遊戲內旗標", Logger.LogLevel.MESSAGE, "white");
		}

		public void ApplyGameFlag()
		{
			bool isChanged = false;

			//把跨遊戲時儲存的遊戲內旗標 應用回遊戲內的GameBlackboard
			if(savedData != null && savedData.GameStartedFlag.HasData())
			{
				foreach (var item in savedData.GameStartedFlag)
				{
					// The stored difficulty is offset by one: a stored value of 1 becomes enum
					// value 0.
					if(item.Key.Equals("GameDifficulty"))
					{
						Game.PlayData.Difficulty = (GameDifficulty)(item.Value - 1);
					}
					else
					{
						Game.Blackboard.SetEntry(item.Key, item.Value);
						Logger.Log("成功解回一個旗標到GameBlackboard", Logger.LogLevel.MESSAGE, "white");
					}
				}

				// Cleared and saved so the flags are applied only once.
				savedData.GameStartedFlag.Clear();
				isChanged = true;
			}

			if (isChanged)
				SaveData();
		}



		/// <summary>
		/// Snapshots every entry of this blackboard as an int into AchievementFlags and writes
		/// savedData. Errors are logged and not thrown.
		/// </summary>
		public void SaveData()
		{
			try
			{
				Dictionary<string, int> dict = new Dictionary<string, int>();

				foreach (var item in EntryList())
				{
					dict.Add(item.Key, GetEntry<int>(item.Key));
				}

				if (savedData == null)
					savedData = new AchievementSaveData();

				savedData.AchievementFlags = new Dictionary<string, int>(dict);

				string saveName = "AchievementSaveData.json";
				
				Game.Platform.SaveAchievementFile(savedData, saveName);
			}
			catch (Exception e)
			{
				Logger.LogError("儲存成就相關旗標出問題，請洽程式");
				Logger.LogError(e.Message);
			}
		}

		/// <summary>
		/// Entries are cleared first, so a missing file leaves the blackboard empty and registers
		/// no Total-mode triggers. The entries are restored before InitTrigger because it reads the
		/// reward title entries.
		/// </summary>
		public void LoadData()
		{
			try
			{
				//讀取全域成就相關旗標

				EntryList().Clear();

				string saveName = "AchievementSaveData.json";

				savedData = Game.Platform.LoadAchievementFile(saveName);

				if (savedData == null)
					return;

				foreach (var item in savedData.AchievementFlags)
				{
					SetEntry(item.Key, item.Value);
				}

				InitTrigger(AchievementMode.Total);
			}
			catch (Exception e)
			{
				Logger.LogError("讀取全域成就相關旗標出問題，請洽程式");
				Logger.LogError(e.Message);
			}

		}

		/// <summary>
		/// Stores the player and the player's skill counter, then saves everything through
		/// SaveData.
		/// </summary>
		public void SavePlayerWinnerData()
		{
			Character player = Game.PlayData.Player;
			string skill = Game.PlayData.SkillCounter[GameConfig.PlayerTag];

			if (savedData == null)
				savedData = new AchievementSaveData();

			savedData.LastCharacter = player;
			savedData.CounterSKill = skill;

			SaveData();

			Logger.Log("更新破關角色資料", Logger.LogLevel.MESSAGE, "white");
		}

		/// <summary>
		/// Returns null when no save data has been loaded or created.
		/// </summary>
		public Character LastPlayerData
		{
			get { return savedData?.LastCharacter; }
		}

		public string CounterSkill
		{
			get { return savedData?.CounterSKill; }
		}
	}
}
