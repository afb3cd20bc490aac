/*
 * Holds the file path of a sound effect as a data record; setting an ordinally equal path raises
 * no change notification.
 */
using FileHelpers;

namespace Fenratro.Data
{
    public class SoundEffectItem : Item
    {
        private string path;
        [FileHelpers.FieldOrderAttribute(5)]
        [DisplayName("音效路徑")]
        public string Path
        {
            get
            {
                return this.path;
            }
            set
            {
                if (global::System.String.Equals(this.path, value, global::System.StringComparison.Ordinal))
                    return;
                this.path = value;
                this.OnPropertyChanged("Path");
            }
        }
    }
}
