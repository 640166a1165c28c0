/*
 * Holds eight float results for one 2D element and exposes them both as public fields and through
 * string-keyed lookup. An instance is built either from given values or from a binary stream after
 * the base constructor has read its own part. SaveToStream writes the base part and then the same
 * eight floats in the same order, so the reader and the writer must change together. Named access
 * goes through GetProperty and SetProperty, which handle the fixed names first and fall back to
 * the SubCombi dictionary for any other name.
 */
using System;
using System.Collections.Generic;
using Ralnotec;
using System.IO;
using CalcExe;

namespace CalcExe
{
    public class TInternalForces2D : TInternalForces
    {
        /// <summary>
        /// Public fields, so direct writes skip the Convert.ToSingle step that SetProperty applies.
        /// </summary>
        public float nx, ny, nxy, mx, my, mxy, qx, qy;

        /// <summary>
        /// Builds an instance from given values without a stream; the parameterless base
        /// constructor runs implicitly.
        /// </summary>
        public TInternalForces2D(int _ID, float _nx, float _ny, float _nxy, float _mx, float _my, float _mxy, float _qx, float _qy) {
            ID = _ID;  nx = _nx; ny = _ny; nxy = _nxy; mx = _mx; my = _my; mxy = _mxy; qx = _qx; qy = _qy;
        }

        /// <summary>
        /// The base constructor reads its fields first; then the eight singles follow in the order
        /// nx, ny, nxy, mx, my, mxy, qx, qy, which must match SaveToStream.
        /// </summary>
        public TInternalForces2D(BinaryReader BR, TDataCache DataCache, TMember Member) : base (BR, DataCache, Member)
        {
            nx = BR.ReadSingle(); ny = BR.ReadSingle(); nxy = BR.ReadSingle();
            mx = BR.ReadSingle(); my = BR.ReadSingle(); mxy = BR.ReadSingle();
            qx = BR.ReadSingle(); qy = BR.ReadSingle(); 
        }

        /// <summary>
        /// Passes a null context; the getter throws on an unknown name instead of returning null.
        /// </summary>
        public override object this[string Key] {
            get { return GetProperty(null, Key); }
            set { SetProperty(null, Key, value);  }
        }

        /// <summary>
        /// Matching is exact and case-sensitive; a name outside the fixed list is true only if
        /// SubCombi exists and holds it.
        /// </summary>
        public override bool ContainsKey(string Key)
        {
            return Key == "ID" || Key == "nx" || Key == "ny" || Key == "nxy" || Key == "mx" || Key == "my"
            || Key == "mxy" || Key == "qx" || Key == "qy" || Key == "Results" || (SubCombi != null && SubCombi.ContainsKey(Key)); 
        }

        /// <summary>
        /// Unlike GetProperty, this does not look into SubCombi, so any other name yields null and
        /// false.
        /// </summary>
        public override bool TryGetValue(string Key, out object Value)
        {
            switch (Key){
                case "ID": Value = ID; return true;
                case "nx": Value = nx; return true;
                case "ny": Value = ny; return true;
                case "nxy": Value = nxy; return true;
                case "mx": Value = mx; return true;
                case "my": Value = my; return true;
                case "mxy": Value = mxy; return true;
                case "qx": Value = qx; return true;
                case "qy": Value = qy; return true;
                case "Results": Value = Results; return true;
                default: Value = null; return false;
            }
        }

        /// <summary>
        /// The context is not used here; fixed names are answered first.
        /// </summary>
        public override object GetProperty(TContext Context, string PropName)
        {
            switch (PropName)
            {
                case "ID": return ID;
                case "nx": return nx;
                case "ny": return ny;
                case "nxy": return nxy;
                case "mx": return mx;
                case "my": return my;
                case "mxy": return mxy;
                case "qx": return qx;
                case "qy": return qy;
                case "IsCritical": return IsCritical;
                case "Results": return Results;
                default:
                    // A name found in SubCombi returns that stored entry; without SubCombi or a
                    // match, this throws.
                    TInternalForces ar;
                    if (SubCombi != null && SubCombi.TryGetValue(PropName, out ar))
                    {
                        return ar;
                    }
                    else throw new Exception("InternalForces2D doesn't contain property '" + PropName + "'");
            }
        }

