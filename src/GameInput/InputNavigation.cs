namespace Fenratro.GameInput
{
    /// <summary>Where pad/keyboard navigation goes from this object: automatic, or the explicit neighbours set here.</summary>
    public class InputNavigation : UnityEngine.MonoBehaviour
    {
        public Mode m_Mode;
        public InputNavigation m_SelectOnUp;
        public InputNavigation m_SelectOnDown;
        public InputNavigation m_SelectOnLeft;
        public InputNavigation m_SelectOnRight;
        public enum Mode
        {
            Automatic,
            Explicit
        }
    }
}
