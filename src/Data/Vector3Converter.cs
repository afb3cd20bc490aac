namespace Fenratro.Data
{
    public class Vector3Converter
    {
    }
}
