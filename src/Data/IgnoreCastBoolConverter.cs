using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>Cell: "1", "true", "yes" or "y" (any case) is true; any other text is false, never an error.</summary>
    public class IgnoreCastBoolConverter : ConverterBase
    {
        public override object StringToField(string from)
        {
            switch (from.Trim().ToLowerInvariant())
            {
                case "1":
                case "true":
                case "yes":
                case "y":
                    return true;
                default:
                    return false;
            }
        }
    }
}
