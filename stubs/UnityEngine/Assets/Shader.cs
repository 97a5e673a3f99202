// Stand-in for Unity's Shader and a Material's shader: shaders are found by name, one instance per name.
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

        // Every shader the project names is taken to be in the build.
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
        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }
    }
}
