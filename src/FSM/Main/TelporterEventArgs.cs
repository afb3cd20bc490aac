using UnityEngine;

namespace Fenratro.FSM.Main
{
    /// <summary>The "TELEPORTER" event of the main state machine: where the player lands.</summary>
    public class TelporterEventArgs : System.EventArgs
    {
        public Vector3 Position;
    }
}
