using Fenratro.Data;

namespace Fenratro.Events
{
    public class NormalEventArgs : System.EventArgs
    {
        public InventoryEx ItemEx;
        public ICharacter Character;
    }
}
