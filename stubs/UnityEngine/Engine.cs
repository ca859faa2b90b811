// Stand-in for the Unity engine's player: the frame loop, input, time, level loading and plain box
// physics. The host (example/) registers level builders in Application.levels, sets Input.held and
// Input.axes, and calls Application.Frame() once a frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Space }

    public static class Time
    {
        /// <summary>
        /// This stub uses a fixed 1/60 s, so Time.time is frameCount/60; Unity's deltaTime changes
        /// with each frame's real length.
        /// </summary>
        public static float deltaTime = 1f / 60;
        public static int frameCount;
        public static float time => frameCount * deltaTime;
    }

    public static class Input
    {
        public static bool multiTouchEnabled;
        public static HashSet<string> held = new HashSet<string>(); // KeyCode names, "Mouse0", button names
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> last = new HashSet<string>();

        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !last.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
        public static bool GetMouseButton(int button) => held.Contains("Mouse" + button);
        /// <summary>
        /// Gives the set value at once, whereas Unity's GetAxis eases keyboard axes toward their
        /// value over several frames.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;

        internal static void EndFrame() => last = new HashSet<string>(held);
    }

    public static class Application
    {
        public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
        public static string loadedLevelName;
        static string next;

        public static void LoadLevel(string name) => next = name;

        public static void Frame()
        {
            var components = GameObject.all.SelectMany(g => g.components).ToList();
            var behaviours = components.OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.awoken)) { b.awoken = true; GameObject.Call(b, "Awake"); }
            // This stub runs Start even for a disabled behaviour, while Unity waits until the
            // script is enabled.
            foreach (var b in behaviours.Where(b => !b.started)) { b.started = true; GameObject.Call(b, "Start"); }
            foreach (var c in components.OfType<CharacterController>())
                foreach (var t in components.OfType<Collider>().Where(t => t.isTrigger))
                {
                    if (c.Touches(t, true)) { c.inside.Add(t); c.gameObject.SendMessage("OnTriggerStay", t); }
                    else if (c.inside.Remove(t)) c.gameObject.SendMessage("OnTriggerExit", t);
                }
            behaviours = behaviours.Where(b => b.enabled).ToList();
            foreach (var b in behaviours) GameObject.Call(b, "Update");
            foreach (var b in behaviours) b.RunRepeats();
            foreach (var b in behaviours) GameObject.Call(b, "OnGUI");
            if (next != null)
            {
                GameObject.all.RemoveAll(g => !g.keep);
                loadedLevelName = next;
                next = null;
                levels[loadedLevelName]();
            }
            Time.frameCount++;
            Input.EndFrame();
        }
    }

    public enum CollisionFlags { None = 0, Above = 2, Below = 4 }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 normal, moveDirection;
    }

    // A box centred on transform.position, sized by transform.localScale.
    public class Collider : Component
    {
        public bool isTrigger;

        internal bool Touches(Collider other, bool inY)
        {
            Vector3 a = transform.position, b = other.transform.position, s = (transform.localScale + other.transform.localScale) / 2;
            return Mathf.Abs(a.x - b.x) < s.x && (!inY || Mathf.Abs(a.y - b.y) < s.y);
        }
    }

    public class CharacterController : Collider
    {
        public bool isGrounded;
        public CollisionFlags collisionFlags;
        internal HashSet<Collider> inside = new HashSet<Collider>(); // triggers it is in

        // Moves x freely, then y until it meets the top (or the bottom) of a solid collider.
        public CollisionFlags Move(Vector3 motion)
        {
            var p = transform.position;
            p.x += motion.x;
            transform.position = p;
            float half = transform.localScale.y / 2, y = p.y + motion.y;
            Collider hit = null;
            foreach (var c in GameObject.all.SelectMany(g => g.components).OfType<Collider>())
            {
                if (c == this || c.isTrigger || !Touches(c, false)) continue;
                float bottom = c.transform.position.y - c.transform.localScale.y / 2, top = bottom + c.transform.localScale.y;
                if (motion.y <= 0 && top <= p.y - half + 1e-4f && top > y - half) { y = top + half; hit = c; }
                else if (motion.y > 0 && bottom >= p.y + half - 1e-4f && bottom < y + half) { y = bottom - half; hit = c; }
            }
            p.y = y;
            transform.position = p;
            collisionFlags = !hit ? CollisionFlags.None : motion.y > 0 ? CollisionFlags.Above : CollisionFlags.Below;
            isGrounded = collisionFlags == CollisionFlags.Below;
            var direction = new Vector3(0, motion.y > 0 ? 1 : -1, 0);
            if (hit) gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = hit, normal = direction * -1, moveDirection = direction });
            return collisionFlags;
        }
    }
}
