// Stand-in of the Unity engine (not Unity's code): 2D physics over box colliders, the orthographic
// camera, the screen, input and time. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest box the ray meets within distance; a ray that starts inside a box hits it,
        /// and a zero direction tests the origin point alone.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
            double length = Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            foreach (BoxCollider2D box in Host.FindObjectsOfType<BoxCollider2D>())
            {
                if (!box.enabled) continue;
                // A box keeps its size and stays axis-aligned whatever its transform's rotation or
                // scale, unlike Unity, where a BoxCollider2D turns and scales with its transform.
                Vector2 centre = (Vector2)box.transform.position + box.offset;
                double near = 0, far = length > 0 ? distance : 0;
                if (!Slab(origin.x, length > 0 ? direction.x / length : 0, centre.x, box.size.x / 2, ref near, ref far)
                    || !Slab(origin.y, length > 0 ? direction.y / length : 0, centre.y, box.size.y / 2, ref near, ref far))
                    continue;
                if (near < best.distance) best = new RaycastHit2D { collider = box, distance = (float)near };
            }
            return best;
        }

        static bool Slab(double from, double step, double centre, double half, ref double near, ref double far)
        {
            double low = centre - half, high = centre + half;
            if (step == 0) return from >= low && from <= high;
            double t1 = (low - from) / step, t2 = (high - from) / step;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return Host.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
        }

        float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel, c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width / 2f, (position.y - c.y) / UnitsPerPixel + Screen.height / 2f, position.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
        }
    }

    /// <summary>The player's screen; the host sets it from -screen-width and -screen-height.</summary>
    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public enum KeyCode
    {
        A = 97,
        O = 111,
        P = 112,
    }

    public static class Input
    {
        internal static bool mouseDown;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only button 0 can report a press here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public static class Time
    {
        /// <summary>Scales waits, invokes and tweens; 0 stops them.</summary>
        public static float timeScale = 1;

        public static float deltaTime { get; internal set; }
    }
}
