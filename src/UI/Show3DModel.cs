using Fenratro.Data;
using Fenratro.Features;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// 人物3D模型預覽：依人物外觀建立模型物件 (avatarObject)
    /// </summary>
    public class Show3DModel : MonoBehaviour
    {
        public GameObject avatarObject;

        public void SetAvatar(ICharacter data)
        {
            if (avatarObject != null)
            {
                Destroy(avatarObject);
                avatarObject = null;
            }
            if (data == null)
            {
                return;
            }
            string appearanceId = data.Id == GameConfig.PlayerTag
                ? GameConfig.PlayerAppearanceId
                : Game.EntityManager?.GetComponent<CharacterData>(data.Id)?.AppearanceID;
            AppearanceItem appearance = (appearanceId == null ? null : Game.Data.Get<AppearanceItem>(appearanceId)) ?? AppearanceItem.Default;

            avatarObject = new GameObject(appearance.ModelName);
            avatarObject.transform.SetParent(transform);
            var avatar = new AvatarComponent(avatarObject);
            avatar.Apply(appearance);
            if (data is Character character)
            {
                avatar.SetCharacterData(character);
            }
        }
    }
}
