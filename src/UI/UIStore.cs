namespace Fenratro.UI
{
    /// <summary>The trade screen; its controllers are the StoreInventoryController family.</summary>
    public class UIStore : UIForm
    {
        /// <summary>Why the store refuses a move.</summary>
        public enum TransactionType
        {
            StoreNpcDontWant
        }
    }
}
