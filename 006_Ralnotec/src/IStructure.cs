/*
 * String-keyed access to untyped values, with key test, try-get and indexer.
 */
using System;

namespace Ralnotec
{
    public interface IStructure
    {
        Boolean ContainsKey(String Key);
        Boolean TryGetValue(String Key, out Object Value);
        Object this[String Key] { get; set; }
    }
}
