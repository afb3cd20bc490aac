namespace Fenratro.UI
{
    public class WgCharacterBuffer : UnityEngine.MonoBehaviour
    {
        public void UpdtaeView(params object[] data) { }
    }
}
