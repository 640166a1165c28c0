/*
 * Holds a list of doubles and provides in-place arithmetic, dot, cross and outer products, norms,
 * and 2D and 3D rotations, also exposed through IMyList with object values. Most operations change
 * this vector and return it or nothing; the AndCreateVector methods and operator + return a new
 * vector. The 2D angle methods work in degrees, while Rotate3DVectorAroundAxis and the private
 * angle helpers work in radians.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace Ralnotec
{
    /* TVector implements basic vector operation, that are suppported

       IMPORTANT: Vector class is not thread save !!! */
    
    public class TVector: IMyList
    {
        /// <summary>
        /// Set only by the constructors; every count below reads m_myVector.Count instead, so
        /// InsertComponent changes the size without touching this field.
        /// </summary>
        private int m_numComp;
        private List<double> m_myVector = new List<double>();
        
        /// <summary>
        /// Creates size zeros, e.g. new TVector(3) is (0,0,0).
        /// </summary>
        public TVector(int size)
        {
            m_myVector.Clear();
            m_numComp = size;
            for (int i=0; i<m_numComp; i++)
            {
               m_myVector.Add(0);
            }
        }
        public TVector(object[] Params)
        {
            m_myVector.Clear();
            m_numComp = Params.Length;
            for (int i = 0; i < m_numComp; i++)
            {
                m_myVector.Add(Convert.ToDouble(Params[i]));
            }
        }
        public double this[int index]
        {
            get
            {
                if (m_myVector.Count < index) throw new Exception("Exception: Index out of size of vector.");
                return m_myVector[index];
            }
            set
            {
                m_myVector[index] = value;
            }
        }
        int IMyList.Count
        {
            get { return m_myVector.Count; }
        }
        void IMyList.SetValue(int Index, object Value)
        {
            this[Index] = Convert.ToDouble(Value);
        }
        object IMyList.GetValue(int Index)
        {
            return this[Index];
        }
        /// <summary>
        /// Returns the internal list itself, so changes made to it change this vector.
        /// </summary>
        public List<double> GetVector() { return m_myVector; }
        public int Count()
        {
            return m_myVector.Count;
        }
        /// <summary>
        /// The index is a double rounded by Convert.ToInt32, e.g. 1.6 reads element 2.
        /// </summary>
        public double GetComponent(double index)
        {
            return m_myVector[Convert.ToInt32(index)];
        }
        /// <summary>
        /// Appends a value, growing the vector by one.
        /// </summary>
        public void InsertComponent(double value)
        {
            m_myVector.Add(value);
        }
        public void InsertComponentOnPos(double index, double value)
        {
            m_myVector.Insert(Convert.ToInt32(index), value);
        }
        /// <summary>
        /// Sizes must match or an exception is thrown; adds element-wise in place.
        /// </summary>
        public void AddVector(TVector vector)
        { 
            if(this.Count()!= vector.Count()) { throw new Exception("The size of vectors is not the same."); }
            for (int i = 0; i < m_myVector.Count; i++)
            {
                m_myVector[i] += vector[i];
            }
        }
        public void AddScalar(double value)
        {
            for (int i = 0; i < m_myVector.Count; i++)
            {
                m_myVector[i] += value;
            }
        }

        /// <summary>
        /// Returns a new vector of this vector's size; operator + calls it after its own size
        /// check.
        /// </summary>
        public TVector AddAndCreateVector(TVector vector)
        {
            TVector rtrn= new TVector (m_myVector.Count);
            for (int i = 0; i < m_myVector.Count; i++)
            {
                rtrn[i] = m_myVector[i] + vector[i];
            }
            return rtrn;
        }
        public void SubstractVector(TVector vector)
        {
            for (int i = 0; i < m_myVector.Count; i++)
            {
                m_myVector[i] -= vector[i];
            }
        }

        public TVector SubstractAndCreateVector(TVector vector)
        {
            TVector rtrn = new TVector(m_myVector.Count);
            for (int i = 0; i < m_myVector.Count; i++)
            {
                rtrn[i] = m_myVector[i] - vector[i];
            }
            return rtrn;
        }
        public void SubtractScalar(double value)
        {
            for (int i = 0; i < m_myVector.Count; i++)
            {
                m_myVector[i] -= value;
            }
        }
        public void MultipleByScalar(double value)
        {
            for (int i = 0; i < m_myVector.Count; i++)
            {
                m_myVector[i] *= value;
            }
        }
        public void DivideByScalar(double value)
        {
            for (int i = 0; i < m_myVector.Count; i++)
            {
                m_myVector[i] /= value;
            }
        }
        /// <summary>
        /// Sum of element products, e.g. (1,2,3)·(4,5,6) = 32; the lengths must match.
        /// </summary>
        public double DotProduct(TVector vector)
        {
            double rtrn = 0;
            if (vector.Count() != m_myVector.Count) { throw new Exception("Exception: Vectors have not the same length."); }
            for (int i = 0; i < m_myVector.Count; i++)
            {
                rtrn += (m_myVector[i] * vector[i]);
            }
            return rtrn;
        }
        /// <summary>
        /// Equal when every pair of components compares as 0 through CF.Compare with 6; returns
        /// false at the first pair that differs.
        /// </summary>
        public bool CompareVector(TVector vector)
        {
            if (vector.Count() != m_myVector.Count) { throw new Exception("Exception: Vectors have not the same length."); }
            for (int i = 0; i < m_myVector.Count; i++)
            {
                if (CF.Compare(m_myVector[i], vector[i], 6) != 0) { return false; }
            }
            return true;
        }
        /// <summary>
        /// For 2D the result is a one-element vector holding the scalar z component, e.g.
        /// (1,0)×(0,1) gives (1); for 3D it has the usual three components.
        /// </summary>
        public TVector CrossProduct(TVector vector)
        {
            if (vector.Count() != m_myVector.Count) { throw new Exception("Exception: Vectors have not the same length."); }
            if (m_myVector.Count != 2 && (m_myVector.Count != 3)) { throw new Exception("Exception: Vectors have to be 2D or 3D vectors."); }
            TVector rtrn;
            if (m_myVector.Count == 2)
            {
                 rtrn = new TVector(1);
                rtrn[0] = m_myVector[0] * vector[1] - m_myVector[1] * vector[0];
            }
            else
            {
                rtrn = new TVector(3);
                rtrn[0] = m_myVector[1] * vector[2] - m_myVector[2] * vector[1];
                rtrn[1] = m_myVector[2] * vector[0] - m_myVector[0] * vector[2];
                rtrn[2] = m_myVector[0] * vector[1] - m_myVector[1] * vector[0];
            }
            return rtrn;
        }

        /// <summary>
        /// Square root of the sum of squares, e.g. (3,4) gives 5.
        /// </summary>
        public double EuclidNorm()
        {
            double dx2;
            dx2 = 0;

            for (int i = 0; i < m_myVector.Count; i++)
            {
                dx2 += m_myVector[i] * m_myVector[i];
            }
            dx2 = Math.Sqrt(dx2);
            return dx2;
        }
        public double Lenght()
        {
            return EuclidNorm();
        }
        /// <summary>
        /// Divides in place by the length, so (3,4) becomes (0.6,0.8).
        /// </summary>
        public void Normalize()
        {
            DivideByScalar(EuclidNorm());
        }
        /// <summary>
        /// Outer product: an m×n matrix for m components here and n in the argument, with entry i,j
        /// equal to this[i]*vector[j].
        /// </summary>
        public TMatrix DyadicMultiplication(TVector vector)
        {
            TMatrix rtrn = new TMatrix(m_myVector.Count,vector.Count());
            for (int i = 0; i < m_myVector.Count; i++)
            {
                for (int j = 0; j < vector.Count(); j++)
                {
                    rtrn[i][j] = m_myVector[i] * vector[j];
                }
            }
            return rtrn;
        }

        public void Zero()
        {
            for (int i = 0; i < m_myVector.Count; i++) m_myVector[i] = 0;
        }
        /// <summary>
        /// Rotates this 2D vector counterclockwise in place by fi degrees and returns it. Example:
        /// (1,0) rotated by 90 gives about (0,1), with a tiny rounding error in x.
        /// </summary>
        public TVector Rotate2DVector(double fi)
        {
            if (m_myVector.Count == 2)
            {
                double sinfi, cosfi;
                TVector tmpVct = new TVector(2);

                // The old components are copied first, because the first component is overwritten
                // before the second formula uses it.
                tmpVct[0] = m_myVector[0];
                tmpVct[1] = m_myVector[1];
                sinfi = Math.Sin(fi * Math.PI / 180);
                cosfi = Math.Cos(fi * Math.PI / 180);
                m_myVector[0] = tmpVct[0] * cosfi - tmpVct[1] * sinfi;
                m_myVector[1] = tmpVct[0] * sinfi + tmpVct[1] * cosfi;
                return this;
            }
            else
            {
                throw new Exception("Exception: Vector have to be 2D or 3D vector.");
            }
        }

        /// <summary>
        /// Same in-place counterclockwise rotation, taking the sine and cosine of the angle
        /// directly.
        /// </summary>
        public TVector Rotate2DVector(double sinAngle, double cosAngle)
        {
            if (m_myVector.Count == 2)
            {
                TVector tmpVct = new TVector(2);

                tmpVct[0] = m_myVector[0];
                tmpVct[1] = m_myVector[1];
                m_myVector[0] = tmpVct[0] * cosAngle - tmpVct[1] * sinAngle;
                m_myVector[1] = tmpVct[0] * sinAngle + tmpVct[1] * cosAngle;
                return this;
            }
            else
            {
                throw new Exception("Exception: Vector have to be 2D vector.");
            }
        }

        /// <summary>
        /// Returns a new vector turned 90° clockwise, (x,y) → (y,−x), with the same length; e.g.
        /// (3,4) gives (4,−3). A zero vector gives (1,0), and this vector is unchanged.
        /// </summary>
        public TVector GetPerpendicularNormal2DVector()
        {
            if (m_myVector.Count == 2)
            {
                TVector tmpVct = new TVector(2);
                tmpVct[0] = m_myVector[0]; tmpVct[1] = m_myVector[1];
                if (tmpVct.Lenght() == 0)
                {
                    tmpVct[0] = 1;
                    tmpVct[1] = 0;
                }
                else
                {
                    tmpVct[0] = m_myVector[1];
                    tmpVct[1] = -m_myVector[0];
                }
                return tmpVct;
            }
            else
            {
                throw new Exception("Exception: Vector have to be 2D vector.");
            }
        }

        /// <summary>
        /// Same turn without the zero-vector case, filled through an object initializer on the
        /// indexer.
        /// </summary>
        public TVector GetPerpendicular2DVector()
        {
            if (m_myVector.Count == 2)
            {
                TVector rtrn = new TVector(2){ 
                    [0] = m_myVector[1],
                    [1] = -m_myVector[0],
                };
                return rtrn;
            }
            else
            {
                throw new Exception("Exception: Vector have to be 2D vector.");
            }
        }

        /// <summary>
        /// Direction angle in degrees, in (−180,180]: (0,1) gives 90 and (−1,0) gives 180.
        /// </summary>
        public double Alpha2DVect()
        {
            if (m_myVector.Count == 2)
            {
                return Math.Atan2(m_myVector[1], m_myVector[0]) * (180 / Math.PI);
            }
            else
            {
                throw new Exception("Exception: Vector have to be 2D vector.");
            }
        }

        /// <summary>
        /// Signed angle in degrees from this vector to mV, from atan2 of the 2D cross and dot
        /// products of unit copies. (1,0) to (0,1) gives 90, and (1,0) to (0,−1) gives −90. The
        /// copies are normalized, so neither input changes.
        /// </summary>
        public double GetOrientAngle2DVect(TVector mV)
        {
            if (m_myVector.Count == 2)
            {
                TVector v1 = new TVector(m_myVector.Cast<object>().ToArray());
                v1.Normalize();
                TVector v2 = new TVector(mV.GetVector().Cast<object>().ToArray());
                v2.Normalize();
                double c1,c2;
                c1 = v1.CrossProduct(v2)[0];
                c2= v1.DotProduct(v2);
                return Math.Atan2(c1, c2) * (180 / Math.PI);
            }
            else
            {
                throw new Exception("Exception: Vector have to be 2D vector.");
            }
        }
        /// <summary>
        /// Rodrigues rotation in place by fi radians. This vector is split into the part along Axis
        /// (secMbr) and the rest (fstMbr); the rest turns toward Axis×fstMbr, and then the parts
        /// are summed. The split is exact only for a unit-length Axis.
        /// </summary>
        public TVector Rotate3DVectorAroundAxis(TVector Axis, double fi)
        {
            if (m_myVector.Count == 3)
            {
                double InternalProduct = this.DotProduct(Axis);
                TVector secMbr = new TVector(Axis.GetVector().Cast<object>().ToArray());
                secMbr.MultipleByScalar(InternalProduct);
                TVector fstMbr = this.SubstractAndCreateVector(secMbr);
                TVector crossProduct = Axis.CrossProduct(fstMbr);

                fstMbr.MultipleByScalar(Math.Cos(fi));
                crossProduct.MultipleByScalar(Math.Sin(fi));
                // This vector is zeroed and rebuilt from the three parts computed above, which are
                // separate vectors.
                this.Zero();
                this.AddVector(fstMbr);
                this.AddVector(crossProduct);
                this.AddVector(secMbr);
            }
            else
            {
                throw new Exception("Exception: Vector have to be 3D vector.");
            }
            return this;
        }
        /// <summary>
        /// Quarter-turn rotation without trigonometry. n90 &amp; 3 keeps the turn count modulo 4,
        /// also for negative n90 (−1 gives 3). Each case adds the parallel part to fstMbr,
        /// Axis×fstMbr, −fstMbr or −Axis×fstMbr, for 0°, 90°, 180° and 270°.
        /// </summary>
        public TVector Rotate3DVectorAroundAxis(TVector Axis, int n90)
        {
            if (m_myVector.Count == 3)
            {
                double InternalProduct = this.DotProduct(Axis);
                TVector secMbr = new TVector(Axis.GetVector().Cast<object>().ToArray());
                secMbr.MultipleByScalar(InternalProduct);
                TVector fstMbr = this.SubstractAndCreateVector(secMbr);
                TVector crossProduct = Axis.CrossProduct(fstMbr);

                switch (n90 & 3)
                {
                    case 0:
                        this.Zero();
                        secMbr.AddVector(fstMbr);
                        this.AddVector(secMbr);
                        break;
                    case 1:
                        this.Zero();
                        secMbr.AddVector(crossProduct);
                        this.AddVector(secMbr);
                        break;
                    case 2:
                        this.Zero();
                        secMbr.SubstractVector(fstMbr);
                        this.AddVector(secMbr);
                        break;
                    case 3:
                        this.Zero();
                        secMbr.SubstractVector(crossProduct);
                        this.AddVector(secMbr);
                        break;
                }
            }
            else
            {
                throw new Exception("Exception: Vector have to be 3D vector.");
            }
            return this;
        }
        /// <summary>
        /// Signed angle in radians between this and mV, positive when their cross product points
        /// along Axis. v1 and v2 are the same objects as this and mV, so both are normalized in
        /// place.
        /// </summary>
        private double GetOrientAngle3DVect(TVector mV, TVector Axis)
        {
            if (m_myVector.Count == 3)
            {
                TVector v1 = this;
                v1.Normalize();
                TVector v2 = mV;
                mV.Normalize();
                TVector tmp;
                double c1, c2;
                tmp= v1.CrossProduct(v2);
                c1 = tmp.Lenght();
                if (tmp.DotProduct(Axis) < 0) c1 = -c1;
                c2 = v1.DotProduct(v2);
                return Math.Atan2(c1, c2);
            }
            else
            {
                throw new Exception("Exception: Vector have to be 3D vector.");
            }
        }
        /// <summary>
        /// Projects both vectors onto the plane perpendicular to Axis, then returns the signed
        /// angle in radians between the projections, positive when their cross product points along
        /// Axis. The locals are the same objects as Axis, this and mV, so all three are modified in
        /// place.
        /// </summary>
        private double GetOrientAngleAroundAxis(TVector mV, TVector Axis)
        {
            TVector v3 = Axis;
            v3.Normalize();
            TVector v1 = this;
            v1.Normalize();
            TVector v2 = mV;
            v2.Normalize();
            TVector v4;
            double dot1,dot2,c1,c2;
            dot1 = v1.DotProduct(v3);
            v3.MultipleByScalar(dot1);
            v1.SubstractVector(v3);
            // Dividing by dot1 returns v3 to the unit axis before v2 is projected.
            v3.DivideByScalar(dot1);
            dot2 = v2.DotProduct(v3);
            v3.MultipleByScalar(dot2);
            v2.SubstractVector(v3);
            v4 = v1.CrossProduct(v2);
            c1 = v4.Lenght();
            if (v4.DotProduct(Axis) < 0) c1 = -c1;
            c2 = v1.DotProduct(v2);
            return Math.Atan2(c1, c2);
        }

        /// <summary>
        /// Unsigned angle in radians, from 0 to π, from atan2 of the cross-product length and the
        /// dot product; both vectors are normalized in place.
        /// </summary>
        private double GetAngle3DVect(TVector mV)
        {
            TVector v1 = this;
            v1.Normalize();
            TVector v2 = mV;
            mV.Normalize();
            double c1, c2;
            c1 = v1.CrossProduct(v2).Lenght();
            c2 = v1.DotProduct(v2);
            return Math.Atan2(c1, c2);
        }
        /// <summary>
        /// Sizes must match; returns a new vector and leaves both operands unchanged.
        /// </summary>
        public static TVector operator + (TVector v, TVector u)
        {
            if (v.Count()!= u.Count()) { throw new Exception("Exception: Vectors have not the same length."); }
            return v.AddAndCreateVector(u);
        }
    }
}
