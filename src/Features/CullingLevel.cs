namespace Fenratro.Features
{
    public enum CullingLevel
    {

    }
}
