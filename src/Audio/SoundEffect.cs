using System.Collections.Generic;
using Fenratro.Data;

namespace Fenratro.Audio
{
    /// <summary>A sound by SoundEffectItem id. Nothing is heard here: playing logs the sound and records its id in Played.</summary>
    public class SoundEffect
    {
        public static List<string> Played { get; } = new List<string>();

        public string Id { get; }

        public SoundEffect(string id)
        {
            Id = id;
        }

        public void PlayOnce()
        {
            if (string.IsNullOrEmpty(Id))
                return;
            Played.Add(Id);
            Logger.Log($"[sound] {Id} {Game.Data?.Get<SoundEffectItem>(Id)?.Path}");
        }
    }
}
