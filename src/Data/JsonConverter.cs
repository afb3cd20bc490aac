namespace Fenratro.Data
{
    public class JsonConverter<T>
    {
    }
}
