// Stand-in for the Unity engine (UnityEngine and its UI, EventSystems, AI and Events parts): a plain host with no rendering.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) { hit = default; return default; }
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask) { hit = default; return default; }
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path) { return default; }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; }
    }

    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; }
        public NavMeshPathStatus status { get; }
    }

    public enum NavMeshPathStatus
    {
        PathComplete
    }
}
