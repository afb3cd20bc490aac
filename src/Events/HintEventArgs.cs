namespace Fenratro.Events
{
    public class HintEventArgs : System.EventArgs
    {
        public HintType Type;
        public string StringName;
        public string StateName;
        public string Value;
    }
}
