using System.Collections.Generic;
using System.Linq;
using Fenratro.Data;

namespace Fenratro
{
    /// <summary>The party (the player, then GameData.Teammates) and the talks the teammates start when something changes.</summary>
    public class TeammateManager
    {
        /// <summary>The player's, then each teammate's, component of type T: from its entity, else (for CharacterData) over its character.</summary>
        public IEnumerable<T> GetAllData<T>()
        {
            var result = new List<T>();
            if (Game.PlayData == null) return result;
            foreach (string id in Game.PlayData.Teammates.Prepend(GameConfig.PlayerTag))
            {
                object data = Game.EntityManager != null ? Game.EntityManager.GetComponent<T>(id) : default(T);
                if (data == null && typeof(T) == typeof(CharacterData) && Game.PlayData.Character?[id] is Character character)
                    data = new CharacterData(character);
                if (data != null)
                    result.Add((T)data);
            }
            return result;
        }

        /// <summary>
        /// Queues the talk of the first <see cref="TeammateInteractItem"/> of the teammate that matches the moment, the
        /// direction of the change (an item of type None matches any), the area when arg is one, and its condition.
        /// </summary>
        public void ShowInteractDialog(string id, InteractTriggerTime time, InteractTriggerType type, object arg = null)
        {
            var items = Game.Data?.Get<TeammateInteractItem>();
            if (items == null || Game.PlayData == null) return;

            TeammateInteractItem item = items.Values.FirstOrDefault(i => i.CharacterID == id
                && i.TriggerTime == time
                && (i.TriggerType == InteractTriggerType.None || i.TriggerType == type)
                && (!(arg is Area area) || i.Area == area)
                && (i.TriggerCondition == null || i.TriggerCondition.GetValue<bool>()));
            NpcTalkItem talk = item?.NpcTalkItem?.FirstOrDefault();
            if (talk == null) return;

            Game.PlayData.PendingTalkItemId.Enqueue((id, talk.Id));
            Game.PlayData.IsPendingTalk = true;
            Logger.Log($"{id} 想說話 : {talk.Id}");
        }
    }
}
