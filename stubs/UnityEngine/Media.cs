// Stand-in for the engine's camera, animation, sound and rendering components (UnityEngine): they keep and record what they are told.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.objects)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (!ReferenceEquals(cam, null) && cam.enabled) return cam;
                }
                return null;
            }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public float speed { get; set; } = 1f;

        // Records: the last state played (with its layer and start time) and every trigger set, in order.
        public string LastPlayedState;
        public int LastPlayedLayer;
        public float LastPlayedTime;
        public readonly List<string> Triggers = new List<string>();

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        /// <summary>
        /// Only records its arguments; no state changes and nothing is animated, unlike Unity's
        /// Animator.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            LastPlayedState = stateName;
            LastPlayedLayer = layer;
            LastPlayedTime = normalizedTime;
        }

        public void SetTrigger(string name) { Triggers.Add(name); }
        /// <summary>
        /// Any name is stored here, while Unity only keeps parameters the controller defines.
        /// </summary>
        public void SetInteger(string name, int value) { ints[name] = value; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetFloat(string name, float value) { floats[name] = value; }

        public int GetInteger(string name)
        {
            int v;
            return ints.TryGetValue(name, out v) ? v : 0;
        }

        public bool GetBool(string name)
        {
            bool v;
            return bools.TryGetValue(name, out v) && v;
        }

        public float GetFloat(string name)
        {
            float v;
            return floats.TryGetValue(name, out v) ? v : 0f;
        }
    }

    public class AudioClip : Object
    {
        // Seconds.
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // channels and stream are ignored and no sample data is made.
            return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float playStart;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public float spatialBlend { get; set; }

        // Record: every clip played (Play and PlayOneShot), in order.
        public readonly List<AudioClip> PlayedClips = new List<AudioClip>();

        bool CanPlay
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }

        // True from Play until Stop, until the clip's length has passed (unless looping), or while
        // the source is off.
        public bool isPlaying
        {
            get
            {
                // The end time ignores pitch, unlike real playback, where pitch changes how fast
                // the clip runs.
                return playing && CanPlay && clip != null && (loop || Time.time - playStart < clip.length);
            }
        }

        public void Play()
        {
            if (!CanPlay || clip == null) return;
            playing = true;
            playStart = Time.time;
            PlayedClips.Add(clip);
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (!CanPlay || clip == null) return;
            PlayedClips.Add(clip);
        }

        internal override void EnabledChanged()
        {
            if (!enabled) playing = false;
        }
    }

    public class ParticleSystem : Component
    {
        // Record: how many times Play was called.
        public int PlayCount;

        public void Play()
        {
            PlayCount++;
        }
    }

    public class Material : Object
    {
    }

    public class Mesh : Object
    {
        // Record: the meshes of the last CombineMeshes, in order.
        public readonly List<Mesh> CombinedMeshes = new List<Mesh>();

        /// <summary>
        /// Only records the source meshes; unlike Unity, no vertices are merged and both flags are
        /// ignored.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            CombinedMeshes.Clear();
            foreach (CombineInstance c in combine) CombinedMeshes.Add(c.mesh);
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
    }

    public class SkinnedMeshRenderer : Component
    {
        Material[] mats = new Material[0];

        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];

        // The renderer's material slots; materials and sharedMaterials read and write the same slots.
        public Material[] materials
        {
            // Unlike Unity, which gives this renderer its own copies of the materials, this
            // returns the same Material objects as sharedMaterials.
            get { return (Material[])mats.Clone(); }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])mats.Clone(); }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
    }
}
