using UnityEngine;

namespace Fenratro.FSM.Main
{
    public class TelporterEventArgs : System.EventArgs
    {
        public Vector3 Position;
    }
}
