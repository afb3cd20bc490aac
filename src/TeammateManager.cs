using System.Collections.Generic;
using Fenratro.Data;

namespace Fenratro
{
    public class TeammateManager
    {
        public IEnumerable<T> GetAllData<T>() { return default; }
        public void ShowInteractDialog(string id, InteractTriggerTime time, InteractTriggerType type, object arg = null) { }
    }
}
