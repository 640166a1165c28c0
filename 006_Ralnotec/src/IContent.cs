/*
 * Exposes an object's content as a sequence of name/value pairs.
 */
using System;
using System.Collections.Generic;

namespace Ralnotec
{
    public interface IContent
    {
        IEnumerable<KeyValuePair<string, Object>> GetContent();
    }
}
