namespace Fenratro.Utility
{
    public class EnumDictionary<TEnum, TValue>
    {
        public EnumDictionary(bool fill) { }
        public TValue this[TEnum key] { get => default; set { } }
    }
}
