// Stand-in for Unity's Material: a named asset whose copies keep its shader properties.
namespace UnityEngine
{
    public partial class Material : Object
    {
        public Material(Material source)
        {
            name = source.name;
            CopyShaderProperties(source);
        }
    }
}
