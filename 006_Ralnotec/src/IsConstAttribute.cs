using System;

namespace Ralnotec
{
    /// <summary>
    /// Marks a built-in object type whose members give the same result for the same arguments,
    /// so GetField and GetMethod may cache or compile the call (see GetMethod.GetIsConst).
    /// </summary>
    public class IsConstAttribute : Attribute
    {
    }
}
