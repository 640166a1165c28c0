using System;

namespace Ralnotec.ConcreteDLL.Utils
{
    /// <summary>
    /// Marks a class that wraps one calculation interface of the concrete toolbox.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TInterfaceObjectAttribute : Attribute
    {
    }
}
