using UnityEngine;

namespace Fenratro.FSM.Player
{
    public class PlayerStateMachine : UnityEngine.MonoBehaviour
    {
        public GameObject Player { get; set; }
    }
}
