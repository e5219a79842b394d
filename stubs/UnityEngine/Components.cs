/*
 * Stand-in for the Unity engine's built-in components and assets: not Unity's code. They hold
 * values only: no physics simulation, no rendering, no sound. Physics2D.Raycast tests box
 * colliders.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    /// <summary>Built by the host to deliver a contact.</summary>
    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public Transform transform
        {
            get { return collider.transform; }
        }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>On every layer but 2, Ignore Raycast.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            return Raycast(origin, direction, distance, ~(1 << 2));
        }

        /// <summary>The first box collider on the mask's layers that the ray meets within
        /// distance; boxes are scaled by their object's localScale.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector2 center = (Vector2)box.transform.position + box.offset;
                Vector3 scale = box.transform.localScale;
                float[] lows = { center.x - box.size.x * scale.x / 2, center.y - box.size.y * scale.y / 2 };
                float[] highs = { center.x + box.size.x * scale.x / 2, center.y + box.size.y * scale.y / 2 };
                float[] start = { origin.x, origin.y };
                float[] step = { direction.normalized.x, direction.normalized.y };
                float near = 0;
                float far = distance;
                for (int axis = 0; axis < 2; axis++)
                {
                    if (step[axis] == 0)
                    {
                        if (start[axis] < lows[axis] || start[axis] > highs[axis])
                        {
                            far = -1;
                        }
                        continue;
                    }
                    float t1 = (lows[axis] - start[axis]) / step[axis];
                    float t2 = (highs[axis] - start[axis]) / step[axis];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    return new RaycastHit2D { collider = box };
                }
            }
            return new RaycastHit2D();
        }
    }

    /// <summary>Orthographic: orthographicSize is half the view's height in world units.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
        }

        float HalfWidth
        {
            get { return orthographicSize * Screen.width / Screen.height; }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) / HalfWidth * Screen.width / 2 + Screen.width / 2f,
                (position.y - eye.y) / orthographicSize * Screen.height / 2 + Screen.height / 2f, position.z - eye.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - Screen.width / 2f) / (Screen.width / 2f) * HalfWidth,
                eye.y + (position.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize, eye.z + position.z);
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bools.TryGetValue(name, out bool value);
            return value;
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds; set by the host.</summary>
        public float length;
    }

    /// <summary>Play marks the source playing until Stop or, unless it loops, until the clip's
    /// length has passed in frames.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        bool playing;
        int playedAt;

        public bool isPlaying
        {
            get { return playing && (loop || (Engine.frame - playedAt) * Engine.FrameTime < clip.length); }
        }

        public void Play()
        {
            playing = true;
            playedAt = Engine.frame;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool enabled = true;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public readonly Type[] types;

        public RequireComponent(params Type[] types)
        {
            this.types = types;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class CreateAssetMenuAttribute : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
