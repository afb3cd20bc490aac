using System.IO;
using System.Linq;
using Artemis;
using Artemis.Blackboard;
using Fenratro.Data;
using Fenratro.Features;
using Fenratro.Platform;
using Fenratro.Resource;
using UnityEngine;

namespace Fenratro
{
    /// <summary>The scene object that starts the game: creates the services on Game, then begins a new game.</summary>
    public class GameStart : MonoBehaviour
    {
        /// <summary>The data folder; empty: the Resources folder next to the game's assembly.</summary>
        [SerializeField]
        string dataPath;

        void Awake()
        {
            string root = string.IsNullOrEmpty(dataPath)
                ? Path.Combine(Path.GetDirectoryName(typeof(GameStart).Assembly.Location), "Resources")
                : dataPath;

            var resource = new FileResourceProvider(root);
            // the player's state-machine prefab, as Unity's assets hold it
            resource.Add("FSM/PlayerStateMachine", new GameObject("PlayerStateMachine").AddComponent<FSM.Player.PlayerStateMachine>().gameObject);
            Game.Resource = resource;
            Game.Data = new AsyncDataManager(Game.Resource);
            var tables = Game.Data.Get<Item>().Values.GroupBy(item => item.GetType().Name).Select(g => $"{g.Key} {g.Count()}");
            Logger.Log($"資料表載入完成：{string.Join(", ", tables)}");
            Game.Event = new EventManager();
            Events.HintReceiver.Register(Game.Event);
            Events.InventoryReceiver.Register(Game.Event);
            Game.Time = gameObject.AddComponent<TimeSystem>();
            Game.Blackboard = new BlackBoard();
            Game.Achievement = new AchievementManager(Game.Data);
            Game.UI = new UIManager();
            Game.EntityManager = new EntityManager();
            Game.Teammates = new TeammateManager();
            Game.Culler = new CullingManager();
            Game.FSM = new MainStateMachine();

            WeGamePlatform platform = gameObject.AddComponent<WeGamePlatform>();
            Game.Platform = platform;
            platform.Initialize();

            NewGame();
        }

        void NewGame()
        {
            Game.PlayData = new GameData(new CharacterManager(Game.Data));

            Game.Achievement.LoadData();
            Game.Achievement.ApplyGameFlag();
            var modes = Game.Data.Get<AchievementItem>().Values.Select(a => a.Mode).ToList();
            foreach (AchievementMode mode in new[] { AchievementMode.Normal, AchievementMode.OneGame })
            {
                if (modes.Contains(mode))
                    Game.Achievement.InitTrigger(mode);
            }

            Logger.Log($"新遊戲開始：世界時間 {Game.Time.CurrentTime:yyyy/MM/dd HH:mm}，角色 {Game.PlayData.Character.Characters.Count} 位");

            if (GameObject.FindGameObjectWithTag(GameConfig.PlayerTag) != null)
            {
                Game.PlayerFSM = Game.PlayData.CreatePlayer(Game.EntityManager.Create(GameConfig.PlayerTag));
                Logger.Log($"主角 {Game.PlayData.Player.SurName}{Game.PlayData.Player.Name} 已綁定");
            }
        }
    }
}
