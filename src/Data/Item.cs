using System.ComponentModel;
using System.Runtime.CompilerServices;
using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>A row of a data table: its Id is the first column, before every [FieldOrder] of the subclasses.</summary>
    public class Item : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string _id;
        [FieldOrder(0)]
        public string Id
        {
            get => _id;
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
