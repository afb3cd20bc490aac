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
    public partial class InventoryItem : Fenratro.Data.Item
    {
        public virtual void OnAfterItemParse(IResourceProvider res, IDataProvider data) { }
        public string Name { get; set; }
        public string Description { get; set; }
        public InventoryLevel Level { get; set; }
        public Sprite Icon { get; set; }
        public int BuyPrice { get; set; }
        public int SellPrice { get; set; }
        public InventoryType ParentType { get; set; }
        public InventoryType Type { get; set; }
    }
}
