// Stand-in for Unity, not Unity's code: objects, components, transforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
    public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !Gone(o);

    internal virtual Object Clone() => (Object)MemberwiseClone();

    public static void Destroy(GameObject gameObject) => Engine.dying.Add(gameObject);

    public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() => Engine.Active().SelectMany(g => g.components.OfType<T>()).ToArray();

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var map = new Dictionary<Object, Object>();
        var copy = Copy(original, null, map);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        foreach (var c in map.Values.OfType<Component>())
        {
            foreach (var f in c.GetType().GetFields(Engine.Members))
            {
                if (f.GetValue(c) is Object o)
                {
                    f.SetValue(c, map.GetValueOrDefault(o, o));
                }
                else if (f.GetValue(c) is Object[] a)
                {
                    var copied = (Object[])a.Clone();
                    a.Select(e => map.GetValueOrDefault(e, e)).ToArray().CopyTo(copied, 0);
                    f.SetValue(c, copied);
                }
            }
        }
        Engine.Awake(copy.Tree());
        return copy;
    }

    static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
    {
        var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
        map[original] = copy;
        map[original.transform] = copy.transform;
        copy.transform.parent = parent;
        copy.transform.position = original.transform.position;
        foreach (var c in original.components.Skip(1))
        {
            var k = (Component)c.Clone();
            k.gameObject = copy;
            copy.components.Add(k);
            map[c] = k;
        }
        foreach (var child in original.transform.children)
        {
            Copy(child.gameObject, copy.transform, map);
        }
        return copy;
    }
}

public class GameObject : Object
{
    public string name;
    public string tag = "Untagged";
    internal bool active = true;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.scene.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool activeInHierarchy => active && transform.parent?.gameObject.activeInHierarchy != false;
    /// <summary>
    /// Only the flag is set here, whereas Unity also sends OnEnable or OnDisable to the object's
    /// behaviours.
    /// </summary>
    public void SetActive(bool value) => active = value;
    public bool CompareTag(string tag) => this.tag == tag;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    // The host's: a prefab is kept out of the running scene.
    public GameObject MakePrefab()
    {
        Engine.scene.RemoveAll(Tree().Contains);
        return this;
    }

    internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

    public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);

    public static GameObject FindGameObjectWithTag(string tag) => Engine.Active().FirstOrDefault(g => g.tag == tag);
}

public class Component : Object
{
    public GameObject gameObject;
    internal bool started;

    public Transform transform => gameObject.transform;
    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
    /// <summary>
    /// Inactive children are searched here too, whereas Unity's default call skips inactive
    /// objects.
    /// </summary>
    public T[] GetComponentsInChildren<T>() => gameObject.Tree().SelectMany(g => g.components.OfType<T>()).ToArray();

    public T GetComponentInParent<T>() where T : Component => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

    public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.calls.Add((this, methodName, Time.time + time, repeatRate));
}

public class Transform : Component
{
    Transform parentTransform;
    internal List<Transform> children = new();
    /// <summary>
    /// Each object stores its own position, so here children do not move when their parent moves,
    /// unlike in Unity's transform hierarchy.
    /// </summary>
    public Vector3 position;
    public Quaternion rotation;

    public Transform parent
    {
        get => parentTransform;
        set
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    public Vector3 right => new(MathF.Cos(rotation.z / Mathf.Rad2Deg), MathF.Sin(rotation.z / Mathf.Rad2Deg));

    public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
}
