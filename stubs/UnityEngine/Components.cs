// Stand-in for Unity's 2D physics, rendering, audio, UI and event components. Plain versions that
// do the work the game's scripts need: boxes for colliders, velocity moved once a frame, sprites
// and materials as data, sounds written to the console (the stand-in's sound device).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An axis-aligned box of size around its object's position.</summary>
    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1f, 1f);

        /// <summary>
        /// Ignores offset, scale and rotation, all of which Unity's BoxCollider2D applies; boxes
        /// whose edges just touch count as overlapping.
        /// </summary>
        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 d = transform.position - other.transform.position;
            return Mathf.Abs(d.x) <= (size.x + other.size.x) / 2 && Mathf.Abs(d.y) <= (size.y + other.size.y) / 2;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public BoxCollider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        private static List<T> Active<T>() where T : Component
        {
            return EngineLoop.s_Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>())
                .Where(c => c != null && (!(c is Behaviour) || (c as Behaviour).enabled)).ToList();
        }

        /// <summary>The nearest box on a layer of layerMask that the ray enters within distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D { distance = distance };
            Vector2 dir = direction.normalized;
            foreach (BoxCollider2D c in Active<BoxCollider2D>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector2 min = (Vector2)c.transform.position - c.size / 2, max = (Vector2)c.transform.position + c.size / 2;
                float near = 0f, far = distance;
                if (Slab(origin.x, dir.x, min.x, max.x, ref near, ref far) && Slab(origin.y, dir.y, min.y, max.y, ref near, ref far) && near <= best.distance)
                {
                    best = new RaycastHit2D { collider = c, distance = near };
                }
            }
            return best;
        }

        private static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        private static void Touching(GameObject go, GameObject other)
        {
            foreach (MonoBehaviour m in go.m_Components.OfType<MonoBehaviour>().ToList())
                EngineLoop.Send(m, "OnCollisionStay2D", new Collision2D { gameObject = other });
        }

        /// <summary>One physics step: bodies move by their velocity, then every pair of touching
        /// boxes with a body between them is told OnCollisionStay2D.</summary>
        internal static void Simulate(float deltaTime)
        {
            foreach (Rigidbody2D body in Active<Rigidbody2D>())
            {
                body.transform.position += (Vector3)(body.velocity * deltaTime);
            }
            List<BoxCollider2D> colliders = Active<BoxCollider2D>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if ((a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) || !a.Overlaps(b)) continue;
                    Touching(a.gameObject, b.gameObject);
                    Touching(b.gameObject, a.gameObject);
                }
            }
        }
    }

    public class Sprite : Object
    {
        public Rect rect;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            m_Ints = new Dictionary<string, int>(source.m_Ints);
        }

        public void SetInt(string property, int value) { m_Ints[property] = value; }
        public int GetInt(string property) { return m_Ints.TryGetValue(property, out int value) ? value : 0; }
    }

    public class SpriteRenderer : Behaviour
    {
        private Material m_Own;

        public Sprite sprite;
        public Material sharedMaterial = new Material { name = "Sprites-Default" };

        /// <summary>The first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            // The copy keeps the shared material's name, whereas Unity adds " (Instance)" to it.
            get { return m_Own ?? (m_Own = sharedMaterial = new Material(sharedMaterial)); }
        }
    }

    public class TrailRenderer : Component
    {
        public float time = 0.2f;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        public void Play()
        {
            Console.WriteLine("[sound] " + clip.name + " volume " + volume + " pitch " + pitch + (loop ? " loop" : ""));
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            Console.WriteLine("[sound] " + oneShot.name + " volume " + volumeScale + " pitch " + pitch);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Listeners added by the scene (AddListener here) are its persistent ones.</summary>
    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public int GetPersistentEventCount() { return m_Calls.Count; }

        public void Invoke()
        {
            foreach (UnityAction call in m_Calls.ToList()) call();
        }
    }
}
