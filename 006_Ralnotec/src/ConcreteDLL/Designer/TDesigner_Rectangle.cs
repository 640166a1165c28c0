/*
 * Sizes the upper and lower reinforcement of a rectangular section of width B and height H for an
 * axial force nEd and a moment mEd. Assigning materials or safety factors caches derived strengths
 * and stress-block factors in fields, and every public calculation first checks that the materials
 * are present. Each calculation finds the balanced depths xbal1 and xbal2 and the balanced force
 * ncbal, solves for the compression depth x, effective depth d and lever arm z, then picks area
 * formulas by comparing x with those bounds. Zero or positive mEd treats the lower layer as the
 * tension layer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Ralnotec.ConcreteDLL.Designer
{
    public class TDesigner_Rectangle
    {
        TStructure _ConcreteMaterial;
        /// <summary>
        /// These factors divide fyk and fck and αcc multiplies fck when a material is assigned, so
        /// changing them needs SetSafetyParams to take effect.
        /// </summary>
        private double γS = 1.15;
        private double γC = 1.5;
        private double αcc = 1;
        public TDesignDefaults DesignDefaults = new TDesignDefaults();
        public TCalcSettings CalcSetting = new TCalcSettings();
        /// <summary>
        /// Assigning runs UpdateConcreteMaterial at once with the current factors, so the
        /// TStructure must already hold fck, n, Bilinear and the matching strain keys.
        /// </summary>
        public TStructure ConcreteMaterial
        {
            get { return _ConcreteMaterial; }
            set { _ConcreteMaterial = value; UpdateConcreteMaterial(); }
        }
        TStructure _ReinfMaterial;
        public TStructure ReinfMaterial
        {
            get { return _ReinfMaterial; }
            // The shared material sets both layers in one step; setting either layer on its own
            // clears this field, so the getter then returns null.
            set { _ReinfMaterial =_LowerReinfMaterial= _UpperReinfMaterial = value; UpdateLowerReinfMaterial(); UpdateUpperReinfMaterial(); }
        }
        TStructure _LowerReinfMaterial;
        public TStructure LowerReinfMaterial
        {
            get { return _LowerReinfMaterial; }
            set { _LowerReinfMaterial = value;_ReinfMaterial = null;UpdateLowerReinfMaterial(); }
        }
        TStructure _UpperReinfMaterial;
        public TStructure UpperReinfMaterial
        {
            get { return _UpperReinfMaterial; }
            set { _UpperReinfMaterial = value; _ReinfMaterial = null; UpdateUpperReinfMaterial(); }
        }

        /// <summary>
        /// Rederives every cached value from all three materials, so the materials must be assigned
        /// before this call; a zero factor is only rejected later by CheckPrerequisities.
        /// </summary>
        public void SetSafetyParams(double γS, double γC, double αcc)
        {
            this.γS = γS; this.γC = γC; this.αcc = αcc;
            UpdateConcreteMaterial(); UpdateLowerReinfMaterial(); UpdateUpperReinfMaterial();
        }

        /// <summary>
        /// These feed d = H − (cover + diam/2) and the edge distance cover + diam/2 on every later
        /// call; the defaults give an edge distance of 0.058.
        /// </summary>
        public void SetDesignDefaults(double CoverLower, double CoverUpper, double DiamLower, double DiamUpper)
        {
            DesignDefaults.CoverLower = CoverLower;
            DesignDefaults.CoverUpper = CoverUpper;
            DesignDefaults.DiamLower = DiamLower;
            DesignDefaults.DiamUpper = DiamUpper;
        }

        /// <summary>
        /// Coeff_z is the z fallback when x leaves (0, H), Symetric equalises the two areas, and
        /// MinEccentricity switches the floor on effective moments in the fully compressed case.
        /// </summary>
        public void SetDesignParams(double Coeff_z, bool Symetric, bool MinEccentricity)
        {
            CalcSetting.Coeff_z = Coeff_z;
            CalcSetting.Symetric = Symetric;
            CalcSetting.MinEccentricity = MinEccentricity;
        }


        /// <summary>
        /// Runs only the depth step of CalcReqReinfAreas; x may come back as the −999 no-root
        /// marker.
        /// </summary>
        public TStructure GetPODParams(double B, double H, double nEd, double mEd)
        {
            CheckPrerequisities();
            double d;
            double z;
            double x;
            double ncbal = Calculate_ncbal(H, B, mEd);
            double  xbal1 = Calculate_xbal1(H, mEd);
            double  xbal2 = Calculate_xbal2(mEd); 
            GetHeigthCompressionZone(B, H, nEd, mEd, ncbal, xbal1, xbal2, out x, out d, out z);

            return new TStructure() { ["x"] = x, ["d"] = d, ["z"] = z };
        }

        public TStructure CalculateArea(double B, double H, double nEd, double mEd)
        {
            CheckPrerequisities();
            TDesignResults dr = CalcReqReinfAreas(B, H, nEd, mEd);
            // The same result serves both faces and −1 suppresses the Combi entries.
            return GenerateResult(dr, -1, dr, -1);
        }

        /// <summary>
        /// Each item must expose N and My through IStructure. Each face keeps the combination with
        /// the largest area on that face, with the earlier one winning ties, so Up and Lo may come
        /// from different combinations.
        /// </summary>
        public TStructure CalculateAreas(double B, double H, IList Combis)
        {
            CheckPrerequisities();
            double As_req_up_max=0; 
            double As_req_lo_max=0;
            int index_up=0, index_lo=0;
            TDesignResults DR_up = null;
            TDesignResults DR_lo = null;
            for (int i = 0; i < Combis.Count; i++)
            {
                TDesignResults dr = CalcReqReinfAreas(B, H, System.Convert.ToDouble((Combis[i]as IStructure)["N"]),
                    System.Convert.ToDouble((Combis[i] as IStructure)["My"]));
                // If no combination needs steel on a face, the first combination is kept for it.
                // An empty list leaves both faces null.
                if (DR_up == null || dr.Asreq_up > As_req_up_max) { index_up = i;  DR_up = dr; As_req_up_max = dr.Asreq_up; }
                if (DR_lo == null || dr.Asreq_lo > As_req_lo_max) { index_lo = i; DR_lo = dr; As_req_lo_max = dr.Asreq_lo; }
            }

            return GenerateResult(DR_up, index_up, DR_lo, index_lo);

            
        }

        /// <summary>
        /// Up takes its area and tension flag from the upper fields of Result_Up and Lo from the
        /// lower fields of Result_Down; d, x and z follow the result chosen for each face.
        /// </summary>
        TStructure GenerateResult(TDesignResults Result_Up, int Index_up, TDesignResults Result_Down, int Index_lo)
        {
            TStructure up=new TStructure();

            up["As_req"]= Result_Up.Asreq_up;
            // c subtracts half the diameter, unlike the edge distance used in design, which adds
            // it: 0.05 − 0.008 = 0.042 with the defaults.
            up["c"]= DesignDefaults.CoverUpper - DesignDefaults.DiamUpper / 2.0;
            up["Tensile"]= Result_Up.Tension_up;
            up["d"]= Result_Up.d;
            up["x"]= Result_Up.x;
            up["z"]= Result_Up.z;
            if (Index_up >= 0) up["Combi"]= Index_up;


            TStructure down = new TStructure();

            down["As_req"] = Result_Down.Asreq_lo;
            down["c"] = DesignDefaults.CoverLower - DesignDefaults.DiamLower / 2.0;
            down["Tensile"] = Result_Down.Tension_lo;
            down["d"] = Result_Down.d;
            down["x"] = Result_Down.x;
            down["z"] = Result_Down.z;
            if (Index_lo >= 0) down["Combi"] = Index_lo;

            TStructure result=new TStructure();

            result["Up"]= up;
            result["Lo"]= down;
                
            return result;
        }


        /// <summary>
        /// Areas come from force equilibrium with a concrete block of force λ·B·x·η·fcd and from
        /// moment equilibrium about the two layers, which sit e_u + e_s = d − a apart, where a is
        /// the edge distance.
        /// </summary>
        TDesignResults CalcReqReinfAreas(double B, double H, double nEd, double mEd)
        {
            double Asreq_up = 0;
            double Asreq_lo = 0;
            double x;
            double d, z, n_cbal;
            double ncbal = Calculate_ncbal(H, B, mEd);
            double xbal1 = Calculate_xbal1(H, mEd);
            double xbal2 = Calculate_xbal2(mEd);
            GetHeigthCompressionZone(B, H, nEd, mEd, ncbal, xbal1, xbal2, out x, out d, out z);

            // A negative n_cbal means nEd is more compressive than the balanced force, which
            // selects the compression branch below.
            n_cbal = nEd - ncbal;
            // With H = 0.5 and the default covers, a = 0.058 and d = 0.442, so e_s = e_u = 0.192
            // and the layer spacing is 0.384.
            double e_s = (0.5 * H) - CalculateDistanceFromEdge(mEd);  // Eccentricity from lower side
            double e_u = d - (0.5 * H);                   // Eccentricity from upper side

            double M_ef_up;
            double M_ef_lo;
            bool Tension_up = false;
            bool Tension_lo = false;


            // Each case below overwrites the areas only when it matches; if none matches, both
            // stay zero.
            if (n_cbal < 0)
            {
                // One layer on the compressed face carries the compression beyond the block,
                // clamped to zero when the block alone suffices.
                if (xbal2 < x && x < (H / λ) && x > xbal1)
                {
                    if (mEd >= 0) { Asreq_up = Math.Max(0, -(nEd + λ * B * x * η * fcd) / fyd_up); Asreq_lo = 0; }
                    else { Asreq_up = 0; Asreq_lo = Math.Max(0, -(nEd + λ * B * x * η * fcd) / fyd_lo); }
                }
                // With the whole depth compressed, steel stress is capped at εc23·E when that is
                // below fyd, e.g. 0.00175 × 200000 = 350 against 434.8; both faces end with the
                // larger area.
                if (x >= H / λ)
                {
                    double εc3σ_up, εc3σ_lo;

                    if (fyd_up <= εc23 * E_up)
                        εc3σ_up = fyd_up;
                    else
                        εc3σ_up = εc23 * E_up;

                    if (fyd_lo <= εc23 * E_lo)
                        εc3σ_lo = fyd_lo;
                    else
                        εc3σ_lo = εc23 * E_lo;

                    if (CalcSetting.MinEccentricity)
                    {
                        // The minimum eccentricity is the larger of H/30 and 0.02, and applies to
                        // the effective moments as a lower bound.
                        double eps = nEd * Math.Max(H / 30.0, 0.02);
                        M_ef_up = Math.Max(Math.Abs(mEd) - nEd * e_u, eps);
                        M_ef_lo = Math.Max(Math.Abs(mEd) + nEd * e_s, eps);
                    }
                    else
                    {
                        M_ef_up = Math.Abs(mEd) - nEd * e_u;
                        M_ef_lo = Math.Abs(mEd) + nEd * e_s;
                    }

                    // Moment equilibrium about each layer, less the moment of a full-depth block
                    // B·H·η·fcd, gives the area of the other layer.
                    if (mEd >= 0)
                    {
                        Asreq_lo = Math.Max(0, (-M_ef_lo - B * H * η * fcd * e_s) / (εc3σ_lo * (e_u + e_s)));
                        Asreq_up = Math.Max(0, (M_ef_up - B * H * η * fcd * e_u) / (εc3σ_up * (e_u + e_s)));
                    }
                    else
                    {
                        Asreq_lo = Math.Max(0, (M_ef_up - B * H * η * fcd * e_u) / (εc3σ_lo * (e_u + e_s)));
                        Asreq_up = Math.Max(0, (-M_ef_lo - B * H * η * fcd * e_s) / (εc3σ_up * (e_u + e_s)));
                    }

                    Asreq_lo = Math.Max(Asreq_lo, Asreq_up);
                    Asreq_up = Math.Max(Asreq_lo, Asreq_up);


                }
                // x equal to -999 is the no-root marker from GetHeigthCompressionZone and is
                // routed to the doubly reinforced formulas, which the later check for x below
                // xbal2 leaves in place.
                if ((x <= xbal2 && x <= xbal1)|| x==-999)
                {
                    // Compressed steel carries the moment beyond a block of depth xbal1 whose
                    // centroid the term 0.5·(H − xbal1) places at xbal1/2 from the edge. The
                    // tension layer then balances nEd, the block at depth x and that compressed
                    // steel.
                    if (mEd >= 0)
                    {
                        Asreq_up = (Math.Abs(mEd) - nEd * e_u - λ * B * xbal1 * η * fcd * 0.5 * (H - xbal1)) / (fyd_up * (e_u + e_s));
                        Asreq_lo = Math.Max(0, (nEd + λ * B * x * η * fcd) / fyd_lo + Asreq_up);
                        Tension_lo = true;
                    }
                    else
                    {
                        Asreq_lo = (Math.Abs(mEd) - nEd * e_u - λ * B * xbal1 * η * fcd * 0.5 * (H - xbal1)) / (fyd_lo * (e_u + e_s));
                        Asreq_up = Math.Max(0, (nEd + λ * B * x * η * fcd) / fyd_up + Asreq_lo);
                        Tension_up = true;
                    }
                }
                if (x<xbal2 && x!=-999)   { Asreq_lo = 0;Asreq_up = 0;  }
            }
            else
            {
                // With nEd = 0, B = 0.3, x = 0.103, η = 0.81 and fcd = 20, the block force is
                // 0.50, and dividing by fyd = 434.8 gives 0.00115 on the tension face.
                if (0 < x && x < xbal1 )
                {
                    if (mEd >= 0)
                    {
                        Asreq_lo = (nEd + λ * B * x * η * fcd) / fyd_lo;
                        Asreq_up = 0;
                        Tension_lo = true;
                    }
                    else
                    {
                        Asreq_lo = 0;
                        Asreq_up = (nEd + λ * B * x * η * fcd) / fyd_up;
                        Tension_up = true;
                    }
                }
                // These are the same doubly reinforced formulas as in the compression branch, but
                // here neither area is clamped at zero.
                if (x >= xbal1)
                {
                    if (mEd >= 0)
                    {
                        Asreq_up = (Math.Abs(mEd) - nEd * e_u - λ * B * xbal1 * η * fcd * 0.5 * (H - xbal1)) / (fyd_up * (e_u + e_s));
                        Asreq_lo = (nEd + λ * B * x * η * fcd) / fyd_lo + Asreq_up;
                        Tension_lo = true;
                    }
                    else
                    {
                        Asreq_lo = (Math.Abs(mEd) - nEd * e_u - λ * B * xbal1 * η * fcd * 0.5 * (H - xbal1)) / (fyd_lo * (e_u + e_s));
                        Asreq_up = (nEd + λ * B * x * η * fcd) / fyd_up + Asreq_lo;
                        Tension_up = true;
                    }
                }
                // x ≤ 0 comes from the smaller root when nEd·(d − H/2) exceeds |mEd|, and each
                // area comes from moment equilibrium about the other layer. For nEd = 1, |mEd| =
                // 0.1 and e = 0.192, this gives 0.292/166.96 ≈ 0.00175 lower and 0.092/166.96 ≈
                // 0.00055 upper.
                if (x<=0 && x!=-999)
                {
                    if (mEd >= 0) { Asreq_lo = (Math.Abs(mEd) + nEd * e_s) / (fyd_lo * (e_u + e_s)); Asreq_up = -(Math.Abs(mEd) - nEd * e_u) / (fyd_up * (e_u + e_s));}
                    else { Asreq_lo = -(Math.Abs(mEd) - nEd * e_u) / (fyd_lo * (e_u + e_s)); Asreq_up = (Math.Abs(mEd) + nEd * e_s) /(fyd_up * (e_u + e_s));}
                    Tension_up = Tension_lo = true;
                }
                if (x == -999){ Asreq_lo = 0; Asreq_up = 0; }

            }


            // In the first case the symmetric design replaces the earlier areas with one value for
            // both faces; otherwise it only equalises them to the larger.
            if (CalcSetting.Symetric)
            {
                if (nEd < 0 && xbal2 <= x && x <= xbal1)
                    {
                        Asreq_lo = (Math.Abs(mEd) + nEd * 0.5 * (H - λ * x)) / ((d - 0.5 * H) * fyd_lo);
                        Asreq_up = Asreq_lo;
                    }
                    else
                    {
                    Asreq_lo = Math.Max(Asreq_lo, Asreq_up);
                    Asreq_up = Math.Max(Asreq_lo, Asreq_up);
                }
            }

            return new TDesignResults(Asreq_up, Asreq_lo,  Tension_up,Tension_lo, x, d, z);
        }

        /// <summary>
        /// Both branches solve a quadratic from moment equilibrium of a block with centroid β·x
        /// from the compressed edge; a negative discriminant yields the −999 marker.
        /// </summary>
        private  void GetHeigthCompressionZone(double B, double H, double nEd, double mEd, double ncbal, double xbal1, double xbal2, out double x, out double d, out double z)
        {
            double e_s = CalculateDistanceFromEdge(mEd);       //distance from edge
            // This local n shadows the concrete exponent field n; it is the block depth that
            // carries |nEd| at full stress.
            double n = Math.Abs(nEd) / (λ * B * η * fcd);   //created abstract
            d = CalculateEffectiveDepth(H, mEd);
            if (CalcSetting.Symetric && nEd < 0 && xbal2 <= n && n <= xbal1)
            {
                    x = Math.Abs(nEd) / (λ * B * η * fcd);   //created abstract      
            }
            else
            {
                // The larger root of β·x² − a·x + Ma/(B·η·fcd) = 0 is taken, where Ma = |mEd| +
                // nEd·(H/2 − a) and a is the edge distance.
                if (nEd < ncbal)
                {
                    if (1 - 4 * β * ((Math.Abs(mEd) + nEd * (0.5 * H - e_s)) / (B * Math.Pow(e_s, 2) * η * fcd)) >= 0)
                        x = e_s / (2 * β) * (1 + Math.Sqrt(1 - 4 * β * ((Math.Abs(mEd) + nEd * (0.5 * H - e_s)) / (B * Math.Pow(e_s, 2) * η * fcd))));
                    else
                        x = -999;
                }
                else
                {
                    // The smaller root of β·x² − d·x + Ms/(B·η·fcd) = 0 is taken, where Ms = |mEd|
                    // − nEd·(d − H/2). For B = 0.3, d = 0.442, η = 0.81, fcd = 20, β = 0.416 and
                    // Ms = 0.2, this gives x ≈ 0.103 and z ≈ 0.399.
                    if (1 - 4 * β * ((Math.Abs(mEd) - nEd * (d - 0.5 * H)) / (B * Math.Pow(d, 2) * η * fcd)) >= 0)
                        x = d / (2 * β) * (1 - Math.Sqrt(1 - 4 * β * ((Math.Abs(mEd) - nEd * (d - 0.5 * H)) / (B * Math.Pow(d, 2) * η * fcd))));
                    else
                        x = -999;
                }
            }
            // For the marker, x ≤ 0 or x ≥ H, z falls back to Coeff_z·d, e.g. 0.9 × 0.442 ≈ 0.398.
            if (x >= H || x <= 0) { z = CalcSetting.Coeff_z * d; }
            else
            {
                z = d - (β * x);
            }
        }
        #region Privates

        /// <summary>
        /// Every public calculation calls this first, because the cached fields stay zero until
        /// materials are assigned and zero factors would divide by zero.
        /// </summary>
        void CheckPrerequisities()
        {
            if (_ConcreteMaterial == null) throw new Exception("Concrete material is not set!");
            if (_UpperReinfMaterial == null) throw new Exception("Material of upper reinforcement is not set!");
            if (_LowerReinfMaterial == null) throw new Exception("Material of lower reinforcement is not set!");
            if (γS == 0) throw new Exception("Safety factor γS is zero!");
            if (γC == 0) throw new Exception("Safety factor γC is zero!");
            if (αcc == 0) throw new Exception("Safety factor αcc is zero!");
        }

        #region Auxiliary Methods

        /// <summary>
        /// Derived values cached by the Update methods, with λ fixed at 1; a field stays zero until
        /// its material is assigned.
        /// </summary>
        double fcd;
        double εc23;
        double εcu23;
        double n;
        double η;
        double β;
        double λ;
        double fyd_up;
        double fyd_lo;
        double E_up;
        double E_lo;
        void UpdateConcreteMaterial()
        {
            // fcd = αcc·fck/γC, e.g. 1 × 30 / 1.5 = 20.
            fcd = αcc * System.Convert.ToDouble(ConcreteMaterial["fck"]) / γC;

            n = System.Convert.ToDouble(ConcreteMaterial["n"]);

            λ = 1;

            if (System.Convert.ToBoolean(ConcreteMaterial["Bilinear"]))
            {
                εc23 = System.Convert.ToDouble(ConcreteMaterial["eps_c3"]);
                εcu23 = System.Convert.ToDouble(ConcreteMaterial["eps_cu3"]);

                // With εc3 = 0.00175 and εcu3 = 0.0035, η = 0.75 and β ≈ 0.389.
                η = 1 - 0.5 * (εc23 / εcu23); //for Bilinear
                β = 1 - ((Math.Pow(εcu23, 2) / 2 - Math.Pow(εc23, 2) / 6) / (Math.Pow(εcu23, 2) - (εcu23 * εc23 / 2))); //for Bilinear
            }
            else
            {
                εc23 = System.Convert.ToDouble(ConcreteMaterial["eps_c2"]);
                εcu23 = System.Convert.ToDouble(ConcreteMaterial["eps_cu2"]);
                // With n = 2, εc2 = 0.002 and εcu2 = 0.0035, η ≈ 0.810 and β ≈ 0.416.
                η = 1 - εc23 / ((n + 1) * εcu23); //for Parabolic-Rectangular
                β = 1 - ((Math.Pow(εcu23, 2) / 2 - Math.Pow(εc23, 2) / ((n + 1) * (n + 2))) / (Math.Pow(εcu23, 2) - (εcu23 * εc23 / (n + 1)))); //for Parabolic-Rectangular
            }
        }

        void UpdateUpperReinfMaterial()
        {
                // fyd = fyk/γS, e.g. 500 / 1.15 ≈ 434.8.
                fyd_up = System.Convert.ToDouble(  UpperReinfMaterial["fyk"]) / γS;
                E_up = System.Convert.ToDouble(UpperReinfMaterial["Es"]);
        }

        void UpdateLowerReinfMaterial()
        {
            fyd_lo = System.Convert.ToDouble(LowerReinfMaterial["fyk"]) / γS;
            E_lo = System.Convert.ToDouble(LowerReinfMaterial["Es"]);
        }

        /// <summary>
        /// This is x/d where εcu23·(d − x)/x at the tension layer equals fyd/E. With 0.0035 and
        /// 434.8/200000 ≈ 0.00217, ξ ≈ 0.617.
        /// </summary>
        double Calculate_ξbal1(double mEd)
        {
            if (mEd >= 0)
                return εcu23 / (εcu23 + fyd_lo / E_lo);
            else
                return εcu23 / (εcu23 + fyd_up / E_up);
        }
        /// <summary>
        /// This is x/a where εcu23·(x − a)/x at the compressed layer equals fyd/E: 0.0035/(0.0035 −
        /// 0.00217) ≈ 2.64, so xbal2 ≈ 2.64 × 0.058 ≈ 0.153.
        /// </summary>
        double Calculate_ξbal2(double mEd)
        {
            if (mEd >= 0)
                return εcu23 / (εcu23 - fyd_up / E_up);
            else
                return εcu23 / (εcu23 - fyd_lo / E_lo);
        }

        double Calculate_ξbal3(double mEd)
        {
            if (mEd >= 0)
                return εcu23 / (εcu23 - Math.Min(fyd_lo / E_lo, εc23));
            else
                return εcu23 / (εcu23 - Math.Min(fyd_up / E_up, εc23));
        }

        /// <summary>
        /// For example, 0.617 × 0.442 ≈ 0.273.
        /// </summary>
        double Calculate_xbal1(double H, double mEd)
        {
            double ξbal = Calculate_ξbal1(mEd);
            double d = CalculateEffectiveDepth(H, mEd);
            return ξbal * d;
        }

        double Calculate_xbal2(double mEd)
        {
            double ξbal = Calculate_ξbal2(mEd);
            double d = CalculateDistanceFromEdge(mEd);
            return ξbal * d;
        }

        double Calculate_ncbal(double H, double B, double mEd)
        {
            // This is negative for compression, e.g. −0.273 × 0.3 × 0.81 × 20 ≈ −1.33.
            return -Calculate_xbal1(H, mEd) * B * η * fcd;
        }

        /// <summary>
        /// Depth to the tension layer chosen by the sign of mEd.
        /// </summary>
        double CalculateEffectiveDepth(double H, double mEd)
        {
            if (mEd >= 0)
                return H - (DesignDefaults.CoverLower + 0.5 * DesignDefaults.DiamLower);
            else
                return H - (DesignDefaults.CoverUpper + 0.5 * DesignDefaults.DiamUpper);
        }
        double CalculatePosPartEffectiveDepth(double H, double mEd)
        {
            if (mEd >= 0)
                return (0.5 * H);
            else
                return (0.5 * H - (DesignDefaults.CoverUpper + 0.5 * DesignDefaults.DiamUpper));
        }
        double CalculateNegPartEffectiveDepth(double H, double mEd)
        {
            if (mEd >= 0)
                return (0.5 * H - (DesignDefaults.CoverLower + 0.5 * DesignDefaults.DiamLower));
            else
                return (0.5 * H);
        }
        /// <summary>
        /// Edge distance of the compressed layer, which is the upper layer for zero or positive
        /// mEd.
        /// </summary>
        double CalculateDistanceFromEdge(double mEd)
        {
            if (mEd >= 0)
                return DesignDefaults.CoverUpper + 0.5 * DesignDefaults.DiamUpper;
            else
                return DesignDefaults.CoverLower + 0.5 * DesignDefaults.DiamLower;
        }

        #endregion

        #endregion


       

    }
    #region OtherClasses
    public class TDesignDefaults
    {
        public double CoverLower = 0.05;
        public double CoverUpper = 0.05;  
        public double DiamLower = 0.016;
        public double DiamUpper = 0.016;
    }

    public class TCalcSettings
    {
        public bool Symetric = false;
        public double Coeff_z = 0.9;
        public bool MinEccentricity = true;
    }

    /// <summary>
    /// Holds one evaluation, from which GenerateResult reads a face's area and tension flag plus
    /// the shared x, d and z.
    /// </summary>
    class TDesignResults
    {
        public double Asreq_up;
        public double Asreq_lo;
        public bool Tension_up;
        public bool Tension_lo;

        public double x;
        public double d;
        public double z;

        public TDesignResults(double _Asreq_up, double _Asreq_lo, bool _Tension_up, bool _Tension_lo, double _x, double _d, double _z)
        {
            Asreq_up = _Asreq_up;
            Asreq_lo = _Asreq_lo;  
            Tension_up = _Tension_up;
            Tension_lo = _Tension_lo;

            x = _x;
            d = _d;
            z = _z;
        }
    }

    #endregion


}
