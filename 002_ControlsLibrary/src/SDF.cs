/*
 * Declares an empty attribute that carries no data, serving as a property marker.
 */
using System;

namespace ControlsLibrary
{
    public class SDF: Attribute
    {
        public SDF(): base() { }
    }
}
