// Stand-in for Unity's Graphic.defaultMaterial: the shared material a Graphic shows when given none.
namespace UnityEngine.UI
{
    public partial class Graphic
    {
        static Material s_defaultMaterial;

        public virtual Material defaultMaterial
        {
            get { return s_defaultMaterial ?? (s_defaultMaterial = new Material(Shader.Find("UI/Default"))); }
        }
    }
}
