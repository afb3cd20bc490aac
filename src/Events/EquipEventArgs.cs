using System;
using Fenratro.Data;

namespace Fenratro.Events
{
    public class EquipEventArgs : System.EventArgs
    {
        public InventoryEx ItemEx;
        public ICharacter Character;
        public EquipType Type;
        public Action CallBack;
    }
}
