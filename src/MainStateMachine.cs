using Fenratro.FSM.Main;

namespace Fenratro
{
    /// <summary>The game's main state machine: it takes the events of the world (a teleport moves the player).</summary>
    public class MainStateMachine
    {
        public void SendEvent(string eventName, object args)
        {
            switch (eventName)
            {
                case "TELEPORTER":
                    if (args is TelporterEventArgs e)
                        Teleport(e);
                    break;
                default:
                    Logger.Log($"狀態機沒有處理事件 {eventName}");
                    break;
            }
        }

        void Teleport(TelporterEventArgs e)
        {
            var player = Game.PlayerFSM?.Player;
            if (player == null)
            {
                Logger.LogError("傳送失敗 : 沒有主角 !!");
                return;
            }
            player.transform.position = e.Position;
            if (Game.PlayData != null)
                Game.PlayData.PlayerPostioion = e.Position;
        }
    }
}
