/*
 * Concrete internal-force record for a 1D member with six float components: N, Vy, Vz, Mx, My and
 * Mz. It adds these to the names the base provides (ID, IsCritical, Results and sub-combination
 * keys) and answers them through the indexer, ContainsKey, TryGetValue, GetProperty and
 * GetContent. SetProperty converts incoming values and only replaces sub-combinations that already
 * exist. Persistence appends the six floats after the base layout, so the stream constructor and
 * SaveToStream must keep the same order.
 */
using System;
using System.Collections.Generic;
using Ralnotec;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;

namespace CalcExe
{
    public class TInternalForces1D : TInternalForces
    {
        public float N;
        public float Vy;
        public float Vz;
        public float Mx;
        public float My;
        public float Mz;

        /// <summary>
        /// IsCritical keeps its default of true, and SubCombi stays null until it is assigned.
        /// </summary>
        public TInternalForces1D(int _ID, float _N, float _Vy, float _Vz, float _Mx, float _My, float _Mz)
        {
            ID = _ID;
            N = _N;
            Vy = _Vy;
            Vz = _Vz;
            Mx = _Mx;
            My = _My;
            Mz = _Mz;
        }

        /// <summary>
        /// The base constructor consumes ID, IsCritical, Results and the sub-combinations before
        /// these six floats are read.
        /// </summary>
        public TInternalForces1D(BinaryReader BR, TDataCache DataCache, TMember Member)
            : base(BR, DataCache, Member)
        {
            N = BR.ReadSingle();
            Vy = BR.ReadSingle();
            Vz = BR.ReadSingle();
            Mx = BR.ReadSingle();
            My = BR.ReadSingle();
            Mz = BR.ReadSingle();
        }

        public override Object this[String Key]
        {
            // Passes a null context, which GetProperty and SetProperty here never use.
            get { return GetProperty(null, Key); }
            set { SetProperty(null, Key, value); }
        }

        /// <summary>
        /// Answers the same names as TryGetValue and GetProperty.
        /// </summary>
        public override Boolean ContainsKey(String Key)
        {
            // Mirrors GetProperty: fixed names first, then sub-combination keys, but only when
            // SubCombi is not null.
            return Key == "ID" ||
                Key == "N" ||
                Key == "Vy" ||
                Key == "Vz" ||
                Key == "Mx" ||
                Key == "My" ||
                Key == "Mz" ||
                Key == "IsCritical" ||
                Key == "Results" ||
                (SubCombi != null && SubCombi.ContainsKey(Key));
        }

        public override Boolean TryGetValue(String Key, out Object Value)
        {
            switch (Key)
            {
                case "ID": Value = ID; return true;
                case "N": Value = N; return true;
                case "Vy": Value = Vy; return true;
                case "Vz": Value = Vz; return true;
                case "Mx": Value = Mx; return true;
                case "My": Value = My; return true;
                case "Mz": Value = Mz; return true;
                case "IsCritical": Value = IsCritical; return true;
                // Reading Results through the property creates an empty structure if none exists
                // yet.
                case "Results": Value = Results; return true;
                default:
                    // A key that SubCombi does not hold gives false, with Value null.
                    if (SubCombi != null)
                    {
                        TInternalForces tmp;
                        Boolean res = SubCombi.TryGetValue(Key, out tmp);
                        Value = tmp;
                        return res;
                    }
                    else
                    {
                        Value = null;
                        return false;
                    }
            }
        }

        /// <summary>
        /// Fixed names shadow any sub-combination with the same key, for example one named "N".
        /// </summary>
        public override Object GetProperty(TContext Context, String PropName)
        {
            switch (PropName)
            {
                case "ID": return ID;
                case "N": return N;
                case "Vy": return Vy;
                case "Vz": return Vz;
                case "Mx": return Mx;
                case "My": return My;
                case "Mz": return Mz;
                case "IsCritical": return IsCritical;
                case "Results": return Results;
                default:
                    TInternalForces tmp;
                    if (SubCombi != null && SubCombi.TryGetValue(PropName, out tmp))
                        return tmp;
                    throw new Exception(String.Format("InternalForces1D doesn't contain property '{0}'", PropName));
            }
        }

        /// <summary>
        /// "ID" and "Results" are readable but not writable here, so assigning either one throws.
        /// </summary>
        public override void SetProperty(TContext Context, String PropName, Object value)
        {
            switch (PropName)
            {
                case "N": N = Convert.ToSingle(value); return;
                case "Vy": Vy = Convert.ToSingle(value); return;
                case "Vz": Vz = Convert.ToSingle(value); return;
                case "Mx": Mx = Convert.ToSingle(value); return;
                case "My": My = Convert.ToSingle(value); return;
                case "Mz": Mz = Convert.ToSingle(value); return;
                // Convert.ToBoolean accepts "True" or "False" strings and numbers, where any
                // nonzero number gives true.
                case "IsCritical": IsCritical = Convert.ToBoolean(value); return;
                default:
                    // Replaces an existing sub-combination only with a TInternalForces1D; a new
                    // key or any other type throws below.
                    if (SubCombi != null && SubCombi.ContainsKey(PropName) &&
                        value is TInternalForces1D)
                    {
                        SubCombi[PropName] = value as TInternalForces1D;
                        return;
                    }
                    break;
            }
            throw new Exception(String.Format("InternalForces1D doesn't contain property '{0}'", PropName));
        }

        /// <summary>
        /// ID is not yielded, but Results is, and enumerating therefore creates an empty Results if
        /// none exists.
        /// </summary>
        public override IEnumerable<KeyValuePair<String, Object>> GetContent()
        {
            yield return new KeyValuePair<String, Object>("N", N);
            yield return new KeyValuePair<String, Object>("Vy", Vy);
            yield return new KeyValuePair<String, Object>("Vz", Vz);
            yield return new KeyValuePair<String, Object>("Mx", Mx);
            yield return new KeyValuePair<String, Object>("My", My);
            yield return new KeyValuePair<String, Object>("Mz", Mz);
            yield return new KeyValuePair<String, Object>("IsCritical", IsCritical);
            yield return new KeyValuePair<String, Object>("Results", Results);
            if (SubCombi != null)
                foreach (KeyValuePair<String, TInternalForces> tmp in SubCombi) yield return new KeyValuePair<String, Object>(tmp.Key, tmp.Value);
        }

        /// <summary>
        /// Base fields go first so that the layout matches the stream constructor.
        /// </summary>
        public override void SaveToStream(BinaryWriter BW)
        {
            base.SaveToStream(BW);
            BW.Write(N);
            BW.Write(Vy);
            BW.Write(Vz);
            BW.Write(Mx);
            BW.Write(My);
            BW.Write(Mz);
        }

        public override String ToString()
        {
            // Doubled braces print literal braces; IsCritical, Results and the sub-combinations do
            // not appear in the text.
            return String.Format("{{ ID={0}; N={1}, Vy={2}, Vz={3}, Mx={4}, My={5}, Mz={6} }}",
                ID,
                CF.DoubleToStr(N, 2),
                CF.DoubleToStr(Vy, 2),
                CF.DoubleToStr(Vz, 2),
                CF.DoubleToStr(Mx, 2),
                CF.DoubleToStr(My, 2),
                CF.DoubleToStr(Mz, 2));
        }
    }
}
