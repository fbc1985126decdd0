// Stand-in for Unity's UnityEngine.ContextMenu: editor context menu entry, plain attribute.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public partial class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
