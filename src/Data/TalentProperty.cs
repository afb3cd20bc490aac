namespace Fenratro.Data
{
    public enum TalentProperty
    {

    }
}
