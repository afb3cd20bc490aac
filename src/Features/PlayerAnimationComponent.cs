using UnityEngine;

namespace Fenratro.Features
{
    /// <summary>The animator that plays the player's animations.</summary>
    public class PlayerAnimationComponent
    {
        public PlayerAnimationComponent(Animator animator)
        {
            Animator = animator;
        }

        public Animator Animator { get; }
    }
}
