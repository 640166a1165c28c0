/*
 * A 2D affine transform with a linear part (XX, XY, YX, YY) and an offset (dX, dY). T maps (X, Y)
 * to (X·XX + Y·YX + dX, X·XY + Y·YY + dY). Move, Rotate and Scale change the matrix in place along
 * its current local axes, so call order matters. ZoomX, ZoomY and Angle only accumulate scale
 * factors and degrees, and T does not read them.
 */
using System;
using System.Drawing;

namespace Ralnotec {
    public class TTransformMatrix {
        public float XX;
        public float XY;
        public float YX;
        public float YY;
        public float dX;
        public float dY;
        public float ZoomX;
        public float ZoomY;
        public float Angle;

        /// <summary>
        /// A new matrix flips Y: T(1, 2) gives (1, -2).
        /// </summary>
        public TTransformMatrix() {
            XX = 1;
            YY = -1;
            ZoomX = 1;
            ZoomY = -1;
        }

        /// <summary>
        /// The step is given in local axes. On a new matrix, Move(2, 3) gives dX = 2 and dY = -3.
        /// </summary>
        public void Move(double _dX, double _dY) {
            dX += Convert.ToSingle(XX * _dX + YX * _dY);
            dY += Convert.ToSingle(XY * _dX + YY * _dY);
        }
        /// <summary>
        /// Alpha is in degrees. Both axis vectors are rotated: on a new matrix, Rotate(90) gives XX
        /// = 0, XY = 1, YX = 1, YY = 0.
        /// </summary>
        public void Rotate(double Alpha) {
            double K = Math.PI / 180;
            double CosA = Math.Cos(K * Alpha), SinA = Math.Sin(K * Alpha);
            double _XX = XX * CosA - XY * SinA, _XY = XX * SinA + XY * CosA;
            double _YX = YX * CosA - YY * SinA, _YY = YX * SinA + YY * CosA;
            XX = Convert.ToSingle(_XX);
            XY = Convert.ToSingle(_XY);
            YX = Convert.ToSingle(_YX);
            YY = Convert.ToSingle(_YY);
            Angle += Convert.ToSingle(Alpha);
        }
        /// <summary>
        /// Scales the local X axis by sX and the Y axis by sY. The offset is not scaled, so later
        /// moves are scaled but earlier ones are not.
        /// </summary>
        public void Scale(double sX, double sY) {
            XX *= Convert.ToSingle(sX);
            XY *= Convert.ToSingle(sX);
            YX *= Convert.ToSingle(sY);
            YY *= Convert.ToSingle(sY);
            ZoomX *= Convert.ToSingle(sX);
            ZoomY *= Convert.ToSingle(sY);
        }

        public PointF T(PointF P) {
            return new PointF(P.X * XX + P.Y * YX + dX, P.X * XY + P.Y * YY + dY);
        }
        public PointF T(double X, double Y) {
            return new PointF(Convert.ToSingle(X * XX + Y * YX + dX), Convert.ToSingle(X * XY + Y * YY + dY));
        }
        public PointF T(float X, float Y) {
            return new PointF(X * XX + Y * YX + dX, X * XY + Y * YY + dY);
        }
        public void T(float OrigX, float OrigY, out float TransX, out float TransY) {
            TransX = OrigX * XX + OrigY * YX + dX;
            TransY = OrigX * XY + OrigY * YY + dY;
        }
        /// <summary>
        /// All nine fields are copied, so changes to the copy leave this matrix unchanged.
        /// </summary>
        public TTransformMatrix Clone() {
            return new TTransformMatrix() {
                XX = this.XX,
                XY = this.XY,
                YX = this.YX,
                YY = this.YY,
                dX = this.dX,
                dY = this.dY,
                Angle = this.Angle,
                ZoomX = this.ZoomX,
                ZoomY = this.ZoomY
            };
        }
    }
}
