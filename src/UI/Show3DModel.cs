using UnityEngine;
using Fenratro.Data;

namespace Fenratro.UI
{
    public class Show3DModel : UnityEngine.MonoBehaviour
    {
        public GameObject avatarObject;
        public void SetAvatar(ICharacter data) { }
    }
}
