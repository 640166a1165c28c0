using System;
using System.Collections.Generic;
using Ralnotec.SENModificator;

namespace Ralnotec
{
    /// <summary>
    /// The script's built-in objects (LINQ, MATH, TOOLS, EUROCODE, SENMODIFICATOR, CONCRETE) by the
    /// names the parser gives BuiltInObjectPointer. Each is created on first use and kept for the
    /// master calculation until Clear.
    /// </summary>
    public class BuiltInObjectsCollection
    {
        private TContext Context;
        private Dictionary<string, object> Objects = new Dictionary<string, object>();

        public BuiltInObjectsCollection(TContext _Context)
        {
            Context = _Context;
        }

        public object this[string Name]
        {
            get
            {
                object Result;
                if (!Objects.TryGetValue(Name, out Result))
                    Objects[Name] = Result = Create(Name);
                return Result;
            }
        }

        /// <summary>
        /// True once the object has been created; asking does not create it.
        /// </summary>
        public bool IsDefined(string Name)
        {
            return Objects.ContainsKey(Name);
        }

        public TSenModificator SenModificator
        {
            get { return this["SENMODIFICATOR"] as TSenModificator; }
        }

        public void Clear()
        {
            Objects.Clear();
        }

        private object Create(string Name)
        {
            switch (Name)
            {
                case "LINQ": return new TLinq();
                case "MATH": return new TMath();
                case "TOOLS": return new TTools(Context);
                case "EUROCODE": return new TEuroCode();
                case "SENMODIFICATOR": return new TSenModificator();
                // A toolbox that cannot start is traced and left Unavailable, so a calculation
                // that only asks for it still runs.
                case "CONCRETE": return new ConcreteDLL.ConcreteDLL(false, Context.Trace);
                // STEELSECTIONS has no object here: TSteelSection2 is one section read from a
                // structure or stream, not a library to be created by name.
                default: throw new Exception("Unknown built-in object '" + Name + "' !");
            }
        }
    }
}
