namespace Fenratro.UI
{
    public class WgTalentRadar : UnityEngine.MonoBehaviour
    {
    }
}
