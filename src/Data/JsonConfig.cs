namespace Fenratro.Data
{
    /// <summary>The table of this Item type is read from Config/&lt;TypeName&gt;.json, a JSON object of id → item.</summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class JsonConfig : System.Attribute
    {
    }
}
