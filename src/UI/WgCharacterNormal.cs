namespace Fenratro.UI
{
    public class WgCharacterNormal : UnityEngine.MonoBehaviour
    {
        public void SetCharacterId(string id) { }
    }
}