        /// <summary>
        /// ID and Results cannot be set here; a double 2.5 or a null value becomes 2.5f or 0
        /// through Convert.ToSingle.
        /// </summary>
        public override void SetProperty(TContext Context, string PropName, object value)
        {
            switch (PropName)
            {
                case "nx": nx = Convert.ToSingle(value); break;
                case "ny": ny = Convert.ToSingle(value); break;
                case "nxy": nxy = Convert.ToSingle(value); break;
                case "mx": mx = Convert.ToSingle(value); break;
                case "my": my = Convert.ToSingle(value); break;
                case "mxy": mxy = Convert.ToSingle(value); break;
                case "qx": qx = Convert.ToSingle(value); break;
                case "qy": qy = Convert.ToSingle(value); break;
                case "IsCritical": IsCritical = Convert.ToBoolean(value); break;
                default:
                    // An entry can only be replaced, not added, since SubCombi must already hold
                    // the name, and the value must be a TInternalForces2D.
                    if (SubCombi != null && SubCombi.ContainsKey(PropName) && value is TInternalForces2D) 
                        SubCombi[PropName] = (TInternalForces)(value as TInternalForces2D);
                    else throw new Exception("InternalForces2D doesn't contain property '" + PropName + "'");
                    // Reached only after a successful replacement.
                    break;
            }
        }

        /// <summary>
        /// Runs lazily, so values are read when enumerated, not when called; ID is not yielded, and
        /// SubCombi entries follow the fixed ones.
        /// </summary>
        public override IEnumerable<KeyValuePair<string, object>> GetContent()
        {
            yield return new KeyValuePair<string, object>("nx", nx);
            yield return new KeyValuePair<string, object>("ny", ny);
            yield return new KeyValuePair<string, object>("nxy", nxy);
            yield return new KeyValuePair<string, object>("mx", mx);
            yield return new KeyValuePair<string, object>("my", my);
            yield return new KeyValuePair<string, object>("mxy", mxy);
            yield return new KeyValuePair<string, object>("qx", qx);
            yield return new KeyValuePair<string, object>("qy", qy);
            yield return new KeyValuePair<string, object>("IsCritical", IsCritical);
            yield return new KeyValuePair<string, object>("Results", Results);
            if (SubCombi != null)
                foreach (KeyValuePair<string, TInternalForces> kvp in SubCombi) yield return new KeyValuePair<string, object>(kvp.Key, kvp.Value);
        }

        /// <summary>
        /// Base data first, then the eight floats in the order the stream constructor reads them
        /// back.
        /// </summary>
        public override void SaveToStream(System.IO.BinaryWriter BW)
        {
            base.SaveToStream(BW);
            BW.Write(nx); BW.Write(ny); BW.Write(nxy);
            BW.Write(mx); BW.Write(my); BW.Write(mxy);
            BW.Write(qx); BW.Write(qy);
        }

        /// <summary>
        /// Shows ID and the eight values only; IsCritical, Results and SubCombi are left out.
        /// </summary>
        public override string ToString()
        {
            return "{ ID=" + ID.ToString() + 
            "; nx=" + CF.DoubleToStr(nx, 2) + 
            ", ny=" + CF.DoubleToStr(ny, 2) + 
            ", nxy=" + CF.DoubleToStr(nxy, 2) + 
            ", mx=" + CF.DoubleToStr(mx, 2) + 
            ", my=" + CF.DoubleToStr(my, 2) + 
            ", mxy=" + CF.DoubleToStr(mxy, 2) +
            ", qx=" + CF.DoubleToStr(qx, 2) +
            ", qy=" + CF.DoubleToStr(qy, 2) + " }";
        }
    }
}
