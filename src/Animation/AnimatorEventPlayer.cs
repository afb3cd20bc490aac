using Fenratro.Audio;

namespace Fenratro.Animation
{
    /// <summary>Receives the events that animation clips send (on the animator's object) and plays their sound.</summary>
    public class AnimatorEventPlayer : UnityEngine.MonoBehaviour
    {
        public void PlaySound(string soundId)
        {
            new SoundEffect(soundId).PlayOnce();
        }
    }
}
