using UnityEngine;

namespace Fenratro.FSM.Player
{
    /// <summary>The player's state machine (from the prefab FSM/PlayerStateMachine): it holds the player object it drives.</summary>
    public class PlayerStateMachine : UnityEngine.MonoBehaviour
    {
        public GameObject Player { get; set; }
    }
}
