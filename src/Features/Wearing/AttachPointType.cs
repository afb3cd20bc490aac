namespace Fenratro.Features.Wearing
{
    public enum AttachPointType
    {

    }
}
