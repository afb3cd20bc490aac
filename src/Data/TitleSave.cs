namespace Fenratro.Data
{
    public class TitleSave
    {
    }
}
