namespace Fenratro.Data
{
    public class EntitySaveData
    {
    }
}
