// Stand-in for the Unity engine (UnityEngine and its UI, EventSystems, AI and Events parts): a plain host with no rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : UnityEngine.Object
    {
    }

    public class Animator : UnityEngine.Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    }

    public class AnimatorOverrideController : UnityEngine.RuntimeAnimatorController
    {
    }

    public static class Application
    {
        public static bool isPlaying { get; }
        public static void Quit() { }
    }

    public sealed class AudioClip : UnityEngine.Object
    {
    }

    public class Behaviour : UnityEngine.Component
    {
        public bool enabled { get; set; }
    }

    public struct Color
    {
        public Color(float r, float g, float b) { }
        public Color(float r, float g, float b, float a) { }
        public static Color white { get; }
        public static Color red { get; }
        public static Color yellow { get; }
        public static Color magenta { get; }
        public static bool operator ==(Color a, Color b) { return Equals(a, b); }
        public static bool operator !=(Color a, Color b) { return !Equals(a, b); }
    }

    public class Component : UnityEngine.Object
    {
        public GameObject gameObject { get; }
        public Transform transform { get; }
        public T GetComponent<T>() { return default; }
        public T GetComponentInChildren<T>() { return default; }
        public T[] GetComponentsInChildren<T>() { return default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return default; }
    }

    public sealed class Coroutine
    {
    }

    public static class Debug
    {
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public sealed class GameObject : UnityEngine.Object
    {
        public Transform transform { get; }
        public T GetComponent<T>() { return default; }
        public T GetComponentInChildren<T>() { return default; }
        public void SetActive(bool value) { }
        public static GameObject FindGameObjectWithTag(string tag) { return default; }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return default; }
        public static int Abs(int v) { return default; }
        public static int CeilToInt(float f) { return default; }
        public static int RoundToInt(float f) { return default; }
        public static int FloorToInt(float f) { return default; }
        public static float Floor(float f) { return default; }
        public static float Clamp(float value, float min, float max) { return default; }
        public static float Min(float a, float b) { return default; }
        public static float Max(float a, float b) { return default; }
    }

    public class MonoBehaviour : UnityEngine.Behaviour
    {
        public void StopCoroutine(Coroutine routine) { }
    }

    public class Object
    {
        public string name { get; set; }
        public static T Instantiate<T>(T original) where T : Object { return default; }
        public static void Destroy(Object obj) { }
        public static void DontDestroyOnLoad(Object target) { }
        public static implicit operator bool(Object o) { return default; }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q) { hitInfo = default; return false; }
    }

    public struct Quaternion
    {
        public static Quaternion Euler(float x, float y, float z) { return default; }
        public static Vector3 operator *(Quaternion rotation, Vector3 point) { return default; }
    }

    public enum QueryTriggerInteraction
    {
        Ignore
    }

    public static class Random
    {
        public static void InitState(int seed) { }
        public static int Range(int min, int max) { return default; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; }
    }

    public struct Rect
    {
        public float height { get; }
    }

    public sealed class RectTransform : UnityEngine.Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Rect rect { get; }
    }

    public class RuntimeAnimatorController : UnityEngine.Object
    {
    }

    public sealed class SerializeFieldAttribute : System.Attribute
    {
    }

    public sealed class Sprite : UnityEngine.Object
    {
    }

    public class Transform : UnityEngine.Component
    {
        public Vector3 position { get; set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; }
        public Transform parent { get; set; }
        public Transform Find(string n) { return default; }
        public void Rotate(Vector3 axis, float angle) { }
        public Vector3 forward { get; }
        public Transform GetChild(int index) { return default; }
        public void SetAsFirstSibling() { }
        public void Translate(float x, float y, float z) { }
    }

    public struct Vector2
    {
        public float x;
        public Vector2(float x, float y) { }
        public static Vector2 zero { get; }
        public float magnitude { get; }
        public static float Distance(Vector2 a, Vector2 b) { return default; }
        public static implicit operator Vector2(Vector3 v) { return default; }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public Vector3(float x, float y) { }
        public Vector3(float x, float y, float z) { }
        public static Vector3 zero { get; }
        public static Vector3 one { get; }
        public static Vector3 up { get; }
        public static Vector3 down { get; }
        public float magnitude { get; }
        public float sqrMagnitude { get; }
        public Vector3 normalized => default;
        public void Normalize() { }
        public static Vector3 ClampMagnitude(Vector3 v, float maxLength) { return default; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return default; }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return default; }
        public static Vector3 operator -(Vector3 a) { return default; }
        public static Vector3 operator *(Vector3 a, float d) { return default; }
        public static bool operator ==(Vector3 a, Vector3 b) { return Equals(a, b); }
        public static bool operator !=(Vector3 a, Vector3 b) { return !Equals(a, b); }
    }

    public class WaitForEndOfFrame
    {
    }
}
