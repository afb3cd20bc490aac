using Fenratro.Data;

namespace Fenratro.Flow
{
    /// <summary>
    /// The tick of a food buffer, registered on Game.Time as "{characterId}_{itemId}" every TriggerTime hours:
    /// it adds the buffer's properties (twice for a favourite food) and counts the buffer's time down in
    /// GameData.NormalBuffers; at zero GameData takes the bonus back. A tick of a buffer that was replaced does nothing.
    /// </summary>
    public class NormalBufferAction : IFlowNode
    {
        public string characterId;
        public string itemId;

        public NormalBufferAction()
        {
        }

        public NormalBufferAction(Character character, NormalBufferItem item)
        {
            characterId = character.Id;
            itemId = item.Id;
            Game.Time.Register(TokenName, this, 0, item.TriggerTime);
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

            if (item.Property != null)
                foreach (var kvp in item.Property)
                    character.AddProperty(kvp.Key, isFavorite ? kvp.Value * 2 : kvp.Value, true);

            int left = triggerCount - item.TriggerTime;
            if (left > 0)
                Game.Time.Register(TokenName, this, 0, item.TriggerTime);
            data.NormalBuffers[characterId] = (itemId, left, isFavorite);
            return Status.Success;
        }
    }
}
