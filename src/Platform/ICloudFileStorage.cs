namespace Fenratro.Platform
{
    public interface ICloudFileStorage
    {
    }
}
