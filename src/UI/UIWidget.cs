namespace Fenratro.UI
{
    /// <summary>The base of every widget: Show and Hide switch its object on and off.</summary>
    public class UIWidget : UnityEngine.MonoBehaviour
    {
        protected virtual void Awake() { }

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
