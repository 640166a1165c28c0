namespace Ralnotec.ConcreteDLL.Utils
{
    /// <summary>
    /// Internal use Only.<br/>
    /// One set of internal forces with the design data the multi-force designer keeps with it.
    /// </summary>
    public class LoadForce
    {
        public double N;
        public double Vy;
        public double Vz;
        public double Mx;
        public double My;
        public double Mz;
        /// <summary>
        /// 1.0 is neutral; it counts only when the array's IsBiaxCoefValid is set.
        /// </summary>
        public double BiaxCoef = 1.0;
        /// <summary>
        /// Set for every force of the array at once, which marks the array's
        /// IsMaximalCompressionPortionValid.
        /// </summary>
        public double CompressionPortion;
        /// <summary>
        /// Position of the force before the designer sorted the array.
        /// </summary>
        public double UnsortedIndex;

        public LoadForce()
        {
        }

        /// <summary>
        /// Same order as SetLoadForce: N, My, Mz, Mx, Vy, Vz.
        /// </summary>
        public LoadForce(double N, double My, double Mz, double Mx, double Vy, double Vz)
        {
            SetLoadForce(N, My, Mz, Mx, Vy, Vz);
        }

        public void SetLoadForce(double N, double My, double Mz, double Mx, double Vy, double Vz)
        {
            this.N = N;
            this.My = My;
            this.Mz = Mz;
            this.Mx = Mx;
            this.Vy = Vy;
            this.Vz = Vz;
        }

        public override string ToString()
        {
            return "N=" + N.ToString("0.000") + "; Vy=" + Vy.ToString("0.000") + "; Vz=" + Vz.ToString("0.000")
                + "; Mx=" + Mx.ToString("0.000") + "; My=" + My.ToString("0.000") + "; Mz=" + Mz.ToString("0.000");
        }
    }
}
