using Fenratro.Battle;

namespace Fenratro.Data
{
    public class LuaBattleEvent
    {
        public void OnEvent(BattleEventType type, params object[] args) { }
    }
}
