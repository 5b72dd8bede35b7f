// Stand-in for the Unity engine (not the engine itself): meshes, materials, particles, sound and curves, held as data; nothing is drawn or heard.
using System;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Rendering.IndexFormat indexFormat { get; set; }

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            normals = new Vector3[0];
            triangles = new int[0];
        }
        public void RecalculateNormals() { }
        public void RecalculateUVDistributionMetrics() { }
    }

    /// <summary>
    /// Reading mesh here gives back the shared mesh itself, unlike Unity, which makes and returns a
    /// copy of the shared mesh.
    /// </summary>
    public class MeshFilter : Component { [SerializeField] private Mesh sharedMesh; public Mesh mesh { get => sharedMesh; set => sharedMesh = value; } }
    /// <summary>
    /// material likewise returns the shared material itself, where Unity hands back a copy.
    /// </summary>
    public class MeshRenderer : Component { [SerializeField] private Material sharedMaterial; public Material material { get => sharedMaterial; set => sharedMaterial = value; } }
    public class Material : Object { }
    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private bool rotation3D;
        [SerializeField] private Vector3 rotation;
        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule(this);
        public void Play() => isPlaying = true;

        public struct MainModule
        {
            private readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public bool startRotation3D { get => system.rotation3D; set => system.rotation3D = value; }
            public float startRotationX { get => system.rotation.x; set => system.rotation.x = value; }
            public float startRotationY { get => system.rotation.y; set => system.rotation.y = value; }
            public float startRotationZ { get => system.rotation.z; set => system.rotation.z = value; }
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Keys in time order; Evaluate interpolates straight between them and holds the end values.</summary>
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>
        /// Unity interpolates along the keys' tangents, which Keyframe(time, value) sets flat, so
        /// its values between keys differ from these straight lines.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
            return keys[keys.Length - 1].value;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum IndexFormat { UInt16, UInt32 }
}
