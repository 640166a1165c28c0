/*
 * Placeholder deformation type for two-dimensional members. It can be created with an ID, but
 * every lookup, assignment, enumeration and save throws NotSupportedException, and only ToString
 * returns a fixed text. Code that handles deformations generically must keep 2D instances away
 * from these members.
 */
using System;
using System.Collections.Generic;
using Ralnotec;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;

namespace CalcExe
{
    public class TDeformation2D : TDeformation
    {
        /// <summary>
        /// Sets only the ID; the type offers no constructor that reads from a stream.
        /// </summary>
        public TDeformation2D(int _ID)
        {
            ID = _ID;
        }

        public override Object this[String Key]
        {
            get { throw new NotSupportedException("Deformations2D are not supported."); }
            set { throw new NotSupportedException("Deformations2D are not supported."); }
        }

        public override Boolean ContainsKey(String Key)
        {
            throw new NotSupportedException("Deformations2D are not supported.");
        }

        public override Boolean TryGetValue(String Key, out Object Value)
        {
            throw new NotSupportedException("Deformations2D are not supported.");
        }

        public override Object GetProperty(TContext Context, String PropName)
        {
            throw new NotSupportedException("Deformations2D are not supported.");
        }

        public override void SetProperty(TContext Context, String PropName, Object value)
        {
            throw new NotSupportedException("Deformations2D are not supported.");
        }

        public override IEnumerable<KeyValuePair<String, Object>> GetContent()
        {
            throw new NotSupportedException("Deformations2D are not supported.");
        }

        /// <summary>
        /// Throwing here means any save that reaches a 2D record aborts with the exception.
        /// </summary>
        public override void SaveToStream(BinaryWriter BW)
        {
            throw new NotSupportedException("Deformations2D are not supported.");
        }

        public override String ToString()
        {
            return "Deformations2D - Not implemented yet.";
        }
    }
}
