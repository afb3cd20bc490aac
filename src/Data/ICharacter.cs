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
    public interface ICharacter : System.ComponentModel.INotifyPropertyChanged
    {
        string Id { get; }
        string Name { get; set; }
        string SurName { get; set; }
        string Description { get; }
        int Level { get; }
        int Exp { get; }
        int MaxExp { get; }
        int MaxWeight { get; }
        Sprite HeadSprite { get; }
        NicknameItem Nickname { get; set; }
        SkillNodeItem CurrentNeiGong { get; }
        ILearningSkillNode LearningSkillNode { get; }
        EventBasedEnumArray<CharacterProperty, Property> Data { get; }
        EventBasedDictionary<EquipType, InventoryEx> Equip { get; }
    }
}
