using UnityEngine;

namespace Fenratro.FSM.Player
{
    /// <summary>The player's state machine (from the prefab FSM/PlayerStateMachine): it drives the player object.</summary>
    public class PlayerStateMachine : UnityEngine.MonoBehaviour
    {
        public GameObject Player { get; set; }
    }
}
