/*
 * Holds one tab-delimited nickname record: a name, a description, stat bonuses per
 * CharacterProperty, the characters it is limited to, and a script file id. Every property setter
 * stores the new value and calls OnPropertyChanged only when it differs from the stored one. After
 * parsing, OnAfterItemParse uses the script id to load the script text into LuaCode. The file
 * reader skips the hidden members LuaCode, LuaArgs, Order, isNew and isAvailable, so they keep
 * their defaults until code sets them.
 */
using System;
using System.Collections.Generic;
using Fenratro.Utility;

namespace Fenratro.Data
{
    [FileHelpers.DelimitedRecordAttribute("\t")]
    public class NicknameItem : Item, IAfterItemParse, ILuaScript
    {
        private string name;
        private string description;
        private Fenratro.Utility.EnumArray<CharacterProperty, int> effect;
        private List<string> onlyAvailableFor;
        private string luaCode;
        private List<string> luaArgs;
        private BufferOrder order;
        /// <summary>
        /// A new nickname starts flagged as new, and isAvailableValue starts false.
        /// </summary>
        private bool isNewValue = true;
        private bool isAvailableValue;

        /// <summary>
        /// 顯示的名字
        /// </summary>
        [DisplayName("稱號名稱")]
        [FileHelpers.FieldOrder(5)]
        public string Name
        {
            get => name;
            set
            {
                // Strings are compared with the current culture, so assigning an equal string
                // raises no notification.
                if (string.Equals(name, value, StringComparison.CurrentCulture)) { return; }
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        [DisplayName("稱號描述")]
        [FileHelpers.FieldOrder(10)]
        public string Description
        {
            get => description;
            set
            {
                if (string.Equals(description, value, StringComparison.CurrentCulture)) { return; }
                description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// 增加的屬性
        /// </summary>
        [DisplayName("稱號效果")]
        [FileHelpers.FieldConverter(typeof(EnumIntArrayConverter<CharacterProperty>))]
        [FileHelpers.FieldOrder(15)]
        public Fenratro.Utility.EnumArray<CharacterProperty, int> Effect
        {
            get => effect;
            set
            {
                // The == check decides whether a change is reported, so for EnumArray it depends
                // on how that type defines ==. Editing the array in place never notifies.
                if (effect == value) { return; }
                effect = value;
                OnPropertyChanged(nameof(Effect));
            }
        }

        /// <summary>
        /// 只有專屬這此稱號的人會顯示
        /// 為空的話表示共用稱號
        /// </summary>
        [DisplayName("稱號專屬 (不填表示共用稱號)")]
        [FileHelpers.FieldConverter(typeof(StringListConverter))]
        [FileHelpers.FieldOrder(20)]
        public List<string> OnlyAvailableFor
        {
            get => onlyAvailableFor;
            set
            {
                // List == is reference equality: assigning a new list with the same entries still
                // notifies, while adding to the current list does not.
                if (onlyAvailableFor == value) { return; }
                onlyAvailableFor = value;
                OnPropertyChanged(nameof(OnlyAvailableFor));
            }
        }

        /// <summary>
        /// The script id is a public field, so changing it raises no notification. OnAfterItemParse
        /// reads it after the record is parsed.
        /// </summary>
        [FileHelpers.FieldOrder(40)]
        [DisplayName("事件檔案")]
        public string luaFileId;

        [FileHelpers.FieldHidden]
        public string LuaCode
        {
            get => luaCode;
            set
            {
                if (string.Equals(luaCode, value, StringComparison.CurrentCulture)) { return; }
                luaCode = value;
                OnPropertyChanged(nameof(LuaCode));
            }
        }

        [FileHelpers.FieldHidden]
        public List<string> LuaArgs
        {
            get => luaArgs;
            set
            {
                if (luaArgs == value) { return; }
                luaArgs = value;
                OnPropertyChanged(nameof(LuaArgs));
            }
        }

        [FileHelpers.FieldHidden]
        public BufferOrder Order { 
            get => order;
            set
            {
                if (order == value) { return; }
                order = value;
                OnPropertyChanged(nameof(Order));
            }
        }

        [FileHelpers.FieldHidden]
        public bool isNew { 
            get => isNewValue;
            set
            {
                if (isNewValue == value) { return; }
                isNewValue = value;
                OnPropertyChanged(nameof(isNew));
            }
        }

        [FileHelpers.FieldHidden]
        public bool isAvailable
        {
            get => isAvailableValue;
            set
            {
                if (isAvailableValue == value) { return; }
                isAvailableValue = value;
                OnPropertyChanged(nameof(isAvailable));
            }
        }

        public void OnAfterItemParse(Resource.IResourceProvider res, IDataProvider data)
        {
            // An empty id and the id "0" both mean there is no script, and LuaCode is left as it
            // was.
            if (string.IsNullOrEmpty(luaFileId) || luaFileId == "0") { return; }
            // The path is the script folder, then the id, then ".txt", so id 12 gives
            // NickNameScriptPath + "12.txt". Assigning through LuaCode notifies only if the loaded
            // text differs.
            LuaCode = res.LoadString($@"{GameConfig.NickNameScriptPath}{luaFileId}.txt");
        }
    }
}
