/*
 * Describes a smelting formula row: the resulting item, the material category and level, how many
 * materials are needed, and an optional id for specific materials. The row is read as a
 * tab-delimited record, with columns placed by FieldOrder. AssignedMaterialsId carries a LinkTo
 * attribute that names AssignedMaterials, a list of NormalInventoryItem that FieldHidden keeps out
 * of the file columns.
 */
using FileHelpers;
using Fenratro.Resource;
using Fenratro.Flow;
using System.Collections.Generic;

namespace Fenratro.Data
{
    /// <summary>
    /// FileHelpers splits each line on tab characters and maps the pieces to fields by FieldOrder
    /// value.
    /// </summary>
    [DelimitedRecord("\t")]
    public class SmeltFormulaItem : Item
    {
        private string itemId;
        [FileHelpers.FieldOrderAttribute(5)]
        [DisplayName("物品ID")]
        public string ItemId
        {
            get
            {
                return this.itemId;
            }
            set
            {
                if (global::System.String.Equals(this.itemId, value, global::System.StringComparison.Ordinal))
                    return;
                this.itemId = value;
                this.OnPropertyChanged("ItemId");
            }
        }
        private InventoryType type;
        [FileHelpers.FieldOrderAttribute(10)]
        [DisplayName("材料分類")]
        public InventoryType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                if (this.type == value)
                    return;
                this.type = value;
                this.OnPropertyChanged("Type");
            }
        }
        private InventoryLevel materialLevel;
        [FileHelpers.FieldOrderAttribute(15)]
        [DisplayName("材料階級")]
        public InventoryLevel MaterialLevel
        {
            get
            {
                return this.materialLevel;
            }
            set
            {
                if (this.materialLevel == value)
                    return;
                this.materialLevel = value;
                this.OnPropertyChanged("MaterialLevel");
            }
        }
        private int materialCount;
        [FileHelpers.FieldOrderAttribute(20)]
        [DisplayName("需求材料數量")]
        public int MaterialCount
        {
            get
            {
                return this.materialCount;
            }
            set
            {
                if (this.materialCount == value)
                    return;
                this.materialCount = value;
                this.OnPropertyChanged("MaterialCount");
            }
        }
        /// <summary>
        /// This is a public field, not a notifying property, so assigning it raises no
        /// OnPropertyChanged.
        /// </summary>
        [DisplayName("限定的材料")]
        [LinkTo("AssignedMaterials")]
        [FileHelpers.FieldOrderAttribute(30)]
        public string AssignedMaterialsId;
        /// <summary>
        /// No file column fills this list.
        /// </summary>
        [FileHelpers.FieldHiddenAttribute]
        [Fenratro.Flow.Filter]
        public List<NormalInventoryItem> AssignedMaterials;
    }
}
