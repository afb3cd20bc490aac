using UnityEngine.Events;

namespace Fenratro.UI
{
    /// <summary>The confirm (click or pad confirm) of a WgButton.</summary>
    [System.Serializable]
    public class ConfirmButton
    {
        public UnityEvent DownEvent = new UnityEvent();
    }
}
