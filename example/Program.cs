using System;
using UnityEngine;

namespace Fenratro.Example
{
    // The host's part: what Unity would do to start the game.
    public static class Program
    {
        public static void Main(string[] args)
        {
            // the scene: the player (tagged, with its avatar and animator) and the object that carries the start
            var player = new GameObject("Player") { tag = GameConfig.PlayerTag };
            var avatar = new GameObject("ma00000");
            avatar.transform.SetParent(player.transform);
            avatar.AddComponent<Animator>();
            new GameObject("Game").AddComponent<GameStart>();

            // one second of frames
            EngineLoop.Tick(50);

            Console.WriteLine($"After 50 frames: world time {Game.Time.CurrentTime:yyyy/MM/dd HH:mm:ss}, play time {Game.PlayData.TotalTime.TotalSeconds:0.00} s");
        }
    }
}
