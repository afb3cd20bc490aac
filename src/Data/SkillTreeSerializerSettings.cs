namespace Fenratro.Data
{
    public class SkillTreeSerializerSettings
    {
        public SkillTreeSerializerSettings(IDataProvider data) { }
    }
}
