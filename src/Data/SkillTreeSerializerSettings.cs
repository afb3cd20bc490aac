using Fenratro.Data.Graph;

namespace Fenratro.Data
{
    /// <summary>Reads a skill tree file: each node's item is the <see cref="SkillNodeItem"/> of its id.</summary>
    public class SkillTreeSerializerSettings : Newtonsoft.Json.JsonSerializerSettings
    {
        public SkillTreeSerializerSettings(IDataProvider data)
        {
            Converters.Add(new ItemIdJsonConverter<SkillNodeItem>(data));
        }
    }
}
