// Plain stand-in for the Unity engine, which can't be had here: one running scene, components, raycasts, input, player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    /// <summary>
    /// Copies only the object's own components, shallowly through MemberwiseClone, and no child
    /// objects, unlike Unity, which clones the whole hierarchy.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Transform parent = null)
    {
        var go = new GameObject { layer = original.layer };
        go.SetActive(original.activeSelf);
        go.transform.p = parent;
        go.transform.localPosition = original.transform.localPosition;
        go.transform.lr = original.transform.lr;
        foreach (var c in original.components)
        {
            var copy = (Component)c.MemberwiseClone();
            copy.gameObject = go;
            if (copy is Renderer r)
            {
                r.material = new Material { colors = new(r.material.colors) };
            }
            if (copy is MonoBehaviour b)
            {
                b.started = false;
            }
            go.components.Add(copy);
        }
        return go;
    }

    public static void Destroy(GameObject obj, float t = 0) => PlayerLoop.After(t, () => PlayerLoop.scene.Remove(obj));
}

public class GameObject : Object
{
    public int layer;
    public readonly Transform transform;
    internal readonly List<Component> components = new();
    public bool activeSelf { get; private set; } = true;

    /// <summary>
    /// The prefab flag has no Unity counterpart: Unity puts every new GameObject in the active
    /// scene.
    /// </summary>
    public GameObject(bool prefab = false)
    {
        transform = new Transform { gameObject = this };
        if (!prefab)
        {
            PlayerLoop.scene.Add(this);
        }
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    /// <summary>
    /// A method name that no behaviour has is silently skipped, unlike Unity, which by default logs
    /// an error for a missing receiver.
    /// </summary>
    public void SendMessage(string name, object value = null)
    {
        foreach (var b in components.OfType<MonoBehaviour>())
        {
            b.Call(name, value);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public void SendMessage(string name, object value = null) => gameObject.SendMessage(name, value);
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void Invoke(string methodName, float time) => PlayerLoop.After(time, () => Call(methodName));

    internal void Call(string name, object value = null)
    {
        var m = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
    }
}

public enum Space { World }

public class Transform : Component
{
    internal Transform p;
    public Vector3 localPosition;
    internal Quaternion lr = Quaternion.identity;

    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 up => rotation * Vector3.up;

    public Transform parent
    {
        get => p;
        set
        {
            var (position0, rotation0) = (position, rotation);
            p = value;
            position = position0;
            rotation = rotation0;
        }
    }

    public Vector3 position
    {
        get => p == null ? localPosition : p.rotation * localPosition + p.position;
        set => localPosition = p == null ? value : Quaternion.Inverse(p.rotation) * (value - p.position);
    }

    public Quaternion rotation
    {
        get => p == null ? lr : p.rotation * lr;
        set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value;
    }

    public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
    public void Translate(Vector3 translation, Space relativeTo) => position += translation;
}

public class Material
{
    internal Dictionary<string, Color> colors = new();

    public void SetColor(string name, Color value) => colors[name] = value;
    public Color GetColor(string name) => colors[name];
}

public class Renderer : Component
{
    public bool enabled = true;
    public Material material = new();
}

public class MeshRenderer : Renderer
{
}

public class TrailRenderer : Renderer
{
}

public struct Ray
{
    public Vector3 origin, direction;

    public Ray(Vector3 origin, Vector3 direction)
    {
        this.origin = origin;
        this.direction = Vector3.Normalize(direction);
    }
}

public struct RaycastHit
{
    public Vector3 point;
    public float distance;
    public BoxCollider collider;
}

public class BoxCollider : Component
{
    public Vector3 center, size = new Vector3(1, 1, 1);

    internal float Distance(Ray ray)
    {
        var inverse = Quaternion.Inverse(transform.rotation);
        Vector3 o = inverse * (ray.origin - transform.position) - center, d = inverse * ray.direction;
        float near = float.NegativeInfinity, far = float.PositiveInfinity;
        for (int i = 0; i < 3; i++)
        {
            float t1 = (-size[i] / 2 - o[i]) / d[i], t2 = (size[i] / 2 - o[i]) / d[i];
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
        }
        return near >= 0 && near <= far ? near : float.PositiveInfinity;
    }
}

public static class Physics
{
    /// <summary>
    /// Layers are ignored here, unlike Unity, whose default mask skips the Ignore Raycast layer.
    /// </summary>
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = new RaycastHit { distance = maxDistance };
        foreach (var c in PlayerLoop.Active<BoxCollider>())
        {
            var t = c.Distance(ray);
            if (t <= hitInfo.distance)
            {
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = c };
            }
        }
        return hitInfo.collider != null;
    }
}

public class Camera : Component
{
    public float orthographicSize = 5;
    /// <summary>
    /// Returns the first active camera, not the one tagged MainCamera as in Unity.
    /// </summary>
    public static Camera main => PlayerLoop.Active<Camera>().FirstOrDefault();
    float unit => orthographicSize * 2 / Screen.height;

    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        var c = transform.position;
        return new Vector3((position.x - c.x) / unit + Screen.width / 2f, (position.z - c.z) / unit + Screen.height / 2f, c.y - position.y);
    }

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        var c = transform.position;
        return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y - position.z, c.z + (position.y - Screen.height / 2f) * unit);
    }
}

public static class Screen
{
    public static int width = 1920, height = 1080;
}

public static class Input
{
    public static Vector3 mousePosition;
    internal static bool clicked;

    public static void Click() => clicked = true;
    public static bool GetMouseButtonDown(int button) => button == 0 && clicked;
}

public static class Application
{
    public static bool isPlaying = true;
    /// <summary>
    /// Only clears isPlaying for the caller's loop, whereas Unity would close the player.
    /// </summary>
    public static void Quit() => isPlaying = false;
}

public static class PlayerLoop
{
    public static readonly List<GameObject> scene = new();
    internal static readonly List<(int frame, Action action)> timers = new();
    static int frame;

    internal static List<T> Active<T>() => scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToList();
    /// <summary>
    /// Delays become whole frames at a fixed 60 per second, so Destroy and Invoke count frames,
    /// unlike Unity, which measures game time.
    /// </summary>
    internal static void After(float delay, Action action) => timers.Add((frame + (int)MathF.Round(delay * 60), action));

    public static void Frame()
    {
        var behaviours = Active<MonoBehaviour>();
        foreach (var b in behaviours.Where(b => !b.started))
        {
            b.started = true;
            b.Call("Start");
        }
        foreach (var b in behaviours.Where(b => b.gameObject.activeSelf))
        {
            b.Call("Update");
        }
        Input.clicked = false;
        frame++;
        foreach (var t in timers.Where(t => t.frame <= frame).ToList())
        {
            timers.Remove(t);
            t.action();
        }
    }
}
