// Stand-in for the Unity engine: renderers, sprites, materials, camera, animator and audio as data holders (no renderer, no sound).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct SortingLayer
    {
        static readonly List<string> names = new List<string> { "Default" };
        public static int NameToID(string name)
        {
            int i = names.IndexOf(name);
            if (i < 0) { names.Add(name); i = names.Count - 1; }
            return i;
        }
        public static string IDToName(int id) { return id >= 0 && id < names.Count ? names[id] : "<unknown layer>"; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingLayerID, sortingOrder;
        public Material sharedMaterial;
        bool ownMaterial;

        public string sortingLayerName { get { return SortingLayer.IDToName(sortingLayerID); } set { sortingLayerID = SortingLayer.NameToID(value); } }
        // Reading material makes the renderer's own copy of the shared one, as the engine does.
        public Material material
        {
            get
            {
                if (!ownMaterial) { sharedMaterial = new Material(sharedMaterial ?? new Material(Shader.Find("Sprites-Default"))); ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
        public bool flipY;
    }

    public class MeshRenderer : Renderer { }

    public sealed class ParticleSystemRenderer : Renderer { }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] pts = new Vector3[2];
        public float endWidth = 1;
        public Color endColor = Color.white;

        public int positionCount { get { return pts.Length; } set { System.Array.Resize(ref pts, value); } }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetPositions(Vector3[] positions) { for (int i = 0; i < positions.Length && i < pts.Length; i++) pts[i] = positions[i]; }
    }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        public struct MainModule { public float duration; public bool loop; }
        bool playing;
        /// <summary>
        /// A plain struct copy here, so fields set on a copy of main change nothing; in Unity the
        /// module writes through to its particle system.
        /// </summary>
        public MainModule main = new MainModule { duration = 5, loop = true };
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // Any name gives a shader, made on first use; Unity's Shader.Find returns null for a
            // shader it cannot find.
            if (!found.TryGetValue(name, out Shader s)) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
    }

    public sealed class Animator : Behaviour
    {
        public float speed = 1;
        // Read-back of the stand-in, not Unity's: the states asked with Play.
        public string playedState;
        public List<string> playedStates = new List<string>();
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { playedState = stateName; playedStates.Add(stateName); }
        public void Rebind() { }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float volume = 1;
        bool playing;
        // Read-back of the stand-in, not Unity's: the clips played, by name.
        public string lastPlayed;
        public List<string> played = new List<string>();

        public bool isPlaying { get { return playing; } }
        public void Play() { playing = clip != null; Record(clip); }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { Record(clip); }
        void Record(AudioClip c) { if (c == null) return; lastPlayed = c.name; played.Add(c.name); }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);

        public static Camera main
        {
            get
            {
                // Falls back to any enabled camera; Unity's Camera.main is null when no camera is
                // tagged MainCamera.
                Camera any = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (any == null) any = c;
                }
                return any;
            }
        }

        float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel, c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, position.z + c.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width / 2f, (position.y - c.y) / UnitsPerPixel + Screen.height / 2f, position.z - c.z);
        }
    }
}
