using System;
using Fenratro.UI;

namespace Fenratro
{
    public class UIManager
    {
        public UIDialog ShowDialog(string title, string message, Action<bool> onResult, bool arg = false) { return default; }
        public T Open<T>() { return default; }
        public T Get<T>() { return default; }
    }
}
