namespace Fenratro.GameInput
{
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
