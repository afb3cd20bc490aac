// Stand-in for Unity's player loop (messages found by name, frames, Time, coroutines), Debug and Application.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

// The frame tick that the host calls in place of Unity's player loop.
public static class EngineLoop
{
    private static readonly List<GameObject> objects = new List<GameObject>();
    private static readonly List<Coroutine> coroutines = new List<Coroutine>();

    private const float FrameTime = 0.02f;

    public static void Tick(int frames)
    {
        for (int i = 0; i < frames; i++)
            Tick();
    }

    // One frame: Start for new behaviours, FixedUpdate, Update, coroutines, LateUpdate, tweens, end-of-frame coroutines.
    public static void Tick()
    {
        Time.frameCount++;
        Time.deltaTime = FrameTime;
        Time.time += FrameTime;
        var behaviours = new List<Behaviour>();
        foreach (var go in Objects())
            if (go.activeInHierarchy)
                foreach (var c in go.components.ToArray())
                    if (c is Behaviour b)
                        behaviours.Add(b);
        foreach (var b in behaviours)
            if (b.live && !b.started)
            {
                b.started = true;
                Lifecycle.Send(b, "Start");
            }
        Send(behaviours, "FixedUpdate");
        Send(behaviours, "Update");
        RunCoroutines(false);
        Send(behaviours, "LateUpdate");
        DG.Tweening.DOTween.Step();
        RunCoroutines(true);
    }

    // Destroys every object (for hosts and tests that start a scene over).
    public static void Clear()
    {
        foreach (var go in Objects())
            if (go.transform.parent is null)
                Object.Destroy(go);
    }

    private static void Send(List<Behaviour> behaviours, string message)
    {
        foreach (var b in behaviours)
            if (b.live && b.started)
                Lifecycle.Send(b, message);
    }

    internal static GameObject[] Objects()
    {
        lock (objects)
            return objects.ToArray();
    }

    internal static void Register(GameObject go, bool add = true)
    {
        lock (objects)
            if (add)
                objects.Add(go);
            else
                objects.Remove(go);
    }

    internal static void Add(Coroutine co)
    {
        lock (coroutines)
            coroutines.Add(co);
    }

    private static void RunCoroutines(bool endOfFrame)
    {
        Coroutine[] all;
        lock (coroutines)
            all = coroutines.ToArray();
        foreach (var co in all)
        {
            if (!co.owner || !co.owner.gameObject.activeInHierarchy)
                co.done = true;
            else if (!co.done && co.Ready(endOfFrame))
                co.Advance();
        }
        lock (coroutines)
            coroutines.RemoveAll(c => c.done);
    }
}

internal static class Lifecycle
{
    private static readonly ConcurrentDictionary<(Type, string), MethodInfo> methods = new ConcurrentDictionary<(Type, string), MethodInfo>();

    // Calls a message method (private, protected or overridden) as Unity does; an exception is logged, not thrown.
    internal static void Send(Component c, string message)
    {
        var m = methods.GetOrAdd((c.GetType(), message), key => FindMethod(key.Item1, key.Item2));
        try
        {
            if (m?.Invoke(c, null) is IEnumerator routine && c is MonoBehaviour mb)
                mb.StartCoroutine(routine);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException ?? e);
        }
    }

    private static MethodInfo FindMethod(Type type, string name)
    {
        for (var t = type; t != typeof(Component); t = t.BaseType)
        {
            var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null)
                return m;
        }
        return null;
    }

    internal static void Wake(Component c)
    {
        if (c.destroyed || !(c is Behaviour b))
            return;
        if (!c.awoken)
        {
            c.awoken = true;
            Send(c, "Awake");
        }
        if (b.enabled && !c.destroyed && c.gameObject.activeInHierarchy)
            SetLive(b, true);
    }

    internal static void SetLive(Behaviour b, bool on)
    {
        if (b.live == on)
            return;
        b.live = on;
        Send(b, on ? "OnEnable" : "OnDisable");
    }

    // Runs Awake/OnEnable or OnDisable over a hierarchy whose activeInHierarchy has just changed.
    internal static void Propagate(GameObject go, bool on)
    {
        foreach (var c in go.components.ToArray())
            if (on)
                Wake(c);
            else if (c is Behaviour b)
                SetLive(b, false);
        foreach (var child in go.transform.children.ToArray())
            if (child.gameObject.activeSelf)
                Propagate(child.gameObject, on);
    }

    internal static void DestroyComponent(Component c)
    {
        if (c is Behaviour b)
            SetLive(b, false);
        if (c.awoken)
            Send(c, "OnDestroy");
        c.destroyed = true;
        c.gameObject.components.Remove(c);
    }

    // OnDisable over the hierarchy, then OnDestroy for the components that were awoken.
    internal static void DestroyGameObject(GameObject go)
    {
        if (go.activeInHierarchy)
            Propagate(go, false);
        go.transform.parentT?.children.Remove(go.transform);
        DestroyTree(go);
    }

    private static void DestroyTree(GameObject go)
    {
        foreach (var child in go.transform.children.ToArray())
            DestroyTree(child.gameObject);
        foreach (var c in go.components.ToArray())
        {
            if (c.awoken)
                Send(c, "OnDestroy");
            c.destroyed = true;
        }
        go.destroyed = true;
        EngineLoop.Register(go, false);
    }
}

public static class Time
{
    public static float deltaTime { get; internal set; } = 0.02f;
    public static float time { get; internal set; }
    public static int frameCount { get; internal set; }
}

public class YieldInstruction
{
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public sealed class WaitForEndOfFrame : YieldInstruction
{
}

public sealed class Coroutine : YieldInstruction
{
    internal readonly MonoBehaviour owner;
    private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    private object wait;
    private int frame;
    private float resumeAt;
    internal bool done;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine)
    {
        this.owner = owner;
        stack.Push(routine);
    }

    // Whether what it waits for has come: a later frame, the time, the end of a frame, or the end of another coroutine.
    internal bool Ready(bool endOfFrame)
    {
        if (wait is WaitForEndOfFrame)
            return endOfFrame && Time.frameCount >= frame;
        if (endOfFrame || Time.frameCount <= frame)
            return false;
        if (wait is WaitForSeconds)
            return Time.time + 1e-4f >= resumeAt;
        return !(wait is Coroutine other) || other.done;
    }

    // Runs to the next yield; a yielded IEnumerator runs nested.
    internal void Advance()
    {
        while (!done && stack.Count > 0)
        {
            var top = stack.Peek();
            try
            {
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                break;
            }
            if (top.Current is IEnumerator nested)
            {
                stack.Push(nested);
                continue;
            }
            wait = top.Current;
            frame = Time.frameCount;
            if (wait is WaitForSeconds w)
                resumeAt = Time.time + w.seconds;
            return;
        }
        done = true;
    }
}

// Writes to the console; errors go to the error stream.
public static class Debug
{
    public static void Log(object message) => Console.Out.WriteLine(message?.ToString() ?? "Null");
    public static void LogError(object message) => Console.Error.WriteLine(message?.ToString() ?? "Null");
    public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    public static void DrawLine(Vector3 start, Vector3 end) { }
}

public static class Application
{
    public static bool isPlaying => true;

    // The host decides when to stop; here Quit only says it was asked.
    public static void Quit() => Debug.Log("Application.Quit");
}
