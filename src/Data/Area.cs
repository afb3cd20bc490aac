namespace Fenratro.Data
{
    public enum Area
    {
        ybhh小村前,
        鐵匠舖 = 101
    }
}
