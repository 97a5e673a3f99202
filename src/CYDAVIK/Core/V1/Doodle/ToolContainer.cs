using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// A group of tools the toolbox offers together. A tool's id is its index in the group.
    /// </summary>
    public class ToolContainer : SerializableObject
    {
        public ToolContainer(int id, List<Tool> tools)
        {
            this.id = id;
            this.tools = tools;
        }

        public int id { get; set; }
        public List<Tool> tools { get; set; }
    }
}
