/*
 * Index-based list of untyped values, with a count and read/write access.
 */
using System;

namespace Ralnotec
{
    public interface IMyList
    {
        Int32 Count { get; }

        Object GetValue(Int32 Index);

        void SetValue(Int32 Index, Object Value);
    }
}
