using System;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;
using Ralnotec;
using System.IO;

namespace CalcExe
{
    
    /// <summary>
    /// A place (beam section, point or surface point) of a member with its coordinates,
    /// per-combination internal forces and deformations, lazily created results, and custom content
    /// inherited from TStructure.
    /// </summary>
    public class TPlace : TStructure,IStructure,IReflection,IContent,IResultHolder
    {
        public int ID;

        public float X;
        public float Y;
        public float Z;

        private TStructure _Results;
        public TStructure Results
        {
            get
            {
                // Locks so that concurrent readers create only one Results structure; without it
                // two threads could each create one and lose the other's values.
                lock (this)
                {
                    if (_Results == null) _Results = new TStructure("Results");
                    return _Results;
                }
            }
        }

        public TForcesCollection InternalForces = new TForcesCollection();
        public TDeformationsCollection Deformations = new TDeformationsCollection();

        public TPlace(String Key) : base(Key)
        {
            ID = Convert.ToInt32(Key);
        }

        /// <summary>
        /// Reads fields in exactly the order SaveToStream writes them: key, ID, X, Y, Z, internal
        /// forces, deformations, results, then content. Any change to one side must be mirrored in
        /// the other or the cache becomes unreadable.
        /// </summary>
        public TPlace(BinaryReader BR, TDataCache DataCache, TMember Member):base(BR.ReadString())
        {
            ID = BR.ReadInt32();             // Place ID

            X = BR.ReadSingle();             // Place X
            Y = BR.ReadSingle();             // Place Y
            Z = BR.ReadSingle();             // Place Z

            // InternalForces
            InternalForces = new TForcesCollection(BR,DataCache,Member);

            // Deformations
            Deformations = new TDeformationsCollection(BR, DataCache, Member);

            // Results
            _Results = DiskCache.LoadObjectFromStream(BR, DataCache, Member) as TStructure;

            // Content
            DiskCache.LoadStructure(BR, DataCache, Member, this);
        }

        /// <summary>
        /// Writes the place to the disk cache. The key is written first because the reading
        /// constructor passes it to the base constructor before anything else is read.
        /// </summary>
        public void SaveToStream(BinaryWriter BW)
        {
            // The key goes out as a string ahead of the numeric ID, so the base structure is
            // rebuilt with its original key rather than one derived from ID.
            BW.Write(Key);  // We save the 'Key' to avoid ID == 0 bug

            BW.Write(ID);   // Place ID

            BW.Write(X);    // Place X
            BW.Write(Y);    // Place Y
            BW.Write(Z);    // Place Z

            // InternalForces
            InternalForces.SaveToStream(BW);

            // Deformations
            Deformations.SaveToStream(BW);

            // Results
            DiskCache.SaveObjectToStream(BW, _Results);

            // IContent
            DiskCache.SaveStructure(BW, this, false);
        }

        #region IStructure Members

        object IStructure.this[string Key]
        {
            get
            {
                // The indexer delegates to IReflection with no context, so indexed access and
                // reflection share one property table.
                return (this as IReflection).GetProperty(null as TContext, Key);
            }
            set
            {
                (this as IReflection).SetProperty(null as TContext, Key, value);
            }
        }

        bool IStructure.ContainsKey(string Key)
        {
            // Must list the same names that TryGetValue handles directly; a name handled there but
            // missing here would report as absent. Results is not listed, so it is found only
            // through GetProperty.
            return Key == "ID" || Key == "Key" || Key == "X" || Key == "Y" || Key == "Z" || Key == "InternalForces" || Key == "Deformations" || base.ContainsKey(Key);
        }

