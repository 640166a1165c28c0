/*
 * Rounds the corners of a polyline by replacing each inner vertex with points on a circular arc of
 * the given radius, tangent to both adjacent edges. Round walks the vertices and passes each
 * corner, with its two neighbours, to AddPoints. AddPoints gets the arc centre, start angle and
 * sweep from GetCenter and samples Segments+1 points along the arc. A path whose first and last
 * points coincide to 6 decimals is treated as closed: its joining corner is rounded first, and the
 * first output point is repeated at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralnotec {
    public static class Polyline {
        /// <summary>
        /// Fewer than three points have no inner corner, so they come back unchanged.
        /// </summary>
        public static List<PointD> Round(PointD[] Pts, double Radius, int Segments) {
            if(Pts.Length < 3) return Pts.ToList();
            List<PointD> Result = new List<PointD>();
            bool IsPolygon = CF.Dist(Pts[0], Pts[Pts.Length - 1]).Compare(0, 6) == 0;
            
            // On a closed path, the corner at Pts[0] uses Pts[Length-2] as its previous point,
            // because the last point duplicates the first.
            if(IsPolygon) AddPoints(Result, Pts[Pts.Length - 2], Pts[0], Pts[1], Radius, Segments);
            else Result.Add(Pts[0]);

            for(int i = 1; i < Pts.Length - 1; i++)
                AddPoints(Result, Pts[i - 1], Pts[i], Pts[i + 1], Radius, Segments);

            if(IsPolygon) Result.Add(Result[0]);
            else Result.Add(Pts[Pts.Length - 1]);
            return Result;
        }

        private static void AddPoints(List<PointD> Result, PointD P1, PointD P2, PointD P3, double Radius, int Segments) {
            // A radius or segment count of zero or less keeps the sharp corner.
            if(Radius > 0 && Segments > 0) {
                double StartAngle, Angle;
                PointD Center = GetCenter(P1, P2, P3, Radius, out StartAngle, out Angle);
                for(int i = 0; i <= Segments; i++) {
                    double angle = StartAngle + i * (Angle / Segments);
                    Result.Add(Center.Move(Radius * Math.Cos(angle), Radius * Math.Sin(angle)));
                }
            } else Result.Add(P2);
        }

        private static PointD GetCenter(PointD P1, PointD P2, PointD P3, double R, out double StartAngle, out double Angle) {
            double a1 = Math.Atan2(P1.Y - P2.Y, P1.X - P2.X);
            if(a1 < 0) a1 += 2 * Math.PI;
            double a2 = Math.Atan2(P3.Y - P2.Y, P3.X - P2.X);
            if(a2 < 0) a2 += 2 * Math.PI;
            // a3 bisects the two edge directions, and the corrections below keep beta within -π..π
            // while turning a3 to the inner side. The centre lies R/|sin(beta/2)| from P2; a right
            // angle with R=1 gives k≈1.414. The sweep is π-|beta|, with its sign set by the turn
            // direction.
            double a3 = (a1 + a2) / 2;
            double beta = a1 - a2;
            if(beta > Math.PI) {
                beta -= 2 * Math.PI;
                a3 -= Math.PI;
            }
            if(beta < -Math.PI) {
                beta += 2 * Math.PI;
                a3 += Math.PI;
            }
            double k = Math.Abs(R / Math.Sin(beta / 2));
            PointD Center = P2.Move(k * Math.Cos(a3), k * Math.Sin(a3));
            StartAngle = beta > 0 ? a1 + Math.PI / 2 : a1 - Math.PI / 2;
            Angle = beta > 0 ? Math.PI - beta : -(Math.PI + beta);
            return Center;
        }
    }
}
