// Stand-in for Unity's editor attributes Tooltip and ExecuteInEditMode, which change nothing at run time (headless engine stand-in).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditModeAttribute : Attribute
    {
    }
}
