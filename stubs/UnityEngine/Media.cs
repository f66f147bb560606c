// Stand-in for the Unity engine's audio, particles, rendering and cameras (UnityEngine): state
// only, no output. An AudioSource plays its clip for the clip's length on the unscaled clock;
// textures, sprites and clips are blank placeholders with a name and a size.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        float startedAt;

        float Elapsed => Time.realtimeSinceStartup - startedAt;

        public bool isPlaying => playing && clip != null && (loop || Elapsed < clip.length);

        public float time
        {
            get => !isPlaying ? 0f : loop && clip.length > 0 ? Elapsed % clip.length : Elapsed;
            set => startedAt = Time.realtimeSinceStartup - value;
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// PlayOneShot does nothing in this stub and leaves isPlaying unchanged, while Unity plays
        /// the given clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }

        public void Stop() => playing = false;

        /// <summary>
        /// Pause here forgets the position just as Stop does, so a later Play starts from zero;
        /// Unity keeps the paused position so playback can resume from it.
        /// </summary>
        public void Pause() => playing = false;
    }

    public class AudioListener : Behaviour { }

    public class ParticleSystem : Component
    {
        public float startLifetime = 1f;
        /// <summary>
        /// playOnAwake is never acted on here, so a system only counts as playing after Play is
        /// called, unlike Unity, which starts a system with playOnAwake set playing as soon as it
        /// wakes.
        /// </summary>
        public bool playOnAwake = true;
        bool playing;

        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader;
        public Color color = Color.white;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader?.name ?? "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
            foreach (var pair in source.textures) textures[pair.Key] = pair.Value;
        }

        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        public void SetTexture(string propertyName, Texture value) => textures[propertyName] = value;

        public Texture GetTexture(string propertyName) => textures.TryGetValue(propertyName, out var t) ? t : null;
    }

    /// <summary>Its materials are copied for this renderer the first time they are asked for, as in the engine.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        bool instanced;

        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray();
                    instanced = true;
                }
                return sharedMaterials;
            }
            set
            {
                sharedMaterials = value;
                instanced = true;
            }
        }

        public Material material
        {
            get => materials.FirstOrDefault();
            set => materials = new[] { value };
        }
    }

    public class MeshRenderer : Renderer { }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name ?? "" };
    }

    public partial class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main =>
            GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public static class RenderSettings
    {
        public static Material skybox = new Material((Shader)null) { name = "Skybox" };
    }
}
