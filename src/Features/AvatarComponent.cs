using System.Collections.Generic;
using System.Linq;
using Fenratro.Data;
using UnityEngine;

namespace Fenratro.Features
{
    /// <summary>
    /// A character's model: applying an appearance switches on the model's part objects that the appearance names
    /// (head, hair, body, feet) and switches off those the previous appearance had switched on.
    /// </summary>
    public class AvatarComponent
    {
        readonly List<GameObject> shownParts = new List<GameObject>();

        public AvatarComponent(GameObject avatar)
        {
            Avatar = avatar;
        }

        public GameObject Avatar { get; }
        public Character Character { get; private set; }

        public void Apply(AppearanceItem item)
        {
            foreach (GameObject part in shownParts)
                part.SetActive(false);
            shownParts.Clear();
            if (item == null || Avatar == null) return;

            var names = new List<string> { item.Head };
            foreach (var list in new[] { item.Hair, item.Body, item.Feet, item.Foot })
                if (list != null) names.AddRange(list);
            foreach (string name in names.Where(n => !string.IsNullOrEmpty(n)))
            {
                Transform part = Avatar.transform.Find(name);
                if (part == null) continue;
                part.gameObject.SetActive(true);
                shownParts.Add(part.gameObject);
            }
        }

        public void SetCharacterData(Character c)
        {
            Character = c;
        }
    }
}
