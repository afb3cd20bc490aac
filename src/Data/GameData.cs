/*
 * Holds one play session's saved state, including time, position, quests, flags, area
 * friendliness, skill shortcuts and per-character timed food buffers. It also turns changes in the
 * player's data into hints, teammate dialogs and achievement flags. The constructor that takes a
 * CharacterManager, or AfterDeserialize after a load, attaches the AreaFriendly and NormalBuffers
 * handlers. CreatePlayer then builds the player's entity components and calls SetPlayer, which
 * attaches the player's event handlers and seeds achievement baselines on Game.Blackboard. Those
 * baselines are what the later handlers subtract from. A NormalBuffers entry whose trigger count
 * reaches zero or below is undone and dropped by Buffers_ValueChanged.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Artemis;
using Artemis.Blackboard;
using Fenratro.Utility;
using Fenratro.Features;
using Fenratro.Features.Wearing;
using Fenratro.Battle;
using Fenratro.Event;
using Fenratro.Interface;
using Fenratro.Flow;
using Fenratro.Flow.Action;
using Fenratro.UI;
using Fenratro.Localization;
using Fenratro.Resource;
using Fenratro.FSM.Player;
using Newtonsoft.Json;
using Fenratro.Events;
using System.Runtime.Serialization;
using Fenratro.Animation;
using Object = UnityEngine.Object;
using Fenratro.Data.Converter;

namespace Fenratro.Data
{
    /// <summary>
    /// Members marked JsonIgnore and MessagePack.IgnoreMember exist only at run time and are left
    /// out of the save; the other public members form the saved state.
    /// </summary>
    public class GameData : ISimpleSaveData
    {
        [JsonIgnore, MessagePack.IgnoreMember]
        public const string HeaderMarker = "TitleSave";

        #region Save Properties

        /// <summary>
        /// Runtime link to the player's data, assigned only in SetPlayer; Player and
        /// PlayerInventory dereference it, so they fail with a NullReferenceException until
        /// SetPlayer has run.
        /// </summary>
        [MessagePack.IgnoreMember, JsonIgnore]
        CharacterData _player;

        [JsonIgnore, MessagePack.IgnoreMember]
        public string ModName { get; set; } = string.Empty;
        [JsonIgnore, MessagePack.IgnoreMember]
        public string ModId { get; set; } = string.Empty;

        /// <summary>
        /// Next candidate number for NewInvenotyNo; unique numbers are guaranteed by
        /// inventoryNoList rather than by this counter.
        /// </summary>
        private int inventoryNo = 1;
        public List<int> inventoryNoList = new List<int>();

        /// <summary>
        /// Advances the counter past every number already listed, then records and returns it; with
        /// the list {1, 2, 4} and the counter at 1, it returns 3, and the next call skips 3 and 4
        /// to return 5.
        /// </summary>
        public int NewInvenotyNo()
        {
            // Each candidate costs a linear scan of the list, so the loop always ends on a number
            // not yet taken.
            while (inventoryNoList.Exists(no => no == inventoryNo))
                inventoryNo++;
            inventoryNoList.Add(inventoryNo);
            return inventoryNo;
        }

        [DisplayName("遊戲截圖")]
        public string ScreenShot { get; set; }

        [DisplayName("遊戲截圖尺寸")]
        public Vector2 ScreenShotSize { get; set; } = Vector2.zero;

        [DisplayName("遊戲進行天數")]
        public int DaysFromBeginning { get; set; }

        [DisplayName("總遊戲時間")]
        public TimeSpan TotalTime { get; set; } = TimeSpan.Zero;

        /// <summary>
        /// Not saved; Init resets it, so it marks when this instance was built rather than when the
        /// game began.
        /// </summary>
        [MessagePack.IgnoreMember, JsonIgnore]
        public DateTime StartTime { get; set; } = DateTime.Now;

        [DisplayName("遊戲世界時間")]
        public DateTime GameWorldTime { get; set; } = GameConfig.DefaultWorldTime;

        public EventBasedList<TimeToken> TimeTokens { get; set; } = new EventBasedList<TimeToken>();

        public GameDifficulty Difficulty { get; set; } = GameDifficulty.Normal;
        public Vector3 PlayerPostioion { get; set; } = Vector3.zero;
        public float PlayerDirection { get; set; }
        public string PlayerAnimationMapping { get; set; } = string.Empty;
        public Vector3 RelativeCameraPosition { get; set; } = Vector3.zero;

        [JsonIgnore, MessagePack.IgnoreMember]
        public Inventory PlayerInventory { get { return Player.Inventory; } }

        [DisplayName("玩家現在所在區域")]
        public string PlayerAreaId { get; set; } = "ar88888";

        public QuestData Quest { get; set; } = new QuestData();
        public HearsayData Hearsay { get; set; } = new HearsayData();
        public List<string> RumorDontRepearing = new List<string>();
        [JsonConverter(typeof(EnumIntArrayJsonConverter<Area>))]
        public EventBasedEnumArray<Area, int> AreaFriendly { get; set; } = new EventBasedEnumArray<Area, int>();

        public List<string> AvailableTeleporters { get; set; } = new List<string>();
        public List<string> AvailableNicknames { get; set; } = new List<string>();
        public List<string> AvailableAchievement { get; set; } = new List<string>();
        public Dictionary<string, List<string>> DisabledAchievementFlags { get; set; } = new Dictionary<string, List<string>>();

        public CharacterManager Character { get; set; }

        public string PlayerSurname { get; set; }

        public string PlayerName { get; set; }

        [MessagePack.IgnoreMember, JsonIgnore]
        public Character Player { get { return _player.Character; } }

        /// <summary>
        /// Saved entity state keyed by string, one list per key, for NPC entities and event-cube
        /// entities respectively.
        /// </summary>
        public Dictionary<string, List<EntitySaveData>> NpcEntitiesSaveData { get; set; } = new Dictionary<string, List<EntitySaveData>>();
        public Dictionary<string, List<EntitySaveData>> EventCubeEntitiesSaveData { get; set; } = new Dictionary<string, List<EntitySaveData>>();

        /// <summary>
        /// Character_PropertyChanged overwrites this rate on each level change while
        /// SkillExpDistributionLevel is positive: level 1 takes the character's range minimum, and
        /// any higher level takes the maximum.
        /// </summary>
        public float SkillExpDistributionRate { get; set; } = 0.25f;
        /// <summary>
        /// Zero leaves SkillExpDistributionRate untouched when the player levels up.
        /// </summary>
        public int SkillExpDistributionLevel { get; set; } = 0;

        public List<string> Teammates = new List<string>();
        public List<string> SelectedTalk = new List<string>();
        public Dictionary<string, int> Flag = new Dictionary<string, int>();
        /// <summary>
        /// Each entry pairs a character id with a talk item id.
        /// </summary>
        public Queue<(string characterId, string talkItemId)> PendingTalkItemId { get; set; } = new Queue<(string characterId, string talkItemId)>();

        [MessagePack.IgnoreMember, JsonIgnore]
        public bool IsPendingSaveGame { get; set; } = false;

        [JsonIgnore, MessagePack.IgnoreMember]
        public bool IsPendingTalk { get; set; } = false;

        public Dictionary<string, AlchemyType> NewFormulas = new Dictionary<string, AlchemyType>();
        public List<string> NewAchievements { get; set; } = new List<string>();

        public bool TimeFreezed { get; set; }

        public Dictionary<string, int> WaitForBehaviorCheckList = new Dictionary<string, int>();

        public Vector3 TaggedPosition { get; set; } = new Vector3(5000, 5000);
        /// <summary>
        /// Init seeds SkillCounter with one entry under GameConfig.PlayerTag; because that uses
        /// Add, a second Init on the same instance would fail on the duplicate key, and only the
        /// constructors call Init.
        /// </summary>
        public Dictionary<string, string[]> SkillShortcut { get; set; } = new Dictionary<string, string[]>();
        public Dictionary<string, string> SkillCounter { get; set; } = new Dictionary<string, string>();

        #endregion

        #region 混亂Buffer

        /// <summary>
        /// Shared with the BattleBufferDictionary built in Init; OnEvent dispatches through its
        /// BufferOrder.Zero slot only.
        /// </summary>
        [MessagePack.IgnoreMember, JsonIgnore]
        readonly EnumArray<BufferOrder, LuaBattleEvent> luaEvent = new EnumArray<BufferOrder, LuaBattleEvent>();
        
        [MessagePack.IgnoreMember, JsonIgnore]
        private BattleBufferDictionary buffer;

        /// <summary>
        /// Key = Character Id
        /// Value = (Normal Buffer Item Id, trigger count, is sweet or bitter)
        /// </summary>
        public EventBasedDictionary<string, (string itemId, int triggerCount, bool isFavorite)> NormalBuffers;
        #endregion

        /// <summary>
        /// Used for deserialization; no handlers are attached here, because AfterDeserialize
        /// attaches them once the fields are filled, and Character stays unset unless loaded.
        /// </summary>
        public GameData()
        {
            Init();
        }

        /// <summary>
        /// Handlers are attached after Init, because Init replaces AreaFriendly and creates
        /// NormalBuffers, and any earlier subscription would sit on discarded objects.
        /// </summary>
        public GameData(CharacterManager manager)
        {
            Character = manager;
            Init();

            AreaFriendly.ValueChanged += AreaFriendly_ValueChanged;
            NormalBuffers.ValueChanged += Buffers_ValueChanged;
        }

        /// <summary>
        /// Detaches the player-data and AreaFriendly handlers when this instance is collected.
        /// </summary>
        ~GameData() 
        {
            if (_player != null)
                _player.Data.ValueChanged -= PlayerData_ValueChanged;
            AreaFriendly.ValueChanged -= AreaFriendly_ValueChanged;
        }

        /// <summary>
        /// Resets session fields to their starting values. AvailableNicknames and SkillCounter are
        /// added to rather than replaced, so they keep the objects created by their initializers.
        /// </summary>
        void Init()
        {
            ScreenShot = null;
            TotalTime = TimeSpan.Zero;
            StartTime = DateTime.Now;
            GameWorldTime = GameConfig.DefaultWorldTime;
            Quest = new QuestData();
            Hearsay = new HearsayData();
            PlayerPostioion = GameConfig.PlayerPosition;
            PlayerDirection = 0;
            PlayerAnimationMapping = "a00012";
            RelativeCameraPosition = Vector3.zero;
            AvailableTeleporters = new List<string>();
            // Appends to the list from the field initializer, so a fresh instance lists this
            // nickname exactly once.
            AvailableNicknames.Add("defaultNickname");
            AvailableAchievement = new List<string>();
            DisabledAchievementFlags = new Dictionary<string, List<string>>();
            Teammates = new List<string>();
            AreaFriendly = new EventBasedEnumArray<Area, int>();
            SkillCounter.Add(GameConfig.PlayerTag, "SkillTree000_000");
            IsPendingSaveGame = false;

            // The buffer and luaEvent share one EnumArray, so scripts added through AddLuaEvnet
            // and events raised by OnEvent meet in the same structure.
            buffer = new BattleBufferDictionary(luaEvent);
            NormalBuffers = new EventBasedDictionary<string, (string itemId, int triggerCount, bool isFavorite)>();
        }

        public void OnEvent(BattleEventType type, params object[] args) { luaEvent[BufferOrder.Zero].OnEvent(type, args); }
        /// <summary>
        /// A null script is ignored; otherwise its LuaCode is passed to the string overload.
        /// </summary>
        public void AddLuaEvnet(string characterId, ILuaScript lua)
        {
            if (null == lua) { return; }
            AddLuaEvnet(characterId, lua.LuaCode);
        }
        /// <summary>
        /// Adds only when the character has no entry yet and the code is non-empty, so an existing
        /// script for that character is kept rather than replaced.
        /// </summary>
        public void AddLuaEvnet(string characterId, string lua)
        {
            if (!buffer.ContainsKey(characterId) && !lua.IsNullOrEmpty())
                buffer.Add(new BattleBuffer(characterId, lua, null));
        }
        /// <summary>
        /// Adds without any duplicate check, unlike the string overload.
        /// </summary>
        public void AddLuaEvnet(BattleBuffer b) { buffer.Add(b); }
        public void RemoveLuaEvnet(string characterId)
        {
            if (buffer.ContainsKey(characterId))
                buffer.Remove(characterId);
        }

        /// <summary>
        /// Looks up the time token under the key "{characterId}_{itemId}" (for example "c1_i9") and
        /// unregisters it from the game's time system.
        /// </summary>
        public void UnregisterNormalBuffer(string characterId, string itemId)
        {
            Fenratro.Features.ITimeSystem timeSystem = Game.Time;

            var token = timeSystem.GetTimeToken($"{characterId}_{itemId}");
            timeSystem.Unregister(token);
        }

        /// <summary>
        /// Keeps the item id but sets the count to 0 and clears the favourite mark. When
        /// ValueChanged fires for this write, Buffers_ValueChanged undoes the bonus using the
        /// previous favourite mark, removes the entry and sends the disappearance hint.
        /// </summary>
        public void TemmateRemove(string id)
        {
            if (!NormalBuffers.ContainsKey(id)) return;
            (string itemId, int _, bool isFavorite) = NormalBuffers[id];
            NormalBuffers[id] = (itemId, 0, false);
        }

        /// <summary>
        /// Does nothing for a null item or for an item whose TriggerTime or TotalTime is zero or
        /// below. That rule keeps the later divisions in NormalBufferValue away from zero.
        /// </summary>
        public void AddNormalBuffer(Character character, NormalBufferItem item, bool isFavorite)
        {
            if (item == null) return;
            if (item.TriggerTime <= 0 || item.TotalTime <= 0) return;

            if (NormalBuffers.ContainsKey(character.Id))
            {
                // push the old one below -50 so it is removed without a hint and the new one is always applied
                NormalBuffers[character.Id] = (NormalBuffers[character.Id].itemId, -99, false);
            }

            // Constructed only for its side effects; the reference is not kept.
            new NormalBufferAction(character, item);
            // The Add below expects the character's previous entry to be gone; this step and the
            // assignment above it must stay in this order.
            NormalBuffers.Add(character.Id, (item.Id, item.TotalTime, isFavorite));
        }

        /// <summary>
        /// Returns null when the tagged player object, its avatar child or the state machine prefab
        /// cannot be found. Appearance and animation failures are only logged, and setup continues.
        /// </summary>
        public PlayerStateMachine CreatePlayer(Entity entity)
        {
            GameObject player = GameObject.FindGameObjectWithTag(GameConfig.PlayerTag);
            if (player == null)
            {
                Logger.LogError($"找不到 Tag 為 {GameConfig.PlayerTag} 的物件 !!");
                return null;
            }

            Transform avatar = player.transform.Find("ma00000");
            if (avatar == null)
            {
                Logger.LogError($"找不到 ma00000 的物件 !!");
                return null;
            }

            // The AvatarComponent is added to the entity before SetPlayer, because SetPlayer reads
            // it back from the entity to give it the character data.
            AvatarComponent component = new AvatarComponent(avatar.gameObject);

            AppearanceItem item = Game.Data.Get<AppearanceItem>(GameConfig.PlayerAppearanceId);
            if (item != null)
            {
                try
                {
                    entity.AddComponent(component);
                    component.Apply(item);
                }
                catch (Exception e)
                {
                    Logger.LogError($"為主角套用外觀的過程中發生錯誤 !!");
                    Logger.LogError(e);
                }
            }
            else
            {
                Logger.LogError($"找不到 ID = {GameConfig.PlayerAppearanceId} 的 {typeof(AppearanceItem).Name} !!");
            }

            // The player's Character record is looked up under the same tag used to find the scene
            // object; a missing record is logged only.
            Character data = Character[GameConfig.PlayerTag];
            if (data == null)
            {
                Logger.LogError($"Player 不再 CharacterManager 內 !!");
            }

            SetPlayer(entity, new CharacterData(data));

            AnimatorOverrideController playerAnimOverride = Game.Resource.Load<AnimatorOverrideController>("Characters/Animator/J2PlayerOverride2.overrideController");
            Animator animator = player.GetComponentInChildren<Animator>();

            if (playerAnimOverride && animator)
            {
                animator.runtimeAnimatorController = playerAnimOverride;

                PlayerAnimationComponent animationComponent = new PlayerAnimationComponent(animator);
                entity.AddComponent(animationComponent);

                // AddComponentIfNotExist keeps repeated player creation from stacking duplicate
                // components on the animator's object.
                animator.gameObject.AddComponentIfNotExist<AnimatorEventPlayer>();
            }
            else
            {
                Logger.LogError($"主角套用動畫過程中錯誤 !!");
            }

            PositionComponent pc = new PositionComponent()
            {
                Position = player.transform.position,
                Forward = player.transform.forward
            };

            entity.AddComponent(pc);

            // The culler now measures from the player's transform.
            Game.Culler.ReferenceTransform = player.transform;

            // Null-conditional chain: a missing prefab, a failed instantiation or a missing
            // component each yield null and reach the error branch below.
            var playerStateMachine = Game.Resource.Load<GameObject>("FSM/PlayerStateMachine")?.Instantiate()?.GetComponent<PlayerStateMachine>();
            if (playerStateMachine == null)
            {
                Logger.LogError($"建立主角狀態機發生錯誤 !!");
                return null;
            }

            playerStateMachine.Player = player;

            return playerStateMachine;
        }

        /// <summary>
        /// Detaches every handler from the previous player before attaching to the new one, so that
        /// replacing the player never leaves two players raising hints and flags. Saved names
        /// override the GameConfig defaults only when they are non-null.
        /// </summary>
        public void SetPlayer(Entity playerEntity, CharacterData player)
        {
            if (null != _player)
            {
                _player.Data.ValueChanged -= PlayerData_ValueChanged;
                _player.Character.PropertyChanged -= Character_PropertyChanged;
                _player.SkillTree.SkillLearned -= SkillTree_SkillLearned;
                _player.TalentData.TalentLearned -= TalentData_TalentLearned;
            }

            player.Data.ValueChanged += PlayerData_ValueChanged;
            player.Character.PropertyChanged += Character_PropertyChanged;
            player.SkillTree.SkillLearned += SkillTree_SkillLearned;
            player.TalentData.TalentLearned += TalentData_TalentLearned;

            playerEntity.AddComponent(player);
            playerEntity.GetComponent<AvatarComponent>().SetCharacterData(player.Character);
            player.SurName = PlayerSurname ?? GameConfig.PlayerSurname;
            player.Name = PlayerName ?? GameConfig.PlayerName;
            player.AppearanceID = GameConfig.PlayerAppearanceId;

            _player = player;

            // Runs after _player is assigned, so the baselines it seeds come from the new player.
            InitPlayerAchievements(player);
        }

        /// <summary>
        /// Counts every buffer down by count, in two phases: values are gathered first and written
        /// after enumeration ends, because each write can fire ValueChanged, whose handler removes
        /// keys.
        /// </summary>
        public void SetAllNormalBufferValue(int count)
        {
            if (NormalBuffers.HasData())
            {
                List<string> tempRemoveKey = new List<string>();
                Dictionary<string, (string itemId, int triggerCount, bool isFavorite)> tempSetTriggerCount = new Dictionary<string, (string itemId, int triggerCount, bool isFavorite)>();
                
                foreach (var pair in NormalBuffers)
                {
                    (string itemId, int triggerCount, bool isFavorite) = pair.Value;
                    // For example, with count 3 an entry at 5 becomes 2 and is kept, while an
                    // entry at 2 becomes -1 and is marked for removal.
                    int newTriggerCount = triggerCount - count;

                    if (newTriggerCount <= 0)
                    {
                        tempRemoveKey.Add(pair.Key);
                    }
                    else
                    {
                        tempSetTriggerCount.Add(pair.Key, (itemId, newTriggerCount, isFavorite));
                    }
                }

                foreach (string key in tempRemoveKey)
                {
                    var entry = NormalBuffers[key];

                    // Expired entries are written as exactly 0 rather than their negative
                    // remainder, so they stay above -50 and still produce the disappearance hint.
                    NormalBuffers[key] = (entry.itemId, 0, entry.isFavorite);
                }
                foreach (var pair in tempSetTriggerCount)
                {
                    NormalBuffers[pair.Key] = pair.Value;
                }
            }
        }

        [OnDeserializing]
        internal void BeforeDeserialize(StreamingContext context)
        { }

        /// <summary>
        /// Re-attaches the handlers that the parameterless constructor skipped. It then drops
        /// buffers whose character is no longer in Character, or whose item id no longer resolves.
        /// Removal waits until after the loop, so the dictionary is not changed while it is being
        /// enumerated.
        /// </summary>
        [OnDeserialized]
        internal void AfterDeserialize(StreamingContext context)
        {
            AreaFriendly.ValueChanged += AreaFriendly_ValueChanged;
            NormalBuffers.ValueChanged += Buffers_ValueChanged;

            List<string> bufferToRemove = new List<string>();

            if (NormalBuffers.HasData())
            {
                foreach (var pair in NormalBuffers)
                {
                    if (Character[pair.Key] == null)
                    {
                        bufferToRemove.Add(pair.Key);
                    }
                    else if (Game.Data.Get<NormalBufferItem>(pair.Value.itemId) == null)
                    {
                        bufferToRemove.Add(pair.Key);
                    }
                    // the loaded stats already hold the bonus the buffer has given
                }

                if (bufferToRemove.HasData())
                {
                    bufferToRemove.ForEach(id => NormalBuffers.Remove(id));
                }
            }
        }

        /// <summary>
        /// A changed item id unregisters the old item's time token. A count still above zero means
        /// the buffer is running and nothing more happens. Otherwise the bonus is subtracted using
        /// the previous favourite mark and the entry is removed, and a hint follows unless the
        /// count is below -50.
        /// </summary>
        void Buffers_ValueChanged(string characterId, 
            (string itemId, int triggerCount, bool isFavorite) last,
            (string itemId, int triggerCount, bool isFavorite) current)
        {
            if (!NormalBuffers.ContainsKey(characterId))
                return;

            if(last.itemId != current.itemId)
            {
                UnregisterNormalBuffer(characterId, last.itemId);
            }

            if (current.triggerCount > 0)
                return;

            // Runs before the Remove on the next line, because NormalBufferValue reads this
            // character's entry and returns early once it is gone.
            NormalBufferValue(characterId, true, last.isFavorite);
            NormalBuffers.Remove(characterId);

            if (current.triggerCount < -50)
                return; // a trigger count below -50 means the removal was already handled, so no hint


            // The hint shows surname and name joined; the item's Name is used when the item
            // resolves, and the raw id otherwise.
            string characterName = Character[characterId].SurName + Character[characterId].Name;
            var normalBufferItem = Game.Data.Get<NormalBufferItem>(current.itemId);
            Game.Event.Send(new HintEventArgs()
            {
                Type = HintType.FoodBufferDisappeared,
                StringName = characterName,
                Value = normalBufferItem == null ? current.itemId : normalBufferItem.Name
            });
        }

        /// <summary>
        /// Applies the item's property bonus as if it had fired a number of times, or subtracts it
        /// when isSub is true, doubling it for a favourite. HP, MP, Poisoned, Injured and Wounded
        /// are skipped.
        /// </summary>
        void NormalBufferValue(string characterId, bool isSub, bool isFavorite)
        {
            if (!NormalBuffers.ContainsKey(characterId))
                return;

            (string itemId, int triggerCount, bool _) = NormalBuffers[characterId];
            NormalBufferItem item = Game.Data.Get<NormalBufferItem>(itemId);
            Character character = Character[characterId];
            if (item == null) return;

            if (item.Property != null)
            {
                // For example, with TotalTime 10 and TriggerTime 3, a count of 4 gives ceil(6 / 3)
                // = 2 firings, while a count of 0 or 10 gives ceil(10 / 3) = 4.
                int times = triggerCount > 0 && triggerCount != item.TotalTime ?
                        Mathf.CeilToInt(((float)(item.TotalTime - triggerCount)) / item.TriggerTime) :
                        Mathf.CeilToInt(((float)item.TotalTime) / item.TriggerTime);

                foreach (var kvp in item.Property)
                {
                    if (kvp.Key == CharacterProperty.HP || kvp.Key == CharacterProperty.MP || kvp.Key == CharacterProperty.Poisoned ||
                        kvp.Key == CharacterProperty.Injured || kvp.Key == CharacterProperty.Wounded)
                        continue;

                    int value = isSub ? -kvp.Value * times : kvp.Value * times;
                    if (isFavorite)
                        value *= 2;
                    character.AddProperty(kvp.Key, value, true);
                }
            }
        }

        /// <summary>
        /// Only the "Level" property is handled. Both achievement flags receive the current level
        /// minus the baseline that InitPlayerAchievements stored, so a baseline of 3 and a level of
        /// 7 give 4.
        /// </summary>
        void Character_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Character character = sender as Character;
            switch (e.PropertyName)
            {
                case "Level":
                    if (SkillExpDistributionLevel > 0)
                    {
                        var range = character.GetExpDistrubuteRange();
                        if (SkillExpDistributionLevel == 1)
                        {
                            SkillExpDistributionRate = range.min;
                        }
                        else
                        {
                            SkillExpDistributionRate = range.max;
                        }
                    }

                    string achievementLevelFlag = GameConfig.AchievementTitle + "Level";

                    int achievementLevelBegin = Game.Blackboard.GetEntry<int>(achievementLevelFlag);
                    int currentLevel = character.Level;
                    int levelDiff = currentLevel - achievementLevelBegin;
                    Game.Achievement.SetFlag(AchievementMode.OneGame, achievementLevelFlag, levelDiff);

                    string timedAchievementLevelFlag = GameConfig.TimedAchievementTitle + "Level";
                    int achievementTimedLevelBegin = Game.Blackboard.GetEntry<int>(timedAchievementLevelFlag);
                    int timedLevelDiff = currentLevel - achievementTimedLevelBegin;
                    Game.Achievement.SetFlag(AchievementMode.OneGame, timedAchievementLevelFlag, timedLevelDiff);

                    break;
            }
        }

        /// <summary>
        /// The work runs through a Timer set to 0.1 rather than at once. It counts expert skills on
        /// Game.PlayData.Player rather than on the sender. The flag is set only when that count is
        /// above the stored baseline.
        /// </summary>
        void SkillTree_SkillLearned(string skillId)
        {
            Timer timer = new Timer(0.1f, () =>
            {
                OnEvent(BattleEventType.LearnSkill, skillId);

                string achievementFlag = GameConfig.AchievementTitle + "LearnSkill";
                int achievementBegin = Game.Blackboard.GetEntry<int>(achievementFlag);
                int diff = Game.PlayData.Player.SkillTree.GetExpertSkillCount() - achievementBegin;
                if (diff > 0)
                {
                    Game.Achievement.SetFlag(AchievementMode.OneGame, achievementFlag, diff);
                }
            });
            timer.Start();
        }

        /// <summary>
        /// Reads the first character of the node id as the talent category, so the id must be
        /// non-empty. When parsing fails, int.TryParse leaves 0, and the node counts as category 0.
        /// </summary>
        void TalentData_TalentLearned(string nodeId)
        {
            OnEvent(BattleEventType.LearnTalent, nodeId);

            int nodeCategory;
            int.TryParse(nodeId.Substring(0, 1), out nodeCategory);

            // Categories outside Between(0, 5, true) get no flag.
            if (!nodeCategory.Between(0, 5, true))
                return;

            string flagName = GameConfig.AchievementTitle + "TalentType" + nodeCategory;
            Game.Achievement.SetFlag(AchievementMode.OneGame, flagName, 1);
        }

        /// <summary>
        /// diff is the incoming value minus what AreaFriendly[type] returns while the event runs,
        /// and a zero difference ends here with no effect. For example, 10 becoming 13 gives diff
        /// 3, an AreaFriendlyUp hint showing "3", and an Up dialog trigger for every teammate.
        /// </summary>
        void AreaFriendly_ValueChanged(Area type, int now)
        {
            int diff = now - AreaFriendly[type];
            if (diff == 0)
            {
                // hint not sended
                return;
            }
            Game.Event.Send(new HintEventArgs()
            {
                Type = diff > 0 ? HintType.AreaFriendlyUp : HintType.AreaFriendlyDown,
                StringName = "Area" + (int)type,
                Value = Mathf.Abs(diff).ToString()
            });

            // Area flags are set only for areas ordered at or after Area.ybhh小村前 in the enum.
            if (type >= Area.ybhh小村前)
            {
                string flagName = GameConfig.AchievementTitle + "Area" + (int)type;
                Game.Achievement.SetFlag(AchievementMode.OneGame, flagName, diff);
            }

            foreach (CharacterData teammate in Game.Teammates.GetAllData<CharacterData>())
            {
                var triggerType = InteractTriggerType.None;
                if (diff > 0)
                {
                    triggerType = InteractTriggerType.Up;
                }
                else if (diff < 0)
                {
                    triggerType = InteractTriggerType.Down;
                }
                Game.Teammates.ShowInteractDialog(teammate.Id, InteractTriggerTime.AreaFriendlyChanged, triggerType, type);
            }
        }

        /// <summary>
        /// Builds one hint per property change. Money carries the add or subtract method index.
        /// Madness and Moral also update the paired good and bad flags. Reputation and the listed
        /// stats assign their per-game flag to the new value, and the stats also raise their
        /// all-time total. Other properties send no hint.
        /// </summary>
        void PlayerData_ValueChanged(CharacterProperty type, Property property)
        {
            HintEventArgs hintEventArgs = new HintEventArgs();
            int diff = property.Diff;
            // A diff of zero falls to Sub and to CharacterPropertyDown.
            SetFlagAction.Method method = diff > 0 ? SetFlagAction.Method.Add : SetFlagAction.Method.Sub;
            HintType propertyIncreaseOrDecrease = diff > 0 ? HintType.CharacterPropertyUp : HintType.CharacterPropertyDown;

            switch (type)
            {
                case CharacterProperty.Money:
                    hintEventArgs.Type = HintType.Money;
                    hintEventArgs.StateName = "Method" + (int)method;
                    hintEventArgs.Value = Mathf.Abs(diff).ToString();
                    break;
                case CharacterProperty.Madness:
                    hintEventArgs.Type = diff > 0 ? HintType.MadnessUp : HintType.MadnessDown;
                    hintEventArgs.Value = Mathf.Abs(diff).ToString();
                    Logger.Log($"狂狷值{(diff > 0 ? "+" + diff : diff.ToString())}", Logger.LogLevel.MESSAGE);

                    var goodFlagName = GameConfig.AchievementTitle + "CharacterProperty" + (int)type + "Good";
                    var badFlagName = GameConfig.AchievementTitle + "CharacterProperty" + (int)type + "Bad";
                    PropertyAchivementHandler(goodFlagName, badFlagName, property.Value);
                    break;
                case CharacterProperty.Moral:
                    hintEventArgs.Type = diff > 0 ? HintType.MoralUp : HintType.MoralDown;
                    hintEventArgs.Value = Mathf.Abs(diff).ToString();
                    Logger.Log($"道德值{(diff > 0 ? "+" + diff : diff.ToString())}", Logger.LogLevel.MESSAGE);

                    goodFlagName = GameConfig.AchievementTitle + "CharacterProperty" + (int)type + "Good";
                    badFlagName = GameConfig.AchievementTitle + "CharacterProperty" + (int)type + "Bad";
                    PropertyAchivementHandler(goodFlagName, badFlagName, property.Value);
                    break;
                case CharacterProperty.Reputation:
                    hintEventArgs.Type = propertyIncreaseOrDecrease;
                    hintEventArgs.Value = Mathf.Abs(diff).ToString();
                    hintEventArgs.StringName = "CharacterProperty" + (int)type;
                    Logger.Log($"聲望值{(diff > 0 ? "+" + diff : diff.ToString())}", Logger.LogLevel.MESSAGE);

                    string flagName = GameConfig.AchievementTitle + "CharacterProperty" + (int)type;
                    Game.Achievement.AssignFlag(AchievementMode.OneGame, flagName, property.Value);
                    break;
                case CharacterProperty.Speed:
                case CharacterProperty.Attack:
                case CharacterProperty.Direction:
                case CharacterProperty.Hit:
                case CharacterProperty.Dodge:
                case CharacterProperty.Fortune:
                case CharacterProperty.MaxHP:
                case CharacterProperty.MaxSP:
                case CharacterProperty.MaxMP:
                case CharacterProperty.Defence:
                    hintEventArgs.Type = propertyIncreaseOrDecrease;
                    hintEventArgs.Value = Mathf.Abs(diff).ToString();
                    hintEventArgs.StringName = "CharacterProperty" + (int)type;

                    flagName = GameConfig.AchievementTitle + "CharacterProperty" + (int)type;
                    Game.Achievement.AssignFlag(AchievementMode.OneGame, flagName, property.Value);

                    string totalFlagName = GameConfig.TotalAchievementTitle + "CharacterProperty" + (int)type;
                    // Reads the value back from _player rather than from property; both refer to
                    // the same property type.
                    AssignFlagIfValueBigger(totalFlagName, _player.Data[type].Value);
                    break;
                default:
                    hintEventArgs = null;
                    break;
            }

            if (hintEventArgs != null)
            {
                Game.Event.Send(hintEventArgs);
            }

            // Moral and Madness changes also prompt every teammate's interaction dialog, with the
            // direction taken from diff.
            if (type == CharacterProperty.Moral || type == CharacterProperty.Madness)
            {
                InteractTriggerTime triggerTime = type == CharacterProperty.Moral ?
                    InteractTriggerTime.MoralChanged : InteractTriggerTime.MadnessChanged;

                InteractTriggerType triggerType = InteractTriggerType.None;
                if (diff > 0)
                {
                    triggerType = InteractTriggerType.Up;
                }
                else if (diff < 0)
                {
                    triggerType = InteractTriggerType.Down;
                }

                foreach (CharacterData teammate in Game.Teammates.GetAllData<CharacterData>())
                {
                    Game.Teammates.ShowInteractDialog(teammate.Id, triggerTime, triggerType);
                }
            }
        }

        /// <summary>
        /// Seeds the blackboard baselines that the change handlers subtract from. An entry is
        /// written only while it reads 0, so an existing baseline survives a second call, though a
        /// true baseline of 0 is treated as unset. Moral and Madness flags are recomputed from the
        /// current values.
        /// </summary>
        void InitPlayerAchievements(CharacterData data)
        {
            if (data == null) return;
            BlackBoard blackboard = Game.Blackboard;
            if (blackboard == null) return;
            string flagName = string.Empty;

            flagName = GameConfig.AchievementTitle + "Level";
            if (blackboard.GetEntry<int>(flagName) == 0)
            {
                blackboard.SetEntry<int>(flagName, data.Level);
            }

            flagName = GameConfig.TimedAchievementTitle + "Level";
            if (blackboard.GetEntry<int>(flagName) == 0)
            {
                blackboard.SetEntry<int>(flagName, data.Level);
            }

            int propertyValue = data.Data[CharacterProperty.Moral].Value;
            var goodFlagName = GameConfig.AchievementTitle + "CharacterProperty" + (int)CharacterProperty.Moral + "Good";
            var badFlagName = GameConfig.AchievementTitle + "CharacterProperty" + (int)CharacterProperty.Moral + "Bad";
            PropertyAchivementHandler(goodFlagName, badFlagName, propertyValue);

            propertyValue = data.Data[CharacterProperty.Madness].Value;
            goodFlagName = GameConfig.AchievementTitle + "CharacterProperty" + (int)CharacterProperty.Madness + "Good";
            badFlagName = GameConfig.AchievementTitle + "CharacterProperty" + (int)CharacterProperty.Madness + "Bad";
            PropertyAchivementHandler(goodFlagName, badFlagName, propertyValue);
            
            foreach (var kvp in data.Data)
            {
                // Covers every property whose enum value lies between Speed and Defence inclusive,
                // so the enum's declaration order decides which stats are tracked.
                bool isAchievementFlag = kvp.Key >= CharacterProperty.Speed
                    && kvp.Key <= CharacterProperty.Defence;

                if (isAchievementFlag)
                {
                    flagName = GameConfig.AchievementTitle + "CharacterProperty" + (int)kvp.Key;
                    if (blackboard.GetEntry<int>(flagName) == 0)
                    {
                        blackboard.SetEntry(flagName, kvp.Value.Value);
                    }
                    var totalFlagName = GameConfig.TotalAchievementTitle + "CharacterProperty" + (int)kvp.Key;
                    AssignFlagIfValueBigger(totalFlagName, kvp.Value.Value);
                }
            }

            // Only the first clicked talent node is considered; its category is parsed in the same
            // way as in TalentData_TalentLearned.
            string firstNode = data.TalentData.ClickedNodes.FirstOrDefault();
            if (!firstNode.IsNullOrEmpty())
            {
                int nodeCategory;
                int.TryParse(firstNode.Substring(0, 1), out nodeCategory);
                if (!nodeCategory.Between(0, 5, true)) return;

                flagName = GameConfig.AchievementTitle + "TalentType" + nodeCategory;
                if (blackboard.GetEntry<int>(flagName) == 0)
                {
                    Game.Achievement.SetFlag(AchievementMode.OneGame, flagName, 1);
                }
            }

        }

        /// <summary>
        /// Positive values drive the good flag and negative values the bad flag, each measured
        /// against its baseline, and the opposite flag is given its negated baseline when that
        /// baseline is non-zero. For example, a value of 12 with good baseline 5 passes 7, and a
        /// bad baseline of 3 passes -3. A value of -4 with bad baseline 1 passes 3 to the bad flag.
        /// A value of 0 passes each non-zero baseline negated.
        /// </summary>
        private void PropertyAchivementHandler(string goodFlagName, string badFlagName, int propertyValue)
        {
            int goodBegin = Game.Blackboard.GetEntry<int>(goodFlagName);
            int badBegin = Game.Blackboard.GetEntry<int>(badFlagName);
            if (propertyValue > 0)
            {
                int propertyChanage = propertyValue - goodBegin;
                Game.Achievement.SetFlag(AchievementMode.OneGame, goodFlagName, propertyChanage);
                if (badBegin != 0)
                {
                    Game.Achievement.SetFlag(AchievementMode.OneGame, badFlagName, -badBegin);
                }
            }
            else if (propertyValue < 0)
            {
                int propertyChanage = -propertyValue - badBegin;
                Game.Achievement.SetFlag(AchievementMode.OneGame, badFlagName, propertyChanage);
                if (goodBegin != 0)
                {
                    Game.Achievement.SetFlag(AchievementMode.OneGame, goodFlagName, -goodBegin);
                }
            }
            else if (propertyValue == 0)
            {
                if (goodBegin != 0)
                {
                    Game.Achievement.SetFlag(AchievementMode.OneGame, goodFlagName, -goodBegin);
                }
                if (badBegin != 0)
                {
                    Game.Achievement.SetFlag(AchievementMode.OneGame, badFlagName, -badBegin);
                }
            }
        }

        /// <summary>
        /// Keeps a high-water mark in Total mode: the flag is assigned only when value exceeds what
        /// Game.Achievement currently holds, so lower values in later games never lower it.
        /// </summary>
        private void AssignFlagIfValueBigger(string flagName, int value)
        {
            int currentTotalValue = Game.Achievement.GetEntry<int>(flagName);
            if (value > currentTotalValue)
            {
                Game.Achievement.AssignFlag(AchievementMode.Total, flagName, value);
            }
        }
    }
}
