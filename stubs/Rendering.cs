// Stand-in for the Unity engine (not Unity's code): camera, 2D physics and the drawn components.
// Nothing is drawn; their state is kept so the host can print the screen.
namespace UnityEngine
{
    /// <summary>
    /// Orthographic: orthographicSize is half the screen's height in world units.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.objects)
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null)
                    {
                        return go.GetComponent<Camera>();
                    }
                }
                return null;
            }
        }

        float UnitsPerPixel
        {
            get { return 2f * orthographicSize / Screen.height; }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 eye = transform.position;
            Vector3 world = new Vector3(eye.x + (position.x - Screen.width / 2f) * UnitsPerPixel, eye.y + (position.y - Screen.height / 2f) * UnitsPerPixel, eye.z);
            return new Ray(world, Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(Screen.width / 2f + (position.x - eye.x) / UnitsPerPixel, Screen.height / 2f + (position.y - eye.y) / UnitsPerPixel, position.z - eye.z);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Hits the first active box collider whose box holds the origin.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            foreach (GameObject go in EngineLoop.objects)
            {
                BoxCollider2D box = go.GetComponent<BoxCollider2D>();
                if (box != null && box.enabled && go.activeInHierarchy)
                {
                    Vector3 centre = go.transform.position;
                    if (System.Math.Abs(origin.x - centre.x) <= box.size.x / 2f && System.Math.Abs(origin.y - centre.y) <= box.size.y / 2f)
                    {
                        return new RaycastHit2D { collider = box };
                    }
                }
            }
            return new RaycastHit2D();
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// For the host: a blank sprite with a name.
        /// </summary>
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        internal string state;

        public void SetTrigger(string name)
        {
            state = name;
        }

        public void Play(string stateName)
        {
            state = stateName;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
        }
    }

    /// <summary>
    /// Alive while it plays, for its duration or always when looping.
    /// </summary>
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public bool loop;
        public float duration = 1f;
        bool playing;
        float startTime;

        internal override void OnAwake()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        public bool IsAlive()
        {
            return playing && (loop || Time.time - startTime < duration);
        }
    }

    public class AudioSource : Behaviour
    {
        public void Play()
        {
        }
    }

    /// <summary>
    /// When disabled, nothing under it shows.
    /// </summary>
    public class Canvas : Behaviour
    {
    }
}
