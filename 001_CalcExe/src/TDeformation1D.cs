/*
 * Holds one deformation record made of six float components, three named u and three named fi,
 * plus an ID and optional named sub-entries kept in the inherited SubDefs map. Scripted access
 * goes through the string indexer, which forwards to GetProperty and SetProperty with no context.
 * ContainsKey, TryGetValue and GetContent expose the same names for lookup and enumeration. Binary
 * persistence is split with the base class: the stream constructor and SaveToStream let the base
 * handle its part first, then read or write the six floats in a fixed order, so the two must stay
 * in step.
 */
using System;
using System.Collections.Generic;
using Ralnotec;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;

namespace CalcExe
{
    public class TDeformation1D : TDeformation
    {
        public float ux;
        public float uy;
        public float uz;
        public float fix;
        public float fiy;
        public float fiz;

        /// <summary>
        /// Builds a record directly from values; SubDefs is left as the base class sets it.
        /// </summary>
        public TDeformation1D(int _ID, float _ux, float _uy, float _uz, float _fix, float _fiy, float _fiz)
        {
            ID = _ID;
            ux = _ux;
            uy = _uy;
            uz = _uz;
            fix = _fix;
            fiy = _fiy;
            fiz = _fiz;
        }

        /// <summary>
        /// The six floats are read only after the base constructor has consumed its own part of the
        /// stream, and in the same order SaveToStream writes them.
        /// </summary>
        public TDeformation1D(BinaryReader BR, TDataCache DataCache, TMember Member)
            : base(BR, DataCache, Member)
        {
            ux = BR.ReadSingle();
            uy = BR.ReadSingle();
            uz = BR.ReadSingle();
            fix = BR.ReadSingle();
            fiy = BR.ReadSingle();
            fiz = BR.ReadSingle();
        }

        /// <summary>
        /// Passes a null context, which GetProperty and SetProperty here never use.
        /// </summary>
        public override Object this[String Key]
        {
            get { return GetProperty(null, Key); }
            set { SetProperty(null, Key, value); }
        }

        /// <summary>
        /// Answers the same names as TryGetValue and GetProperty.
        /// </summary>
        public override Boolean ContainsKey(String Key)
        {
            // "ID" counts as present even though SetProperty refuses it; sub-entry names are
            // checked only when SubDefs is not null.
            return Key == "ID" ||
                Key == "ux" ||
                Key == "uy" ||
                Key == "uz" ||
                Key == "fix" ||
                Key == "fiy" ||
                Key == "fiz" ||
                (SubDefs != null && SubDefs.ContainsKey(Key));
        }

        public override Boolean TryGetValue(String Key, out Object Value)
        {
            // Fixed names are matched case-sensitively before the sub-entry map, so a sub-entry
            // named like a component, for example "ux", can never be reached here.
            switch (Key)
            {
                case "ID": Value = ID; return true;
                case "ux": Value = ux; return true;
                case "uy": Value = uy; return true;
                case "uz": Value = uz; return true;
                case "fix": Value = fix; return true;
                case "fiy": Value = fiy; return true;
                case "fiz": Value = fiz; return true;
                default:
                    // A name that SubDefs does not hold gives false, with Value null taken from
                    // the out parameter's default.
                    if (SubDefs != null)
                    {
                        TDeformation tmp;
                        Boolean res = SubDefs.TryGetValue(Key, out tmp);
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

        public override Object GetProperty(TContext Context, String PropName)
        {
            switch (PropName)
            {
                case "ID": return ID;
                case "ux": return ux;
                case "uy": return uy;
                case "uz": return uz;
                case "fix": return fix;
                case "fiy": return fiy;
                case "fiz": return fiz;
                // Unknown names that are not sub-entries throw rather than returning null.
                default:
                    TDeformation tmp;
                    if (SubDefs != null && SubDefs.TryGetValue(PropName, out tmp))
                        return tmp;
                    throw new Exception(String.Format("Deformation1D doesn't contain property '{0}'", PropName));
            }
        }

        /// <summary>
        /// The writable names exclude "ID", so assigning it reaches the exception below.
        /// </summary>
        public override void SetProperty(TContext Context, String PropName, Object value)
        {
            switch (PropName)
            {
                // Convert.ToSingle accepts numbers, booleans and numeric strings; a null value
                // gives 0 and an object that cannot be converted throws.
                case "ux": ux = Convert.ToSingle(value); return;
                case "uy": uy = Convert.ToSingle(value); return;
                case "uz": uz = Convert.ToSingle(value); return;
                case "fix": fix = Convert.ToSingle(value); return;
                case "fiy": fiy = Convert.ToSingle(value); return;
                case "fiz": fiz = Convert.ToSingle(value); return;
                default:
                    // Only replaces an existing sub-entry, and only with another TDeformation1D; a
                    // new key or any other value falls through to the exception.
                    if (SubDefs != null && SubDefs.ContainsKey(PropName) &&
                        value is TDeformation1D)
                    {
                        SubDefs[PropName] = value as TDeformation1D;
                        return;
                    }
                    break;
            }
            throw new Exception(String.Format("Deformation1D doesn't contain property '{0}'", PropName));
        }

        /// <summary>
        /// Yields the six components and then the sub-entries; ID is not yielded.
        /// </summary>
        public override IEnumerable<KeyValuePair<String, Object>> GetContent()
        {
            yield return new KeyValuePair<String, Object>("ux", ux);
            yield return new KeyValuePair<String, Object>("uy", uy);
            yield return new KeyValuePair<String, Object>("uz", uz);
            yield return new KeyValuePair<String, Object>("fix", fix);
            yield return new KeyValuePair<String, Object>("fiy", fiy);
            yield return new KeyValuePair<String, Object>("fiz", fiz);
            if (SubDefs != null)
                foreach (KeyValuePair<String, TDeformation> tmp in SubDefs) yield return new KeyValuePair<String, Object>(tmp.Key, tmp.Value);
        }

        /// <summary>
        /// The base writes first so that the layout mirrors the stream constructor.
        /// </summary>
        public override void SaveToStream(BinaryWriter BW)
        {
            base.SaveToStream(BW);
            BW.Write(ux);
            BW.Write(uy);
            BW.Write(uz);
            BW.Write(fix);
            BW.Write(fiy);
            BW.Write(fiz);
        }

        public override String ToString()
        {
            // Doubled braces print literal braces in String.Format; each component goes through
            // CF.DoubleToStr with 2 as its second argument.
            return String.Format("{{ ID={0}; ux={1}, uy={2}, uz={3}, fix={4}, fiy={5}, fiz={6} }}",
                ID,
                CF.DoubleToStr(ux, 2),
                CF.DoubleToStr(uy, 2),
                CF.DoubleToStr(uz, 2),
                CF.DoubleToStr(fix, 2),
                CF.DoubleToStr(fiy, 2),
                CF.DoubleToStr(fiz, 2));
        }
    }
}
