// Stand-in for Unity: Renderer, Material, Shader, Texture, Texture2D and TrailRenderer. Nothing is
// drawn; they keep the values set on them (materials, shader names, texture properties).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Draws nothing; keeps its enabled flag and materials. Reading material or materials
    /// gives this renderer its own copies of the shared materials, once, as Unity does.</summary>
    public class Renderer : Component
    {
        private bool enabledFlag = true;
        private Material[] shared = new Material[0];

        public bool enabled
        {
            get { return enabledFlag; }
            set { enabledFlag = value; }
        }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { SetFirst(value); }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        /// <summary>This renderer's own copy of the first material (made on first read); null when
        /// there is none.</summary>
        public Material material
        {
            get
            {
                if (shared.Length == 0 || shared[0] == null)
                {
                    return null;
                }
                shared[0] = OwnCopy(shared[0]);
                return shared[0];
            }
            set
            {
                SetFirst(value);
                if (value != null)
                {
                    value.instanceOwner = this;
                }
            }
        }

        /// <summary>This renderer's own copies of all its materials (each made on first read).</summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < shared.Length; i++)
                {
                    if (shared[i] != null)
                    {
                        shared[i] = OwnCopy(shared[i]);
                    }
                }
                return (Material[])shared.Clone();
            }
            set
            {
                sharedMaterials = value;
                foreach (Material m in shared)
                {
                    if (m != null)
                    {
                        m.instanceOwner = this;
                    }
                }
            }
        }

        private Material OwnCopy(Material m)
        {
            if (ReferenceEquals(m.instanceOwner, this))
            {
                return m;
            }
            Material copy = new Material(m);
            copy.name = m.name + " (Instance)";
            copy.instanceOwner = this;
            return copy;
        }

        private void SetFirst(Material m)
        {
            if (shared.Length == 0)
            {
                shared = new Material[1];
            }
            shared[0] = m;
        }
    }

    /// <summary>Keeps its shader and named properties (colours, floats, textures, offsets, scales).</summary>
    public class Material : Object
    {
        private const string MainColor = "_Color";
        private const string MainTexture = "_MainTex";

        private Shader shaderRef;
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        /// <summary>The renderer whose own copy this is, if any.</summary>
        internal Renderer instanceOwner;

        public Material(Shader shader)
        {
            shaderRef = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            name = source.name;
            shaderRef = source.shaderRef;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }

        public Shader shader
        {
            get { return shaderRef; }
            set { shaderRef = value; }
        }

        /// <summary>The "_Color" property; white until set.</summary>
        public Color color
        {
            get
            {
                Color c;
                return colors.TryGetValue(MainColor, out c) ? c : Color.white;
            }
            set { colors[MainColor] = value; }
        }

        /// <summary>The "_MainTex" property.</summary>
        public Texture mainTexture
        {
            get { return GetTexture(MainTexture); }
            set { SetTexture(MainTexture, value); }
        }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            Color c;
            return colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
        }

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float f;
            return floats.TryGetValue(propertyName, out f) ? f : 0f;
        }

        /// <summary>The float properties set so far, for the host's `show`.</summary>
        internal IEnumerable<KeyValuePair<string, float>> Floats { get { return floats; } }

        public void SetTexture(string propertyName, Texture texture)
        {
            textures[propertyName] = texture;
        }

        public Texture GetTexture(string propertyName)
        {
            Texture t;
            return textures.TryGetValue(propertyName, out t) ? t : null;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            offsets[propertyName] = offset;
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 v;
            return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
        }

        public void SetTextureScale(string propertyName, Vector2 scale)
        {
            scales[propertyName] = scale;
        }

        public Vector2 GetTextureScale(string propertyName)
        {
            Vector2 v;
            return scales.TryGetValue(propertyName, out v) ? v : Vector2.one;
        }
    }

    /// <summary>A shader known by name; Find gives the same instance for the same name.</summary>
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();

        private Shader(string shaderName)
        {
            name = shaderName;
            maximumLOD = -1;
        }

        /// <summary>The highest subshader LOD this shader may use; -1 leaves it uncapped.</summary>
        public int maximumLOD { get; set; }

        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Shader s;
            if (!byName.TryGetValue(name, out s) || s == null)
            {
                s = new Shader(name);
                byName[name] = s;
            }
            return s;
        }
    }

    /// <summary>An image's size; no pixels are kept.</summary>
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>Keeps how long its trail would last.</summary>
    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }
}
