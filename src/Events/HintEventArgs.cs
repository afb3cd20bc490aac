namespace Fenratro.Events
{
    /// <summary>An on-screen hint: its kind, the name it is about (a string-table key or a name), a state and a value.</summary>
    public class HintEventArgs : System.EventArgs
    {
        public HintType Type;
        public string StringName;
        public string StateName;
        public string Value;

        public override string ToString()
        {
            return $"[{Type}] {StringName}{StateName} {Value}".TrimEnd();
        }
    }
}
