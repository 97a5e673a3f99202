// Stand-in for Unity's AddComponentMenu attribute: keeps the menu path and order the editor would list a component under.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public string componentMenu { get; }
        public int componentOrder { get; }

        public AddComponentMenu(string menuName, int order = 0)
        {
            componentMenu = menuName;
            componentOrder = order;
        }
    }
}
