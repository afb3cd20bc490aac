namespace Fenratro.Flow
{
    public class ReplenishMoneyAction
    {
        public string characterID;
        public string tokenName;
        public (int d, int h) replenushTime;
        public string lastReplenishTime;
    }
}
