using UnityEngine;
using Fenratro.Data;

namespace Fenratro.Features
{
    public class AvatarComponent
    {
        public AvatarComponent(GameObject avatar) { }
        public void Apply(AppearanceItem item) { }
        public void SetCharacterData(Character c) { }
    }
}
