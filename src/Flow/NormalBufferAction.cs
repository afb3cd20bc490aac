using System.Linq;
using Fenratro.Data;
using UnityEngine;

namespace Fenratro.Flow
{
    /// <summary>
    /// The tick of a food buffer, registered on Game.Time as "{characterId}_{itemId}". Its first run, at once, gives
    /// the whole bonus that GameData takes back when the buffer ends (twice for a favourite food); then every
    /// TriggerTime hours it gives the recovery (HP, MP, Poisoned, Injured, Wounded) and counts the buffer's time down
    /// in GameData.NormalBuffers; at zero GameData takes the bonus back. A tick of a buffer that was replaced does nothing.
    /// </summary>
    public class NormalBufferAction : IFlowNode
    {
        static readonly CharacterProperty[] Recovery = { CharacterProperty.HP, CharacterProperty.MP,
            CharacterProperty.Poisoned, CharacterProperty.Injured, CharacterProperty.Wounded };

        public string characterId;
        public string itemId;
        public bool bonusGiven;

        public NormalBufferAction()
        {
        }

        public NormalBufferAction(Character character, NormalBufferItem item)
        {
            characterId = character.Id;
            itemId = item.Id;
            Game.Time.Register(TokenName, this, 0, 0);
        }

        string TokenName => $"{characterId}_{itemId}";

        public Status GetValue()
        {
            GameData data = Game.PlayData;
            if (data == null || !data.NormalBuffers.ContainsKey(characterId))
                return Status.Failure;
            (string currentItemId, int triggerCount, bool isFavorite) = data.NormalBuffers[characterId];
            NormalBufferItem item = Game.Data.Get<NormalBufferItem>(itemId);
            Character character = data.Character[characterId];
            if (currentItemId != itemId || item == null || character == null)
                return Status.Failure;

            bool first = !bonusGiven;
            bonusGiven = true;
            int times = first ? Mathf.CeilToInt((float)item.TotalTime / item.TriggerTime) : 1;
            if (item.Property != null)
                foreach (var kvp in item.Property.Where(p => Recovery.Contains(p.Key) != first))
                    character.AddProperty(kvp.Key, (isFavorite ? kvp.Value * 2 : kvp.Value) * times, true);

            int left = first ? triggerCount : triggerCount - item.TriggerTime;
            if (left > 0)
                Game.Time.Register(TokenName, this, 0, item.TriggerTime);
            data.NormalBuffers[characterId] = (itemId, left, isFavorite);
            return Status.Success;
        }
    }
}
