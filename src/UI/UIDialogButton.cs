using Fenratro.Audio;

namespace Fenratro.UI
{
    public class UIDialogButton
    {
        public SoundEffect ConfrimSoundEffect { get; set; }
    }
}
