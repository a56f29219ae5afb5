// Stand-in for the Unity engine (not Unity itself): camera, sound, light, rendering, animation and
// resources. Nothing is drawn or heard; each part keeps the state that the scripts set and read.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The camera on the object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                GameObject tagged = Host.objects.FirstOrDefault(o => o && o.tag == "MainCamera");
                return tagged ? tagged.camera : null;
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public enum AudioVelocityUpdateMode
    {
        Fixed
    }

    public enum AudioRolloffMode
    {
        Linear
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public AudioVelocityUpdateMode velocityUpdateMode;
        public AudioRolloffMode rolloffMode;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Light : Behaviour
    {
    }

    public class Material : Object
    {
        public Color color;
    }

    public class Renderer : Component
    {
        private Material ownMaterial;

        /// <summary>This renderer's own material, made on first use.</summary>
        public Material material { get { return ownMaterial = ownMaterial ?? new Material(); } }
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = new Vector3[0];

        public void SetWidth(float start, float end)
        {
        }

        public void SetVertexCount(int count)
        {
            Array.Resize(ref positions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class ParticleEmitter : Component
    {
        public Vector3 worldVelocity;
    }

    public class AnimationClip : Object
    {
    }

    public enum WrapMode
    {
        Once,
        PingPong
    }

    /// <summary>Keeps the named clips and which one plays; the clips hold no frames.</summary>
    public class Animation : Behaviour
    {
        private readonly HashSet<string> clips = new HashSet<string>();
        private string playing;

        public AnimationClip clip;
        public WrapMode wrapMode;

        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame)
        {
            clips.Add(newName);
        }

        public bool Play(string animation)
        {
            if (!clips.Contains(animation))
                return false;
            playing = animation;
            return true;
        }

        public bool IsPlaying(string name)
        {
            return playing == name;
        }
    }

    public class GUISkin : Object
    {
    }

    /// <summary>No art ships with the game: each load is a blank placeholder named after its path,
    /// with the renderer and particle emitter that the scripts reach through it.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            GameObject placeholder = new GameObject(path, false);
            placeholder.AddComponent<Renderer>();
            placeholder.AddComponent<ParticleEmitter>();
            return placeholder;
        }
    }
}
