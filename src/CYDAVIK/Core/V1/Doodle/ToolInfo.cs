using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// One tool of a ToolContainer: its id and the name of its tool class.
    /// </summary>
    public class ToolInfo : SerializableObject
    {
        public ToolInfo(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int id { get; set; }
        public string name { get; set; }
    }
}
