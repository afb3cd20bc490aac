namespace Fenratro.UI
{
    public class UIWidget : UnityEngine.MonoBehaviour
    {
        protected virtual void Awake() { }
        protected void Hide() { }
        protected void Show() { }
    }
}
