namespace Fenratro.Animation
{
    public class AnimatorEventPlayer : UnityEngine.MonoBehaviour
    {
    }
}
