// Stand-in for the older Unity engine members the older version's scripts call (UnityEngine): the
// component shortcuts (collider, rigidbody, renderer, audio, animation, camera),
// AddComponent by type name, Vector3.Set, Rect.Set, Camera.mainCamera, far and
// WorldToScreenPoint, Application.LoadLevel and LoadLevelAsync over the scene manager, Light,
// Skybox, the legacy Animation (one clip plays at a time, for its length in game time) and
// Texture2D.LoadImage (reads a PNG's size; pixels are not kept).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Component
    {
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Renderer renderer => GetComponent<Renderer>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Animation animation => GetComponent<Animation>();
        public Camera camera => GetComponent<Camera>();
    }

    public sealed partial class GameObject
    {
        public Collider collider => GetComponent<Collider>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Renderer renderer => GetComponent<Renderer>();
        public Animation animation => GetComponent<Animation>();

        /// <summary>Adds the engine component whose class has that name.</summary>
        public Component AddComponent(string className)
        {
            var type = typeof(Component).Assembly.GetTypes().FirstOrDefault(t => t.Name == className && typeof(Component).IsAssignableFrom(t));
            if (type != null) return AddComponent(type);
            Debug.LogError("AddComponent asking for invalid class name '" + className + "'");
            return null;
        }
    }

    public partial struct Vector3
    {
        public void Set(float newX, float newY, float newZ)
        {
            x = newX;
            y = newY;
            z = newZ;
        }
    }

    public partial struct Rect
    {
        public void Set(float newX, float newY, float newWidth, float newHeight)
        {
            x = newX;
            y = newY;
            width = newWidth;
            height = newHeight;
        }
    }

    public partial class Camera
    {
        public float far = 1000f;

        public static Camera mainCamera => main;

        /// <summary>Pixels from the bottom left of the screen, and the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var scale = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) / local.z;
            return new Vector3(Screen.width / 2f + local.x * scale, Screen.height / 2f + local.y * scale, local.z);
        }
    }

    public static partial class Application
    {
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);

        /// <summary>The load takes effect at the end of this frame, as LoadLevel's does; the operation is done once it is queued.</summary>
        public static AsyncOperation LoadLevelAsync(int index)
        {
            LoadLevel(index);
            return new AsyncOperation { isDone = true };
        }
    }

    public class Light : Behaviour { }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    /// <summary>The legacy animation player: Play starts its clip, which plays for its length.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        string playing;
        float playingUntil;

        public void Play()
        {
            if (clip != null) Play(clip.name);
        }

        public void Play(string animation)
        {
            if (clip == null || clip.name != animation)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return;
            }
            playing = animation;
            playingUntil = Time.time + clip.length;
        }

        public bool IsPlaying(string name) => playing == name && Time.time < playingUntil;

        public void Stop() => playing = null;

        public void Stop(string name)
        {
            if (playing == name) playing = null;
        }
    }

    public enum TextureFormat { RGBA32 = 4 }

    public partial class Texture2D
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        /// <summary>Takes the size from a PNG's header; other data are refused.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }
}
