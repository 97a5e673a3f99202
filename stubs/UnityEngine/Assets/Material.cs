// Stand-in for Unity's Material: a named asset that keeps its colour and texture.
namespace UnityEngine
{
    public partial class Material : Object
    {
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            CopyShaderProperties(source);
        }

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }
}
