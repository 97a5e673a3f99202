// Stand-in for Unity's Mesh, MeshFilter, MeshRenderer, MeshCollider and Renderer: references kept as state.
namespace UnityEngine
{
    public partial class Mesh : Object
    {
    }

    public partial class Renderer : Component
    {
        internal bool m_rendererEnabled = true;

        public bool enabled
        {
            get { return m_rendererEnabled; }
            set { m_rendererEnabled = value; }
        }

        /// <summary>
        /// Reading material returns the stored reference here, whereas Unity clones the shared
        /// material on first read.
        /// </summary>
        public Material material { get; set; }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public partial class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public partial class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }
}
