// Stand-in for the Unity engine's camera, renderers, audio, particles, animation, log, platform,
// coroutine waits, inspector attributes and UI text and image. Nothing is drawn or heard: sounds are logged.
using System;

namespace UnityEngine {
    public class Camera : Behaviour {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;

        public static Camera main {
            get {
                GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
                return camera ? camera.GetComponent<Camera>() : null;
            }
        }

        internal bool Sees(Vector3 point, Vector3 scale) {
            Vector3 d = point - transform.position;
            return Math.Abs(d.x) < orthographicSize * aspect + Math.Abs(scale.x) / 2 && Math.Abs(d.y) < orthographicSize + Math.Abs(scale.y) / 2;
        }
    }

    public class Renderer : Component {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
    }

    public class TrailRenderer : Renderer {
        public float time = 0.3f;

        /// <summary>
        /// Does nothing; Unity's Clear removes the trail's points.
        /// </summary>
        public void Clear() { }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) {
            Debug.Log("Sound: " + (clip ? clip.name : "none"));
        }
    }

    public class ParticleSystem : Component {
        public float time;
        public bool isPlaying { get; private set; }

        public void Simulate(float t, bool withChildren, bool restart) {
            time = restart ? t : time + t;
            isPlaying = false;
        }

        public void Play() { isPlaying = true; }
    }

    public class Animator : Behaviour {
        /// <summary>
        /// Ignored; Unity sets the named animator parameter.
        /// </summary>
        public void SetFloat(string name, float value) { }
    }

    public static class Gizmos {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, WindowsEditor, OSXPlayer, OSXEditor, Android, IPhonePlayer }

    public static class Application {
        /// <summary>
        /// A writable field here; in Unity, platform is a read-only property.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public abstract class PropertyAttribute : Attribute { }

    public class TooltipAttribute : PropertyAttribute {
        public TooltipAttribute(string tooltip) { }
    }

    public class HeaderAttribute : PropertyAttribute {
        public HeaderAttribute(string header) { }
    }

    public class RequireComponent : Attribute {
        /// <summary>
        /// The type is ignored; Unity adds the required component automatically.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text;
    }

    public class Image : Behaviour {
        public Sprite sprite;
    }
}
