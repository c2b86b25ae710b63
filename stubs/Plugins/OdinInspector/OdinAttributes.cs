// Stand-in for Sirenix Odin Inspector's attributes (Sirenix.OdinInspector): the callers name only the namespace; attributes change nothing at run time.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class ShowInInspectorAttribute : Attribute
    {
    }
}
