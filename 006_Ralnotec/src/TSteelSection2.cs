/*
 * Holds one steel cross-section: a name, a form code, a geometry key/value structure, point
 * polygons in Shapes, 29 float section values and a fabrication byte. It can be built from a
 * TStructure, where values are read by dotted path, or from a binary stream. SaveToStream writes
 * exactly the layout the BinaryReader constructor reads, so the two must change together.
 * GetGeometryStructure, GetCharsStructure and GetComponentStructure rebuild TStructure views from
 * the fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Ralnotec {
    public class TSteelSection2 {
        public string Name;
        public eFormCodes FormCode;
        /// <summary>
        /// Backing cache for Chars. It stays null until Chars is first read.
        /// </summary>
        TStructure _Chars;
        public TStructure Geometry;
        public List<List<PointF>> Shapes;

        #region Chars:
        public float A;
        public float Ay;
        public float Az;
        public float AL;
        public float AD;
        public float cYUCS;
        public float cZUCS;
        public float IYLCS;
        public float IZLCS;
        public float IYZLCS;
        public float alpha;
        public float Iy;
        public float Iz;
        public float iy;
        public float iz;
        public float Wely;
        public float Welz;
        public float Wply;
        public float Wplz;
        public float Mplyp;
        public float Mplyn;
        public float Mplzp;
        public float Mplzn;
        public float dy;
        public float dz;
        public float It;
        public float Iw;
        public float beta_y;
        public float beta_z;
        public eFabrication Fabrication;
        #endregion

        /// <summary>
        /// The structure is built once and then reused. Fields changed after the first read do not
        /// appear in it.
        /// </summary>
        public TStructure Chars {
            get {
                if (_Chars == null)
                    _Chars = GetCharsStructure();
                return _Chars;
            }
        }
        public TSteelSection2(TStructure S) {
            // The stored name has passed through ChangeName, so it can differ from the raw
            // Description.
            Name = ChangeName(S["Description"].ToString());
            Geometry = S["Geometry"] as TStructure;
            // FormCode is taken from the geometry structure, not from a top-level entry.
            FormCode = (eFormCodes)Convert.ToInt32(Geometry["FormCode"]);

            Shapes = new List<List<PointF>>();
            // Component is either a list, giving one shape per component, or a single entry whose
            // shape is read through the "Component.Shape" path.
            if (S["Component"] is IList)
                foreach (TStructure Component in S["Component"] as IList) {
                    Shapes.Add(ReadShape(Component["Shape"] as TStructure));
                }
            else
                Shapes.Add(ReadShape(S["Component.Shape", false] as TStructure));

            // If a lookup yields null, Convert.ToSingle returns 0 for that value.
            A = Convert.ToSingle(S["Chars.A", false]);
            Ay = Convert.ToSingle(S["Chars.Ay", false]);
            Az = Convert.ToSingle(S["Chars.Az", false]);
            AL = Convert.ToSingle(S["Chars.AL", false]);
            AD = Convert.ToSingle(S["Chars.AD", false]);
            cYUCS = Convert.ToSingle(S["Chars.cYUCS", false]);
            cZUCS = Convert.ToSingle(S["Chars.cZUCS", false]);
            IYLCS = Convert.ToSingle(S["Chars.IYLCS", false]);
            IZLCS = Convert.ToSingle(S["Chars.IZLCS", false]);
            IYZLCS = Convert.ToSingle(S["Chars.IYZLCS", false]);
            alpha = Convert.ToSingle(S["Chars.alpha", false]);
            Iy = Convert.ToSingle(S["Chars.Iy", false]);
            Iz = Convert.ToSingle(S["Chars.Iz", false]);
            iy = Convert.ToSingle(S["Chars.iy", false]);
            iz = Convert.ToSingle(S["Chars.iz", false]);
            Wely = Convert.ToSingle(S["Chars.Wely", false]);
            Welz = Convert.ToSingle(S["Chars.Welz", false]);
            Wply = Convert.ToSingle(S["Chars.Wply", false]);
            Wplz = Convert.ToSingle(S["Chars.Wplz", false]);
            Mplyp = Convert.ToSingle(S["Chars.Mplyp", false]);
            Mplyn = Convert.ToSingle(S["Chars.Mplyn", false]);
            Mplzp = Convert.ToSingle(S["Chars.Mplzp", false]);
            Mplzn = Convert.ToSingle(S["Chars.Mplzn", false]);
            dy = Convert.ToSingle(S["Chars.dy", false]);
            dz = Convert.ToSingle(S["Chars.dz", false]);
            It = Convert.ToSingle(S["Chars.It", false]);
            Iw = Convert.ToSingle(S["Chars.Iw", false]);
            beta_y = Convert.ToSingle(S["Chars.beta_y", false]);
            beta_z = Convert.ToSingle(S["Chars.beta_z", false]);
            // Fabrication comes from the first component's Chars, converted to int and then
            // narrowed to a byte.
            Fabrication = (eFabrication)(byte)Convert.ToInt32(S["Component[0].Chars.Fabrication", false]);
        }
        /// <summary>
        /// The stream layout is: int form code, string name, Int16 geometry count with (string key,
        /// float value) pairs, Int16 shape count, and for each shape an Int16 point count followed
        /// by X,Y floats. Then come the 29 floats in fixed order and one fabrication byte. Every
        /// geometry value comes back as a float.
        /// </summary>
        public TSteelSection2(BinaryReader BR) {
            FormCode = (eFormCodes)BR.ReadInt32();
            Name = BR.ReadString();
            Geometry = new TStructure("Geometry");
            Shapes = new List<List<PointF>>();
            short Num = BR.ReadInt16();
            for (int i = 0; i < Num; i++)
                Geometry[BR.ReadString()] = BR.ReadSingle();
            Num = BR.ReadInt16();
            for (int i = 0; i < Num; i++) {
                List<PointF> Coords = new List<PointF>();
                this.Shapes.Add(Coords);
                short Num2 = BR.ReadInt16();
                for (int k = 0; k < Num2; k++)
                    Coords.Add(new PointF(BR.ReadSingle(), BR.ReadSingle()));
            }

            A = BR.ReadSingle();
            Ay = BR.ReadSingle();
            Az = BR.ReadSingle();
            AL = BR.ReadSingle();
            AD = BR.ReadSingle();
            cYUCS = BR.ReadSingle();
            cZUCS = BR.ReadSingle();
            IYLCS = BR.ReadSingle();
            IZLCS = BR.ReadSingle();
            IYZLCS = BR.ReadSingle();
            alpha = BR.ReadSingle();
            Iy = BR.ReadSingle();
            Iz = BR.ReadSingle();
            iy = BR.ReadSingle();
            iz = BR.ReadSingle();
            Wely = BR.ReadSingle();
            Welz = BR.ReadSingle();
            Wply = BR.ReadSingle();
            Wplz = BR.ReadSingle();
            Mplyp = BR.ReadSingle();
            Mplyn = BR.ReadSingle();
            Mplzp = BR.ReadSingle();
            Mplzn = BR.ReadSingle();
            dy = BR.ReadSingle();
            dz = BR.ReadSingle();
            It = BR.ReadSingle();
            Iw = BR.ReadSingle();
            beta_y = BR.ReadSingle();
            beta_z = BR.ReadSingle();
            Fabrication = (eFabrication)BR.ReadByte();
        }
        public void SaveToStream(BinaryWriter BW) {
            BW.Write((int)FormCode);
            BW.Write(Name);
            // Counts are written as Int16, so Convert.ToInt16 throws OverflowException above 32767
            // entries.
            BW.Write(Convert.ToInt16(this.Geometry.Count));
            foreach (KeyValuePair<string, object> VP in this.Geometry) {
                BW.Write(VP.Key);
                // Every geometry value is converted to float, and a value that cannot be converted
                // throws.
                BW.Write(Convert.ToSingle(VP.Value));
            }
            BW.Write(Convert.ToInt16(Shapes.Count));
            foreach (List<PointF> Coords in Shapes) {
                BW.Write(Convert.ToInt16(Coords.Count));
                foreach (PointF VP in Coords) {
                    BW.Write(VP.X);
                    BW.Write(VP.Y);
                }
            }

            BW.Write(A);
            BW.Write(Ay);
            BW.Write(Az);
            BW.Write(AL);
            BW.Write(AD);
            BW.Write(cYUCS);
            BW.Write(cZUCS);
            BW.Write(IYLCS);
            BW.Write(IZLCS);
            BW.Write(IYZLCS);
            BW.Write(alpha);
            BW.Write(Iy);
            BW.Write(Iz);
            BW.Write(iy);
            BW.Write(iz);
            BW.Write(Wely);
            BW.Write(Welz);
            BW.Write(Wply);
            BW.Write(Wplz);
            BW.Write(Mplyp);
            BW.Write(Mplyn);
            BW.Write(Mplzp);
            BW.Write(Mplzn);
            BW.Write(dy);
            BW.Write(dz);
            BW.Write(It);
            BW.Write(Iw);
            BW.Write(beta_y);
            BW.Write(beta_z);
            BW.Write((byte)this.Fabrication);
        }
        /// <summary>
        /// Builds a copy of Geometry with section values added under different keys: Avz takes Ay,
        /// Wy takes Wely, Wz takes Welz, and IT takes It. Because the copy is cloned, Geometry
        /// itself stays unchanged.
        /// </summary>
        public TStructure GetGeometryStructure() {
            TStructure G = Geometry.Clone();
            // g is A scaled by 7850. For example, A = 0.01 gives g = 78.5.
            G["g"] = 7850.0F * A;
            G["A"] = A;
            G["Avz"] = Ay;
            G["Iy"] = Iy;
            G["Wy"] = Wely;
            G["Wply"] = Wply;
            G["iy"] = iy;
            G["Iz"] = Iz;
            G["Wz"] = Welz;
            G["Wplz"] = Wplz;
            G["iz"] = iz;
            G["IT"] = It;
            G["Iw"] = Iw;
            // ay and az have no source field and are set to NaN.
            G["ay"] = float.NaN;
            G["az"] = float.NaN;
            return G;
        }
        public TStructure GetCharsStructure() {
            TStructure Chars = new TStructure("Chars");
            Chars["A"] = A;
            Chars["Ay"] = Ay;
            Chars["Az"] = Az;
            Chars["AL"] = AL;
            Chars["AD"] = AD;
            Chars["cYUCS"] = cYUCS;
            Chars["cZUCS"] = cZUCS;
            Chars["IYLCS"] = IYLCS;
            Chars["IZLCS"] = IZLCS;
            Chars["IYZLCS"] = IYZLCS;
            Chars["alpha"] = alpha;
            Chars["Iy"] = Iy;
            Chars["Iz"] = Iz;
            Chars["iy"] = iy;
            Chars["iz"] = iz;
            Chars["Wely"] = Wely;
            Chars["Welz"] = Welz;
            Chars["Wply"] = Wply;
            Chars["Wplz"] = Wplz;
            Chars["Mplyp"] = Mplyp;
            Chars["Mplyn"] = Mplyn;
            Chars["Mplzp"] = Mplzp;
            Chars["Mplzn"] = Mplzn;
            Chars["dy"] = dy;
            Chars["dz"] = dz;
            Chars["It"] = It;
            Chars["Iw"] = Iw;
            Chars["beta_y"] = beta_y;
            Chars["beta_z"] = beta_z;
            Chars["Fabrication"] = Fabrication;
            return Chars;
        }
        /// <summary>
        /// The return type depends on the shape count. One shape gives a single Component
        /// TStructure, and any other count gives a List&lt;object&gt; of them, which is empty for
        /// zero shapes. Callers must handle both forms.
        /// </summary>
        public object GetComponentStructure() {
            if (Shapes.Count == 1)
                return new TStructure("Component") { ["Shape.Point", true] = PointList(Shapes[0]) };
            else {
                List<object> L = new List<object>();
                foreach (List<PointF> Points in Shapes)
                    L.Add(new TStructure("Component") { ["Shape.Point", true] = PointList(Points) });
                return L;
            }
        }
        /// <summary>
        /// Each point becomes a Point structure with X and Y keys, the reverse of ReadShape.
        /// </summary>
        private List<object> PointList(List<PointF> Points) {
            List<object> L = new List<object>();
            foreach (PointF P in Points)
                L.Add(new TStructure("Point") { ["X"] = P.X, ["Y"] = P.Y });
            return L;
        }
        /// <summary>
        /// Expects the shape's Point entry to be a list of structures, each holding X and Y.
        /// </summary>
        private List<PointF> ReadShape(TStructure S) {
            List<PointF> L = new List<PointF>();
            foreach (TStructure CGP in S["Point"] as IList) {
                L.Add(new PointF(Convert.ToSingle(CGP["X"]), Convert.ToSingle(CGP["Y"])));
            }
            return L;
        }

        /// <summary>
        /// For the three listed prefixes, the prefix is dropped, the text up to the first ';' is
        /// kept, and "2x" is prepended. For example, "2I (X100;5)" gives "2xX100". These names must
        /// contain a ';' after the prefix.
        /// </summary>
        private string ChangeName(string Name) {
            if (Name.StartsWith("2Uc ("))
                return "2x" + Name.Substring(5, Name.IndexOf(";") - 5);
            else if (Name.StartsWith("2I ("))
                return "2x" + Name.Substring(4, Name.IndexOf(";") - 4);
            else if (Name.StartsWith("2LU ("))
                return "2x" + Name.Substring(5, Name.IndexOf(";") - 5);
            else
                return Name;
        }

        /// <summary>
        /// Returns the converted name.
        /// </summary>
        public override string ToString() {
            return Name;
        }
    }
}
