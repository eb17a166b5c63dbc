// Stand-in for Unity (not Unity itself): the built-in components that the game's scripts call. There is no
// renderer, sound or animation: these keep the state they are given, for the game and the host to read.
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>An orthographic camera over the phone's screen (Screen.width x Screen.height pixels).</summary>
    public class Camera : Behaviour {
        public float orthographicSize = 5f;

        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main {
            get {
                foreach (GameObject go in Engine.objects) {
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera camera && camera.enabled) {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen) {
            Vector3 c = transform.position;
            return new Vector3(c.x + (screen.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
                               c.y + (screen.y / Screen.height * 2f - 1f) * orthographicSize,
                               c.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world) {
            Vector3 c = transform.position;
            return new Vector3(((world.x - c.x) / (orthographicSize * aspect) + 1f) / 2f * Screen.width,
                               ((world.y - c.y) / orthographicSize + 1f) / 2f * Screen.height,
                               world.z - c.z);
        }
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float mass = 1f;
        public float drag;
        public bool isKinematic;
        internal Vector2 force, target;
        internal bool hasTarget;

        public void AddForce(Vector2 force) { this.force += force; }
        public void MovePosition(Vector2 position) {
            target = position;
            hasTarget = true;
        }
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = Vector2.one;
    }

    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;
    }

    public class Collision2D {
        public GameObject gameObject { get; internal set; }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component {
        public bool enabled = true;
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class AudioClip : Object {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>The stand-in's own: each clip played with PlayOneShot, in order.</summary>
        public readonly List<AudioClip> playedOneShots = new List<AudioClip>();

        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip clip) {
            // As in Unity, a destroyed source can no longer be played.
            if (destroyed) {
                throw new MissingReferenceException("The AudioSource has been destroyed but is still being accessed.");
            }
            playedOneShots.Add(clip);
        }
        public void PlayOneShot(AudioClip clip, float volumeScale) { PlayOneShot(clip); }
    }

    public class Animator : Behaviour {
        /// <summary>The stand-in's own: each trigger set, in order.</summary>
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class Image : Behaviour {
        public float fillAmount = 1f;
        public Color color = Color.white;
    }

    public class Button : Behaviour {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();

        /// <summary>The stand-in's own: a player's click, which calls onClick if the button can be pressed.</summary>
        public void Click() {
            if (interactable && enabled && gameObject.activeInHierarchy) {
                onClick.Invoke();
            }
        }
    }

    public class Slider : Behaviour {
        public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();
        float current;

        public float value {
            get { return current; }
            set {
                if (current != value) {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent {
        UnityAction calls;

        public void AddListener(UnityAction call) { calls += call; }
        public void Invoke() { calls?.Invoke(); }
    }

    public class UnityEvent<T0> {
        UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) { calls += call; }
        public void Invoke(T0 arg0) { calls?.Invoke(arg0); }
    }
}
