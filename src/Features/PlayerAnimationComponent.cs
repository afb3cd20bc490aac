using UnityEngine;

namespace Fenratro.Features
{
    public class PlayerAnimationComponent
    {
        public PlayerAnimationComponent(Animator animator) { }
    }
}
