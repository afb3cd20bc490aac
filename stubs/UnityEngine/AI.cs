// Stand-in for UnityEngine.AI: the navigation mesh is a flat open plane (every point walkable, every path straight).
namespace UnityEngine.AI;

public struct NavMeshHit
{
    public Vector3 position { get; set; }
}

public enum NavMeshPathStatus
{
    PathComplete,
    PathInvalid
}

public sealed class NavMeshPath
{
    public Vector3[] corners { get; internal set; } = new Vector3[0];
    public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
}

public static class NavMesh
{
    // The nearest walkable point is the point itself.
    public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
    {
        hit = new NavMeshHit { position = sourcePosition };
        return true;
    }

    // No edge lies between two points: the ray reaches the target.
    public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
    {
        hit = new NavMeshHit { position = targetPosition };
        return false;
    }

    public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
    {
        path.corners = new[] { sourcePosition, targetPosition };
        path.status = NavMeshPathStatus.PathComplete;
        return true;
    }
}
