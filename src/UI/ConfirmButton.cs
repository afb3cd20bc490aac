using UnityEngine.Events;

namespace Fenratro.UI
{
    public class ConfirmButton
    {
        public UnityEvent DownEvent;
    }
}
