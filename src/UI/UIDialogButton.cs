using Fenratro.Audio;

namespace Fenratro.UI
{
    /// <summary>A button of a dialog; its sound plays when the player presses it.</summary>
    public class UIDialogButton : WgButton
    {
        public SoundEffect ConfrimSoundEffect { get; set; } = new SoundEffect("Confirm");
    }
}
