// Stand-in for Unity's Shader and Material shader properties: shaders found by name, one instance per name, and the colours and textures a material is given.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        Shader(string name)
        {
            this.name = name;
        }

        // No shader assets exist here, so every name the project gives finds a shader of that name.
        public static Shader Find(string name)
        {
            if (!s_shaders.TryGetValue(name, out Shader shader))
            {
                shader = new Shader(name);
                s_shaders[name] = shader;
            }
            return shader;
        }
    }

    public partial class Material
    {
        Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public void SetColor(string name, Color value)
        {
            m_colors[name] = value;
        }

        public Color GetColor(string name)
        {
            return m_colors.TryGetValue(name, out Color value) ? value : new Color(0f, 0f, 0f, 0f);
        }

        public void SetTexture(string name, Texture value)
        {
            m_textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            return m_textures.TryGetValue(name, out Texture value) ? value : null;
        }

        void CopyShaderProperties(Material source)
        {
            shader = source.shader;
            m_colors = new Dictionary<string, Color>(source.m_colors);
            m_textures = new Dictionary<string, Texture>(source.m_textures);
        }
    }
}
