/*
 * Records how an NPC reacts to one item: which character, which item, whether it is liked, a talk
 * id, and a comma-separated list of voice ids. After parsing, OnAfterItemParse turns the voice ids
 * into loaded AudioClips kept in VoiceItem, and GetVoice picks one of them when a voice is needed.
 * OnAfterItemParse must run before GetVoice can return any clip. Each setter notifies only on a
 * real change.
 */
using System;
using System.Collections.Generic;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.Data
{
    [FileHelpers.DelimitedRecordAttribute("\t")]
    public class NpcInventoryItem : Item , IAfterItemParse
    {
        private string characterID;
        private string itemID;
        private bool isLike;
        private string talkID;
        private string voiceID;
        /// <summary>
        /// Filled only by OnAfterItemParse, so it stays null until that method runs.
        /// </summary>
        private List<AudioClip> voiceItem;

        [FileHelpers.FieldOrder(5)]
        [DisplayName("CharacterID")]
        public string CharacterID
        {
            get => characterID;
            set
            {
                if (string.Equals(characterID, value, StringComparison.CurrentCulture)) { return; }
                characterID = value;
                OnPropertyChanged(nameof(CharacterID));
            }
        }

        [FileHelpers.FieldOrder(10)]
        [DisplayName("物品ID")]
        public string ItemID
        {
            get => itemID;
            set
            {
                if (string.Equals(itemID, value, StringComparison.CurrentCulture)) { return; }
                itemID = value;
                OnPropertyChanged(nameof(ItemID));
            }
        }

        [DisplayName("喜歡或討厭")]
        [FileHelpers.FieldOrder(15)]
        public bool IsLike
        {
            get => isLike;
            set
            {
                if (isLike == value) { return; }
                isLike = value;
                OnPropertyChanged(nameof(IsLike));
            }
        }

        [DisplayName("對話ID")]
        [FileHelpers.FieldOrder(20)]
        public string TalkID
        {
            get => talkID;
            set
            {
                if (string.Equals(talkID, value, StringComparison.CurrentCulture)) { return; }
                talkID = value;
                OnPropertyChanged(nameof(TalkID));
            }
        }

        [DisplayName("語音ID")]
        [FileHelpers.FieldOrder(30)]
        public string VoiceID
        {
            get => voiceID;
            set
            {
                if (string.Equals(voiceID, value, StringComparison.CurrentCulture)) { return; }
                voiceID = value;
                OnPropertyChanged(nameof(VoiceID));
            }
        }

        [FileHelpers.FieldHidden]
        public List<AudioClip> VoiceItem
        {
            get => voiceItem;
            // Because the setter is protected, outside code can read the clip list but only this
            // class or a subclass can replace it.
            protected set
            {
                if (voiceItem == value) { return; }
                voiceItem = value;
                OnPropertyChanged(nameof(VoiceItem));
            }
        }

        public AudioClip GetVoice()
        {
            // When HasData reports no clips, the caller gets null, so callers must handle a
            // missing voice.
            if (!VoiceItem.HasData()) { return null; }
            return VoiceItem.Random();
        }

        public void OnAfterItemParse(Resource.IResourceProvider res, IDataProvider data)
        {
            // A fresh list on every call means a repeated parse does not pile up clips. An empty
            // VoiceID still leaves an empty list rather than null.
            VoiceItem = new List<AudioClip>();
            if (!string.IsNullOrEmpty(VoiceID))
            {
                // The pieces are not trimmed: "a,b" loads two clips, but in "a, b" the second id
                // keeps its leading space.
                var vId = VoiceID.Split(',');
                if (vId == null || vId.Length == 0) { return; }
                for (int i = 0; i < vId.Length; i++)
                {
                    var path = string.Format(GameConfig.TalkAudioPath, vId[i]);
                    var audio = res.Load<AudioClip>(path);
                    if (audio == null)
                    {
                        // A clip that cannot be loaded is logged with this item's Id and skipped,
                        // and the remaining ids still load.
                        Logger.LogError($"{this.Id}找不到{vId[i]}的語音檔案");
                        continue;
                    }
                    VoiceItem.Add(audio);
                }
            }
        }
    }
}
