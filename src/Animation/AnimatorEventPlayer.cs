namespace Fenratro.Animation
{
    /// <summary>The receiver of the events that animation clips send on the animator's object (none are sent here).</summary>
    public class AnimatorEventPlayer : UnityEngine.MonoBehaviour
    {
    }
}
