using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.Data
{
    public class InventoryEx
    {
        public string Id { get; set; }
        public string ItemId { get; set; }
        public InventoryItem Item { get; set; }
        public int Count { get; set; }
        public int Durability { get; set; }
        public int MaxDurability { get; set; }
        public List<string> EffectId { get; set; }
        public Dictionary<string, int> ForgeMaterials { get; set; }
        public Dictionary<HurtType, int> Hurt { get; set; }
        public (int a, int d) GetHurt(HurtType type) { return default; }
        public int GetReplenish(int interval) { return default; }
        public bool IsNew { get; set; }
        public int Weight { get; set; }
        public bool IsTheSame(InventoryEx other) { return default; }
        public InventoryLevel Level { get; set; }
        public Color LevelColor { get; set; }
        public string QualityTitle { get; set; }
        public List<string> QuenchEffect { get; set; }
    }
}
