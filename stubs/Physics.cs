// Stand-in for Unity, not Unity's code: 2D physics, camera view, particles, animators.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public bool isKinematic, freezeRotation;
    internal bool seen;

    public void AddForce(Vector2 force)
    {
        if (!isKinematic)
        {
            velocity += force * Time.deltaTime;
        }
    }
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new(1, 1);
}

public class Collision2D
{
    public GameObject gameObject;
}

public struct RaycastHit2D
{
    public Collider2D collider;
    public Vector2 point;
}

// The host sets the view's half width and height.
public class Camera : Behaviour
{
    public Vector2 view;
}

public static class Physics2D
{
    static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();

    static BoxCollider2D[] Boxes() => Object.FindObjectsOfType<BoxCollider2D>().Where(b => b.enabled).ToArray();

    static bool Overlap(BoxCollider2D box, Vector2 point, Vector2 size = default)
    {
        Vector2 d = (Vector3)point - box.transform.position;
        return Math.Abs(d.x) * 2 < box.size.x + size.x && Math.Abs(d.y) * 2 < box.size.y + size.y;
    }

    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
    {
        var boxes = Boxes().Where(b => !Overlap(b, origin)).ToArray();
        direction = direction.normalized;
        for (float t = 0; t <= distance; t += 0.01f)
        {
            var point = origin + direction * t;
            var box = boxes.FirstOrDefault(b => Overlap(b, point));
            if (box)
            {
                return new() { collider = box, point = point };
            }
        }
        return default;
    }

    internal static void Step()
    {
        var camera = Object.FindObjectOfType<Camera>();
        foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
        {
            // Only the set velocity moves a body here; there is no gravity, whereas Unity pulls
            // dynamic bodies down by default.
            body.transform.position = (Vector2)body.transform.position + body.velocity * Time.deltaTime;
            Vector2 o = body.transform.position - camera.transform.position;
            // Visibility here means the body's position lies inside the camera's half extents,
            // whereas Unity sends OnBecameInvisible when a renderer leaves every camera's view.
            bool seen = Math.Abs(o.x) <= camera.view.x && Math.Abs(o.y) <= camera.view.y;
            if (body.seen && !seen)
            {
                Engine.Send(body.gameObject, "OnBecameInvisible");
            }
            body.seen = seen;
        }
        var boxes = Boxes();
        var now = boxes.SelectMany(a => boxes.Where(b => b.gameObject != a.gameObject && Overlap(a, b.transform.position, b.size)).Select(b => (a, b))).ToHashSet();
        foreach (var (a, b) in now.Except(touching))
        {
            if (a.isTrigger || b.isTrigger)
            {
                Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
            }
            else
            {
                Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
            }
        }
        // Overlaps here only produce messages and bodies are never pushed apart, whereas Unity's
        // solver separates colliding non-trigger bodies.
        touching = now;
    }
}

public class ParticleSystem : Component
{
    public bool isPlaying;
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public struct AnimatorStateInfo
{
    internal string name;
    public bool IsName(string name) => this.name == name;
}

public class StateMachineBehaviour : Object
{
    public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}

// States are named after their behaviours, the first entered first; transitions: (from, or null for any, to, trigger or bool, else time).
public class Animator : Behaviour
{
    public List<StateMachineBehaviour> states = new();
    public List<(string, string, string, float)> transitions = new();
    Dictionary<string, int> values = new();
    HashSet<string> triggers = new();
    StateMachineBehaviour state;
    float time;

    public void SetInteger(string name, int value) => values[name] = value;
    public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;
    public void SetTrigger(string name) => triggers.Add(name);
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => Info;
    AnimatorStateInfo Info => new() { name = state?.GetType().Name };

    internal override Object Clone()
    {
        var copy = (Animator)base.Clone();
        copy.states = states.ConvertAll(s => (StateMachineBehaviour)s.Clone());
        copy.values = new();
        copy.triggers = new();
        return copy;
    }

    void Enter(string name)
    {
        state?.OnStateExit(this, Info, 0);
        state = states.Find(s => s.GetType().Name == name);
        time = 0;
        state.OnStateEnter(this, Info, 0);
    }

    internal void Tick()
    {
        if (state == null && states.Count > 0)
        {
            Enter(states[0].GetType().Name);
        }
        foreach (var (from, to, when, after) in transitions)
        {
            if ((from == null || from == state.GetType().Name) && (when == null ? time >= after : triggers.Remove(when) | values.GetValueOrDefault(when) != 0))
            {
                Enter(to);
                break;
            }
        }
        time += Time.deltaTime;
        state?.OnStateUpdate(this, Info, 0);
    }
}
