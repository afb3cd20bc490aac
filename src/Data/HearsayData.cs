namespace Fenratro.Data
{
    public class HearsayData
    {
    }
}
