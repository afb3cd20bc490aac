// Stand-in for Unity's art assets (blank named placeholders), Animator, Input and Physics (a raycast hits nothing).
namespace UnityEngine;

public sealed class Sprite : Object
{
}

public sealed class AudioClip : Object
{
}

public sealed class AnimationClip : Object
{
}

public class RuntimeAnimatorController : Object
{
}

public class AnimatorOverrideController : RuntimeAnimatorController
{
}

public class Animator : Behaviour
{
    [SerializeField]
    private RuntimeAnimatorController m_Controller;

    public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
}

public static class Input
{
    public static Vector3 mousePosition { get { return Vector3.zero; } }
}

public enum QueryTriggerInteraction
{
    Ignore
}

public struct RaycastHit
{
    public Vector3 point { get; set; }
}

public static class Physics
{
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q)
    {
        hitInfo = default;
        return false;
    }
}
