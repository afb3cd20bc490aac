namespace Fenratro.Audio
{
    public class SoundEffect
    {
        public SoundEffect(string id) { }
        public void PlayOnce() { }
    }
}
