namespace Fenratro.Battle
{
    public delegate void PointInfoModifyFunc(ref PointInfo info);
}
