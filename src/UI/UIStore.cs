namespace Fenratro.UI
{
    public class UIStore
    {
        public enum TransactionType
        {
            StoreNpcDontWant
        }
    }
}
