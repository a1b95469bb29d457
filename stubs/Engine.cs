// Stand-in for Unity, not Unity's code: frame loop, messages, time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    internal static List<GameObject> scene = new();
    internal static List<GameObject> dying = new();
    internal static List<(MonoBehaviour target, string method, float due, float repeat)> calls = new();

    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    internal static IEnumerable<GameObject> Active() => scene.Where(g => g.activeInHierarchy);

    static bool Runs(Component c) => c.gameObject.activeInHierarchy && (c is not Behaviour b || b.enabled);

    static IEnumerable<Component> Running(bool started) => scene.SelectMany(g => g.components).ToArray().Where(c => c.started == started && Runs(c));

    internal static void Send(Component c, string message, params object[] args) => c.GetType().GetMethod(message, Members)?.Invoke(c, args);

    internal static void Send(GameObject g, string message, params object[] args) => g.components.ToList().ForEach(c => Send(c, message, args));

    internal static void Awake(IEnumerable<GameObject> objects) => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList().ForEach(c => Send(c, "Awake"));

    // The host's: runs some seconds of frames.
    public static void Run(float seconds)
    {
        for (int i = (int)MathF.Round(seconds / Time.deltaTime); i > 0; i--)
        {
            Step();
        }
    }

    static void Step()
    {
        if (SceneManager.pending >= 0)
        {
            Kill(scene);
            Time.levelStart = Time.frames;
            SceneManager.Build();
            Awake(scene);
        }
        Time.frames++;
        foreach (var c in Running(false))
        {
            c.started = true;
            Send(c, "Start");
        }
        foreach (var c in Running(true))
        {
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
            // times per frame on its own fixed timestep.
            Send(c, "FixedUpdate");
        }
        Physics2D.Step();
        foreach (var c in Running(true))
        {
            Send(c, "Update");
        }
        foreach (var animator in Running(true).OfType<Animator>())
        {
            animator.Tick();
        }
        foreach (var call in calls.ToArray().Where(c => Time.time >= c.due))
        {
            calls.Remove(call);
            if (call.repeat > 0)
            {
                calls.Add(call with { due = call.due + call.repeat });
            }
            Send(call.target, call.method);
        }
        Kill(dying.SelectMany(g => g.Tree()));
    }

    static void Kill(IEnumerable<GameObject> objects)
    {
        foreach (var g in objects.ToArray())
        {
            Send(g, "OnDestroy");
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            scene.Remove(g);
        }
        dying.Clear();
        calls.RemoveAll(c => c.target.destroyed);
    }
}

public static class Time
{
    internal static int frames, levelStart;
    /// <summary>
    /// Every frame lasts exactly 0.02 s here, whereas in Unity deltaTime is the measured length of
    /// the previous frame.
    /// </summary>
    public static float deltaTime => 0.02f;
    internal static float time => frames * deltaTime;
    public static float timeSinceLevelLoad => (frames - levelStart) * deltaTime;
}
