using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.ComponentModel;
using System.Threading.Tasks;
using Artemis;
using Artemis.Blackboard;
using Fenratro.Data;
using Fenratro.Data.Graph;
using Fenratro.Battle;
using Fenratro.Resource;
using Fenratro.Utility;
using Fenratro.Features;
using Fenratro.Flow;
using Fenratro.FlowScript;
using Fenratro.Events;
using Fenratro.FSM.Main;
using Fenratro.FSM.Player;
using Fenratro.UI;
using Fenratro.Platform;
using Fenratro.Audio;
using Fenratro.GameInput;
using Fenratro.Flow.Battle;
using Ninject;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Fenratro.Data
{
    public partial class InventoryEx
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
