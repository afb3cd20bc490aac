namespace Fenratro.Data
{
    public enum TalentType
    {
        Fast
    }
}
