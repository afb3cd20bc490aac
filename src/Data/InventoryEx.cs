using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>
    /// One owned stack of an item (or one piece of equipment, which has an instance Id). Unset per-piece values
    /// (durability, level, weight, hurt, effects) read as the item definition's.
    /// </summary>
    public class InventoryEx
    {
        string itemId;
        InventoryItem item;
        int? durability;
        int? maxDurability;
        int? weight;
        InventoryLevel? level;
        Dictionary<HurtType, int> hurt;
        List<string> effectId;

        public string Id { get; set; }

        public string ItemId
        {
            get => itemId;
            set
            {
                if (itemId == value) return;
                itemId = value;
                item = null;
            }
        }

        [JsonIgnore, MessagePack.IgnoreMember]
        public InventoryItem Item
        {
            get
            {
                if (item == null && !string.IsNullOrEmpty(itemId))
                    item = Game.Data?.Get<InventoryItem>(itemId);
                return item;
            }
            set
            {
                item = value;
                itemId = value?.Id;
            }
        }

        public int Count { get; set; }

        public bool IsNew { get; set; }

        public int Durability
        {
            get => durability ?? MaxDurability;
            set => durability = value;
        }

        public int MaxDurability
        {
            get => maxDurability ?? (Item is EquipInventoryItem e ? e.Durability : (Item as NormalInventoryItem)?.Durability ?? 0);
            set => maxDurability = value;
        }

        public int Weight
        {
            get => weight ?? (Item is EquipInventoryItem e ? e.Weight : (Item as NormalInventoryItem)?.Weight ?? 0);
            set => weight = value;
        }

        public InventoryLevel Level
        {
            get => level ?? Item?.Level ?? InventoryLevel.Normal;
            set => level = value;
        }

        public Dictionary<HurtType, int> Hurt
        {
            get => hurt ?? (Item as EquipInventoryItem)?.Hurt;
            set => hurt = value;
        }

        public List<string> EffectId
        {
            get => effectId ?? (Item as EquipInventoryItem)?.EffectId;
            set => effectId = value;
        }

        public List<string> QuenchEffect { get; set; } = new List<string>();

        public Dictionary<string, int> ForgeMaterials { get; set; } = new Dictionary<string, int>();

        public string QualityTitle { get; set; } = string.Empty;

        [JsonIgnore, MessagePack.IgnoreMember]
        public Color LevelColor
        {
            get => levelColor ?? LevelColors[Mathf.Clamp((int)Level, 0, LevelColors.Length - 1)];
            set => levelColor = value;
        }
        Color? levelColor;

        static readonly Color[] LevelColors =
        {
            Color.white, new Color(0.4f, 0.8f, 0.4f), new Color(0.3f, 0.6f, 1f), new Color(0.7f, 0.4f, 1f), new Color(1f, 0.6f, 0.1f)
        };

        /// <summary>Attack and defence of one hurt type: a weapon's value attacks, armour's defends.</summary>
        public (int a, int d) GetHurt(HurtType type)
        {
            int value = 0;
            Hurt?.TryGetValue(type, out value);
            return Item?.ParentType == InventoryType.Weapon ? (value, 0) : (0, value);
        }

        /// <summary>Hours until an NPC restocks this item: the item's own interval when it has one, else the given one.</summary>
        public int GetReplenish(int interval)
        {
            int own = Item?.ReplenishHours ?? 0;
            return own > 0 ? own : interval;
        }

        /// <summary>The same piece (by instance Id), or for stacks without an Id the same item.</summary>
        public bool IsTheSame(InventoryEx other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            if (!string.IsNullOrEmpty(Id) || !string.IsNullOrEmpty(other.Id))
                return Id == other.Id;
            return ItemId == other.ItemId;
        }

        /// <summary>A copy of this stack holding count items.</summary>
        public InventoryEx Clone(int count)
        {
            var copy = (InventoryEx)MemberwiseClone();
            copy.Count = count;
            copy.hurt = hurt == null ? null : new Dictionary<HurtType, int>(hurt);
            copy.effectId = effectId == null ? null : new List<string>(effectId);
            copy.QuenchEffect = new List<string>(QuenchEffect ?? new List<string>());
            copy.ForgeMaterials = new Dictionary<string, int>(ForgeMaterials ?? new Dictionary<string, int>());
            return copy;
        }
    }
}
