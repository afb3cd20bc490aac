namespace Fenratro.Data
{
    /// <summary>The same as Converter.EnumIntArrayConverter, for the items that name it without that namespace.</summary>
    public class EnumIntArrayConverter<T> : Converter.EnumIntArrayConverter<T> where T : struct, System.Enum
    {
    }
}
