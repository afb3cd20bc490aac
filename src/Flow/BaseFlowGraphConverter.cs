namespace Fenratro.Flow
{
    public class BaseFlowGraphConverter
    {
    }
}
