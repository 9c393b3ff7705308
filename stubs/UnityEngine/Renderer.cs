// Stand-in for Unity's Renderer, MeshRenderer, Material and Shader, not the engine: they keep what is set on them, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        Material _SharedMaterial;
        Material _Material;

        [field: SerializeField]
        public bool enabled { get; set; } = true;

        /// <summary>The renderer's own material, copied from the shared one on first use as in Unity.</summary>
        public Material material
        {
            get
            {
                if (_Material == null)
                {
                    // The copy keeps the source's name, whereas Unity appends " (Instance)" to the
                    // copied material's name.
                    _Material = _SharedMaterial == null ? new Material((Shader)null) : new Material(_SharedMaterial);
                    _SharedMaterial = _Material;
                }
                return _Material;
            }
            set { _SharedMaterial = _Material = value; }
        }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> _Colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> _Floats = new Dictionary<string, float>();

        /// <summary>
        /// The shader is ignored and not stored, unlike Unity's Material, which keeps it.
        /// </summary>
        public Material(Shader shader)
        {
        }

        /// <summary>
        /// Copies only the name, colors and floats, while Unity's copy constructor also copies the
        /// shader, textures and the other properties.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            _Colors = new Dictionary<string, Color>(source._Colors);
            _Floats = new Dictionary<string, float>(source._Floats);
        }

        public void SetColor(string name, Color value)
        {
            _Colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color value;
            return _Colors.TryGetValue(name, out value) ? value : default(Color);
        }

        public void SetFloat(string name, float value)
        {
            _Floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return _Floats.TryGetValue(name, out value) ? value : 0f;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, float> _GlobalFloats = new Dictionary<string, float>();
        static readonly Dictionary<string, Texture> _GlobalTextures = new Dictionary<string, Texture>();

        public static void SetGlobalFloat(string name, float value)
        {
            _GlobalFloats[name] = value;
        }

        public static float GetGlobalFloat(string name)
        {
            float value;
            return _GlobalFloats.TryGetValue(name, out value) ? value : 0f;
        }

        public static void SetGlobalTexture(string name, Texture value)
        {
            _GlobalTextures[name] = value;
        }

        public static Texture GetGlobalTexture(string name)
        {
            Texture value;
            return _GlobalTextures.TryGetValue(name, out value) ? value : null;
        }
    }
}
