using Fenratro.Data.Graph;

namespace Fenratro.Data
{
    /// <summary>Reads a talent tree file: each node's item is the <see cref="TalentItem"/> of its id.</summary>
    public class TalentTreeSerializerSettings : Newtonsoft.Json.JsonSerializerSettings
    {
        public TalentTreeSerializerSettings(IDataProvider data)
        {
            Converters.Add(new ItemIdJsonConverter<TalentItem>(data));
        }
    }
}
