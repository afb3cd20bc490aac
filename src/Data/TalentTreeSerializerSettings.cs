namespace Fenratro.Data
{
    public class TalentTreeSerializerSettings
    {
        public TalentTreeSerializerSettings(IDataProvider data) { }
    }
}
