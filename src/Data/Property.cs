namespace Fenratro.Data
{
    public class Property
    {
        public int Value { get; set; }
        public int Diff { get; set; }
        public int Base { get; set; }
    }
}
