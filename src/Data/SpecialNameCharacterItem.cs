/*
 * Links one particular surname and given name to a question-collection number and a Character
 * template id. The row is read as a tab-delimited record whose columns follow FieldOrder. The
 * three properties notify only on real changes. CharacterID is a plain field linked to Character
 * by attribute, and it raises no notification.
 */
using FileHelpers;
using Fenratro.Resource;
using Fenratro.Flow;

namespace Fenratro.Data
{
    /// <summary>
    /// Each line is split on tabs, and the fields are filled in FieldOrder sequence: surname, given
    /// name, collection number, then character id.
    /// </summary>
    [DelimitedRecord("\t")]
    public class SpecialNameCharacterItem : Item
    {
        private string surname;
        [DisplayName("姓氏")]
        [FileHelpers.FieldOrderAttribute(5)]
        public string Surname
        {
            get
            {
                return this.surname;
            }
            set
            {
                if (global::System.String.Equals(this.surname, value, global::System.StringComparison.Ordinal))
                    return;
                this.surname = value;
                this.OnPropertyChanged("Surname");
            }
        }
        private string lastname;
        [DisplayName("名字")]
        [FileHelpers.FieldOrderAttribute(10)]
        public string Lastname
        {
            get
            {
                return this.lastname;
            }
            set
            {
                if (global::System.String.Equals(this.lastname, value, global::System.StringComparison.Ordinal))
                    return;
                this.lastname = value;
                this.OnPropertyChanged("Lastname");
            }
        }
        /// <summary>
        /// This is an int column, so the cell must parse as an integer.
        /// </summary>
        private int collectionID;
        [DisplayName("問題集編號出現")]
        [FileHelpers.FieldOrderAttribute(15)]
        public int CollectionID
        {
            get
            {
                return this.collectionID;
            }
            set
            {
                if (this.collectionID == value)
                    return;
                this.collectionID = value;
                this.OnPropertyChanged("CollectionID");
            }
        }
        /// <summary>
        /// Unlike the properties above, assigning this field raises no OnPropertyChanged.
        /// </summary>
        [DisplayName("使用的Character模板")]
        [LinkTo("Character")]
        [FileHelpers.FieldOrderAttribute(20)]
        public string CharacterID;
    }
}
