namespace Fenratro.Data
{
    public class TimeToken
    {
        public string Name { get; set; }
    }
}
