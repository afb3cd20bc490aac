namespace Fenratro.Flow
{
    public class ReplenishAction
    {
        public ReplenishAction(string characterId, string itemId, string tokenName, (int d, int h) time, string lastTime) { }
    }
}
