// Stand-in for Unity's AddComponentMenu attribute: the editor's menu path for a component, which nothing here reads.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName, int order = 0)
        {
        }
    }
}
