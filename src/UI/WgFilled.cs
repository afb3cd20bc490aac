namespace Fenratro.UI
{
    public class WgFilled : UnityEngine.MonoBehaviour
    {
        public void SetValue(float current, float max) { }
    }
}
