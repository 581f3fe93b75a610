// Stand-in for the Unity engine: frames, plain physics, input and the rest the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static class Engine
{
    static HashSet<(Collider, Collider)> touching = new();

    /// <summary>
    /// Physics runs once per frame after Update here, unlike Unity, which steps physics on its own
    /// fixed timestep before Update.
    /// </summary>
    public static void RunFrame()
    {
        Gizmos.drawn.Clear();
        var scripts = Object.FindObjectsOfType<MonoBehaviour>();
        Array.ForEach(scripts, s => { if (s.isActiveAndEnabled && !s.started) { s.started = true; s.Call("Start"); } });
        Each("Update");
        Physics();
        Each("LateUpdate");
        Object.doomed.ForEach(Object.DestroyNow);
        Object.doomed.Clear();
        Input.mouseWasHeld = Input.mouseHeld;
        Time.time += Time.deltaTime;

        void Each(string message) => Array.ForEach(scripts, s => { if (s.isActiveAndEnabled) s.Call(message); });
    }

    static void Physics()
    {
        foreach (var body in Object.FindObjectsOfType<Rigidbody>())
        {
            body.transform.position += body.velocity * Time.deltaTime;
            body.transform.rotation = Quaternion.Turn(body.angularVelocity.magnitude * Time.deltaTime, body.angularVelocity) * body.transform.rotation;
        }
        var colliders = Object.FindObjectsOfType<SphereCollider>();
        var now = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < colliders.Length; i++)
            for (int j = i + 1; j < colliders.Length; j++)
            {
                SphereCollider a = colliders[i], b = colliders[j];
                Vector3 between = b.transform.position - a.transform.position;
                if (a.gameObject == b.gameObject || between.magnitude >= a.radius + b.radius || !now.Add((a, b)) || touching.Contains((a, b))
                    || Object.doomed.Contains(a.gameObject) || Object.doomed.Contains(b.gameObject)) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.Send("OnTriggerEnter", b);
                    b.gameObject.Send("OnTriggerEnter", a);
                    continue;
                }
                Vector3 point = a.transform.position + between * (a.radius / (a.radius + b.radius)), normal = between.normalized;
                if (a.GetComponent<Rigidbody>() is { } bodyA && b.GetComponent<Rigidbody>() is { } bodyB)
                {
                    Vector3 closing = normal * (Math.Max(Vector3.Dot(bodyA.velocity - bodyB.velocity, normal), 0) / 2);
                    bodyA.velocity -= closing;
                    bodyB.velocity += closing;
                }
                a.gameObject.Send("OnCollisionEnter", new Collision(b.gameObject, point));
                b.gameObject.Send("OnCollisionEnter", new Collision(a.gameObject, point));
            }
        touching = now;
    }

    public static void DrawGizmos() => Array.ForEach(Object.FindObjectsOfType<MonoBehaviour>(), s => s.Call("OnDrawGizmos"));
}

/// <summary>
/// deltaTime is fixed at 1/60 s in this stub, unlike Unity, which measures it each frame.
/// </summary>
public static class Time { public static float deltaTime = 1 / 60f, time; }

public enum KeyCode { W, A, S, D }

public static class Input
{
    public static HashSet<KeyCode> keysHeld = new();
    public static bool mouseHeld;
    internal static bool mouseWasHeld;
    public static Vector3 mousePosition;

    public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
    /// <summary>
    /// The button argument is ignored here, unlike Unity, where 0, 1 and 2 are different buttons.
    /// </summary>
    public static bool GetMouseButton(int button) => mouseHeld;
    public static bool GetMouseButtonUp(int button) => mouseWasHeld && !mouseHeld;
}

public enum ForceMode { Force, Impulse }

public class Rigidbody : Component
{
    public Vector3 velocity, angularVelocity;

    /// <summary>
    /// Force mode ignores mass here, as if every body weighed 1, unlike Unity, which divides by
    /// mass.
    /// </summary>
    public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
}

public class Collider : Component { public bool isTrigger; }

public class SphereCollider : Collider { public float radius = 0.5f; }

public struct ContactPoint { public Vector3 point; }

public record Collision(GameObject gameObject, Vector3 point)
{
    public int GetContacts(ContactPoint[] contacts) { contacts[0].point = point; return 1; }
}

// Looks down on an 800x600 screen, 60 pixels a unit.
public class Camera : Behaviour
{
    /// <summary>
    /// Returns the first active camera, with no MainCamera tag check as in Unity.
    /// </summary>
    public static Camera main => Object.FindObjectOfType<Camera>();

    public Ray ScreenPointToRay(Vector3 pixel) => new(transform.position + new Vector3(pixel.x - 400, 0, pixel.y - 300) * (1 / 60f), Vector3.down);
}

public static class Gizmos
{
    public static Color color = Color.white;
    public static List<string> drawn = new();

    public static void DrawLine(Vector3 from, Vector3 to) => drawn.Add($"line {from} {to} {color}");
    public static void DrawRay(Vector3 from, Vector3 direction) => drawn.Add($"ray {from} {direction} {color}");
    public static void DrawWireSphere(Vector3 center, float radius) => drawn.Add($"sphere {center} {radius} {color}");
}

public static class Debug { public static void DrawRay(Vector3 start, Vector3 dir) => Gizmos.drawn.Add($"debug ray {start} {dir}"); }

public class LineRenderer : Component
{
    Vector3[] points = new Vector3[0];
    public bool useWorldSpace;

    public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }

    public void SetPosition(int index, Vector3 position) => points[index] = position;
    public Vector3 GetPosition(int index) => points[index];
}

public class Canvas : Behaviour { }

public class CanvasGroup : Component { public float alpha { get; set => field = Math.Clamp(value, 0, 1); } = 1; }

public class Sprite : Object { }

public class SpriteRenderer : Component { public Sprite sprite; }

public record struct Keyframe(float time, float value);

// Straight lines between keys.
public class AnimationCurve(params Keyframe[] keys)
{
    public float Evaluate(float time)
    {
        int i = Array.FindIndex(keys, k => k.time > time);
        if (i <= 0) return keys[i < 0 ? ^1 : 0].value;
        Keyframe a = keys[i - 1], b = keys[i];
        return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
    }
}

public static class Application
{
    public static bool hasQuit;
    /// <summary>
    /// Only sets a flag here; in Unity, Quit ends the running player.
    /// </summary>
    public static void Quit() => hasQuit = true;
}

public class RequireComponent(Type requiredComponent) : Attribute { }
