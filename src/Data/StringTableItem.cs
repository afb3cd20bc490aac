/*
 * Holds one string value per string-table entry; its single column is placed by FieldOrder, and
 * setting an ordinally equal string raises no notification.
 */
using FileHelpers;

namespace Fenratro.Data
{
    public class StringTableItem : Item
    {
        private string stringValue;
        [FileHelpers.FieldOrderAttribute(5)]
        public string StringValue
        {
            get
            {
                return this.stringValue;
            }
            set
            {
                if (global::System.String.Equals(this.stringValue, value, global::System.StringComparison.Ordinal))
                    return;
                this.stringValue = value;
                this.OnPropertyChanged("StringValue");
            }
        }
    }
}
