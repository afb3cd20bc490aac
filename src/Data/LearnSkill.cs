using System.Collections.Generic;
using System.ComponentModel;

namespace Fenratro.Data
{
    public class LearnSkill : System.ComponentModel.INotifyPropertyChanged
    {
        public List<string> ClickedNodes { get; set; }
        public bool IsExpert { get; set; }
        public int CurrentExp { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
