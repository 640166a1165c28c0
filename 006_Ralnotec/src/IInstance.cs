using System;

namespace Ralnotec
{
    /// <summary>
    /// Values is expected to line up with Variables by position.
    /// </summary>
    public interface IInstance
    {
        /// <summary>
        /// Variables of some object instance
        /// </summary>
        TVariableCollection Variables { get; }

        /// <summary>
        /// Values of some object instance
        /// </summary>
        Object [] Values { get; }

    }
}
