using UnityEngine;

namespace Fenratro
{
    public class CullingManager
    {
        public Transform ReferenceTransform { get; set; }
    }
}