        bool IStructure.TryGetValue(string Key, out object Value)
        {
            switch (Key)
            {
                case "X": Value = X; return true;
                case "Y": Value = Y; return true;
                case "Z": Value = Z; return true;
                case "ID": Value = ID; return true;
                // Key answers with the numeric ID, not the stored key string.
                case "Key": Value = ID; return true; // Special case - ID == 0  ... a bit hacky, the ID should be saved to file and then nothing would be needed here and we could also remove the Key from allover place as Key == ID
                case "InternalForces": Value = InternalForces; return true;
                case "Deformations": Value = Deformations; return true;
                default:
                    object o;
                    if(base.TryGetValue(Key,out o))
                    {
                        Value = o;
                        return true;
                    }
                    // Unknown names throw rather than returning false.
                    throw new Exception("TPlace '" + Key + "' does not contain property '" + Key + "' !");
            }
        }
        #endregion

        #region IReflection Members
        #region v187
        
        object IReflection.GetProperty(TContext Context, string PropName)
        {
            switch (PropName)
            {
                case "X": return X;
                case "Y": return Y;
                case "Z": return Z;
                case "ID": return ID;
                case "Key": return ID; // Special case - ID == 0  ... a bit hacky, the ID should be saved to file and then nothing would be needed here and we could also remove the Key from allover place as Key == ID
                case "InternalForces": return InternalForces;
                case "Deformations": return Deformations;
                // Results appears only here, so it is reachable by reflection but not through
                // IStructure.TryGetValue.
                case "Results": return Results;
                default:

                    object o;
                    if (base.TryGetValue(PropName, out o))
                    {
                        return o;
                    }
                    throw new Exception("Structure '" + Key + "' does not contain property '" + PropName + "' !");
            }
        }

        void IReflection.SetProperty(TContext Context, string PropName, object value)
        {
            switch (PropName)
            {
                case "X": X = Convert.ToSingle(value); break;
                case "Y": Y = Convert.ToSingle(value); break;
                case "Z": Z = Convert.ToSingle(value); break;
                case "ID": ID = Convert.ToInt32(value); break;
                case "Key": ID = Convert.ToInt32(value); break; // Special case - ID == 0  ... a bit hacky, the ID should be saved to file and then nothing would be needed here and we could also remove the Key from allover place as Key == ID
                // A value of another type becomes null here, since "as" does not convert.
                case "InternalForces": InternalForces = value as TForcesCollection; break;
                case "Deformations": Deformations = value as TDeformationsCollection; break;
                // Any other name is stored as custom content on the base structure.
                default: base[PropName] = value; break;
            }
        }

        object IReflection.CallMethod(TContext Context, string MethodName, ExpressionList Params)
        {
            // Looks the method up on TStructure by name and argument types, so only TStructure's
            // public instance methods can be called this way. An overload must match the types
            // exactly.
            MethodInfo MI = typeof(TStructure).GetMethod(MethodName, Params.ResultTypes);         // Faster

            if (MI == null) throw new Exception("No method '" + MethodName + "' accepts parameters (" + String.Join(", ", Params.ResultTypes.Select(T => T.Name)) + ") !");

            return MI.Invoke(this, Params.Results);
        }


        /// <summary>
        /// Fixed properties are yielded first, then custom content. Results is read through the
        /// property, so enumerating always creates it.
        /// </summary>
        IEnumerable<KeyValuePair<String, Object>> IContent.GetContent()
        {
            // Custom IO properties
            yield return new KeyValuePair<String, Object>("X", X);
            yield return new KeyValuePair<String, Object>("Y", Y);
            yield return new KeyValuePair<String, Object>("Z", Z);

            // InternalForces
            yield return new KeyValuePair<String, Object>("ID", ID);
            yield return new KeyValuePair<String, Object>("InternalForces", InternalForces);

            //Deformations
            yield return new KeyValuePair<String, Object>("Deformations", Deformations);

            //Results
            yield return new KeyValuePair<String, Object>("Results", Results);

            // Place or/and Global custom input
            foreach (KeyValuePair<String, Object> P in this)
            {
                // Set placement specific IO
                yield return new KeyValuePair<String, Object>(P.Key, P.Value);
            }
        }
        #endregion
        #endregion

        public override string ToString()
        {
            return "Place(" + ID.ToString() + ") [" + CF.DoubleToStr(X, 2) + ", " + CF.DoubleToStr(Y, 2) + ", " + CF.DoubleToStr(Z, 2) + "]";
        }
    }
}
