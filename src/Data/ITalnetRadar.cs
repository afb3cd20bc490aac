namespace Fenratro.Data
{
    public interface ITalnetRadar
    {
    }
}
