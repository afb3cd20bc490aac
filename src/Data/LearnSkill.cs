using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;

namespace Fenratro.Data
{
    /// <summary>What a character has learned of one book: the learned nodes, the book's experience, mastery.</summary>
    public class LearnSkill : System.ComponentModel.INotifyPropertyChanged, ILearningSkillNode
    {
        int currentExp;
        bool isExpert;

        public event PropertyChangedEventHandler PropertyChanged;

        public string BookId { get; set; }

        public List<string> ClickedNodes { get; set; } = new List<string>();

        public bool IsExpert
        {
            get => isExpert;
            set
            {
                if (isExpert == value) return;
                isExpert = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsExpert)));
            }
        }

        public int CurrentExp
        {
            get => currentExp;
            set
            {
                if (currentExp == value) return;
                currentExp = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentExp)));
            }
        }

        [JsonIgnore]
        public string Name => Game.Data?.Get<SkillTreeItem>(BookId)?.Name ?? BookId;

        [JsonIgnore]
        public int MaxExp => Game.Data?.Get<SkillTreeItem>(BookId)?.MaxExp ?? 0;
    }
}
