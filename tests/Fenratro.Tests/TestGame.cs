using System;
using System.IO;
using Artemis;
using Artemis.Blackboard;
using Fenratro.Data;
using Fenratro.Features;
using Fenratro.Resource;
using UnityEngine;

namespace Fenratro.Tests
{
    // A new folder under the temp path for one test's files, deleted with it.
    sealed class TempFolder : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "fenratro-" + Guid.NewGuid().ToString("N"));

        public TempFolder()
        {
            Directory.CreateDirectory(Root);
        }

        // Writes a file at a path under the folder, making its folders.
        public void Write(string path, string text)
        {
            string full = Path.Combine(Root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            File.WriteAllText(full, text);
        }

        public void Dispose()
        {
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
        }
    }

    static class TestGame
    {
        // A new game on the game's own services over these tables and resources, the scene of the last one cleared.
        public static void Start(DataManager data, string resourceRoot)
        {
            EngineLoop.Clear();
            Game.Data = data;
            Game.Resource = new FileResourceProvider(resourceRoot);
            Game.Event = new EventManager();
            Game.UI = new UIManager();
            Game.Blackboard = new BlackBoard();
            Game.Achievement = new AchievementManager(data);
            Game.EntityManager = new EntityManager();
            Game.Teammates = new TeammateManager();
            Game.Culler = new CullingManager();
            Game.FSM = new MainStateMachine();
            Game.PlayData = new GameData(new CharacterManager(data));
        }

        // The player (the character table's unless another is given) bound as CreatePlayer binds it, without a scene.
        public static Character BindPlayer(Character player = null, GameObject avatar = null)
        {
            var entity = new Entity();
            entity.AddComponent(new AvatarComponent(avatar));
            Game.PlayData.SetPlayer(entity, new CharacterData(player ?? Game.PlayData.Character[GameConfig.PlayerTag]));
            return Game.PlayData.Player;
        }
    }
}
