using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// A group of tools the toolbox offers together. A tool's id is its index in the group.
    /// </summary>
    public class ToolContainer : SerializableObject
    {
        public ToolContainer(int id, string[] toolNames)
        {
            this.id = id;
            tools = new List<ToolInfo>();
            for (int i = 0; i < toolNames.Length; i++)
            {
                tools.Add(new ToolInfo(i, toolNames[i]));
            }
        }

        public int id { get; set; }
        public List<ToolInfo> tools { get; set; }
    }
}
