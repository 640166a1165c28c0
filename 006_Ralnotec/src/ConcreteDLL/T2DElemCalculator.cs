/*
 * Wraps the concrete toolbox's 2D element calculator so callers can drive it with doubles, angles
 * in degrees and key-value TStructure records. The constructor gets the calculator from the
 * supplied calculators object and shares it with a T2DElemHelper. Each public method turns numeric
 * IDs into int with Convert.ToInt32 and angles into radians, then calls the toolbox once or in a
 * short chain. It stores the returned code in the shared error field and, for most methods,
 * returns a new TStructure holding the outputs plus "Result" and "Msg". Create2DElement runs
 * geometry, material and diagram setup in a fixed order and stops at the first non-OK code, while
 * methods that return a bare number or enum leave their code only in error.
 */
using Ralnotec;
using Interop.EP_ConcreteToolboxLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Ralnotec.ConcreteDLL
{
	[IsConst]
	public class T2DElemCalculator
	{
		/// <summary>
		/// The toolbox calculator that every method calls; it is set once in the constructor and
		/// the same instance is handed to elemHelper, so both act on one toolbox state.
		/// </summary>
		internal IEP_Esa2DCalculator Calculator;
		/// <summary>
		/// Code of the most recent toolbox call made through this class; the diagram-point helpers
		/// report only through this field, and methods returning a plain number or enum leave their
		/// code nowhere else.
		/// </summary>
		internal eEP_ErrorsCalCDesForces2D error;
		public eEP_SurfaceType eSurfType;
		public eEP_OptimisationStrategy eOptStrat;
		public eEP_StressState eStressState;
		public eEP_ErrorsCalCDesForces2D eError;
		/// <summary>
		/// Built over the same calculator in the constructor, so its utility calls share the
		/// toolbox instance used here.
		/// </summary>
		public T2DElemHelper elemHelper { get; private set; }

		public T2DElemCalculator(EP_EsaCalculators Calculators)
		{
			// The calculators object is cast to its IEP_EsaCalculators interface to reach
			// GetEsa2DCalculator.
			Calculator = ((IEP_EsaCalculators)Calculators).GetEsa2DCalculator();
			elemHelper = new T2DElemHelper(Calculator);
		}

		/// <summary>
		/// ElementID arrives as a double and is rounded by Convert.ToInt32, which rounds ties to
		/// even, so 2.5 becomes element 2 and 3.5 becomes 4. Every diagram item must be a
		/// TStructure with "eps" and "sig" convertible to double, otherwise the cast or conversion
		/// throws.
		/// </summary>
		public TStructure Create2DElement(double ElementID, double thickness, double width, IList ConStressStrainDiagram, IList ReinfStressStrainDiagram)
		{
			TStructure tStructure = new TStructure("");
			// Geometry is set first; a non-OK code ends the method before any material or diagram
			// call is made.
			error = Calculator.SetGeomData(Convert.ToInt32(ElementID), thickness, width);
			if (error != eEP_ErrorsCalCDesForces2D.EP_OK_Cal_DCom_Forces_2D)
			{
				tStructure["Result"] = error;
				tStructure["Msg"] = error.ToString();
				return tStructure;
			}
			error = Calculator.InitialiseMaterialDataForElement(Convert.ToInt32(ElementID));
			if (error != eEP_ErrorsCalCDesForces2D.EP_OK_Cal_DCom_Forces_2D)
			{
				tStructure["Result"] = error;
				tStructure["Msg"] = error.ToString();
				return tStructure;
			}
			// Points are passed in list order and the first rejected point's code is returned.
			foreach (TStructure item in ConStressStrainDiagram.Cast<TStructure>())
			{
				// The helper writes its code into error instead of returning it, which is why the
				// check below reads the field.
				SetDiagPointsConcrete(Convert.ToInt32(ElementID), Convert.ToDouble(item["eps"]), Convert.ToDouble(item["sig"]));
				if (error != eEP_ErrorsCalCDesForces2D.EP_OK_Cal_DCom_Forces_2D)
				{
					tStructure["Result"] = error;
					tStructure["Msg"] = error.ToString();
					return tStructure;
				}
			}
			// Reinforcement points are sent only after every concrete point has been accepted.
			foreach (TStructure item2 in ReinfStressStrainDiagram.Cast<TStructure>())
			{
				SetDiagPointsReinforcement(Convert.ToInt32(ElementID), Convert.ToDouble(item2["eps"]), Convert.ToDouble(item2["sig"]));
				if (error != eEP_ErrorsCalCDesForces2D.EP_OK_Cal_DCom_Forces_2D)
				{
					tStructure["Result"] = error;
					tStructure["Msg"] = error.ToString();
					return tStructure;
				}
			}
			// Reaching this point means all setup calls and diagram points succeeded, so this always
			// reports OK.
			tStructure["Result"] = error;
			tStructure["Msg"] = error.ToString();
			return tStructure;
		}

		private void SetDiagPointsConcrete(int ElementID, double eps, double sigma)
		{
			error = Calculator.SetPointOfConcreteDiag(ElementID, eps, sigma);
		}

		private void SetDiagPointsReinforcement(int ElementID, double eps, double sigma)
		{
			error = Calculator.SetPointOfReinforcementDiag(ElementID, eps, sigma);
		}

		/// <summary>
		/// Unlike Create2DElement there is no early stop: every layer is attempted and gets its own
		/// record tagged with its layerIndex, so callers must scan the list for failures. An empty
		/// input gives an empty list, and the error field is not updated.
		/// </summary>
		public List<TStructure> SetLayersOfReinforcementForElement(double ElementID, IList reinflayers)
		{
			List<TStructure> list = new List<TStructure>();
			foreach (TStructure item in reinflayers.Cast<TStructure>())
			{
				TStructure tStructure = new TStructure("");
				// Each item needs layerIndex, verPos, diam, c2cdist, angle and offset; only angle
				// is converted, so 90 degrees is passed as π/2 ≈ 1.5708.
				eEP_ErrorsCalCDesForces2D result = SetLayerOfReinforcementForElement(Convert.ToInt32(ElementID), Convert.ToInt32(item["layerIndex"]), Convert.ToDouble(item["verPos"]), Convert.ToDouble(item["diam"]), Convert.ToDouble(item["c2cdist"]), Convert.ToDouble(item["angle"]) * Math.PI / 180.0, Convert.ToDouble(item["offset"]));
				tStructure["layerIndex"] = item["layerIndex"];
				tStructure["Result"] = result;
				tStructure["Msg"] = result.ToString();
				list.Add(tStructure);
			}
			return list;
		}

		/// <summary>
		/// Returns the toolbox code directly, leaving the shared error field untouched.
		/// </summary>
		private eEP_ErrorsCalCDesForces2D SetLayerOfReinforcementForElement(int ElementID, int reinfLayerID, double verPos, double diam, double c2cdist, double angle, double offsetBar)
		{
			return Calculator.SetLayerOfReinforcement(ElementID, reinfLayerID, verPos, diam, c2cdist, angle, offsetBar);
		}

		public TStructure SetAddDataForDimensationForces(double ElementID, double desAddDataID, double Alpha1lo, double Alpha2lo, double Alpha1up, double Alpha2up, double deltaAlpha, eEP_OptimisationStrategy optstrat)
		{
			int desAddDataID2 = Convert.ToInt32(desAddDataID);
			// All five angles go from degrees to radians, for example deltaAlpha 5 becomes about
			// 0.0873. The ID written back through the out argument is not part of the returned
			// record.
			error = Calculator.SetAddDataForDimensationForces(out desAddDataID2, Convert.ToInt32(ElementID), Alpha1lo * Math.PI / 180.0, Alpha2lo * Math.PI / 180.0, Alpha1up * Math.PI / 180.0, Alpha2up * Math.PI / 180.0, deltaAlpha * Math.PI / 180.0, optstrat);
			return new TStructure("")
			{
				["Result"] = error,
				["Msg"] = error.ToString()
			};
		}

		public TStructure SetCoverOfReinforcementForInnerLeverArmCalc(double desAddDataID, double asLower, double asUpper)
		{
			// Only the ID is converted; both cover values are passed unchanged.
			error = Calculator.SetCoverOfReinforcementForInnerLeverArmCalc(Convert.ToInt32(desAddDataID), asLower, asUpper);
			return new TStructure("")
			{
				["Result"] = error,
				["Msg"] = error.ToString()
			};
		}

		public TStructure SetInnerLeverArm(double desAddDataID, double InnerLeverArm, double InnerLeverArmAbove, double InnerLeverArmUnder)
		{
			// Sets the three lever arms for the given ID; the record carries only the code.
			error = Calculator.SetInnerLeverArm(Convert.ToInt32(desAddDataID), InnerLeverArm, InnerLeverArmAbove, InnerLeverArmUnder);
			return new TStructure("")
			{
				["Result"] = error,
				["Msg"] = error.ToString()
			};
		}

		private SEP_InternalForces2D ConvertForces2D(TStructure forces)
		{
			SEP_InternalForces2D result;
			if (forces.ContainsKey("mx"))
			{
				result.mx = Convert.ToDouble(forces["mx"]);
			}
			else
			{
				result.mx = 0.0;
			}
			if (forces.ContainsKey("my"))
			{
				result.my = Convert.ToDouble(forces["my"]);
			}
			else
			{
				result.my = 0.0;
			}
			if (forces.ContainsKey("mxy"))
			{
				result.mxy = Convert.ToDouble(forces["mxy"]);
			}
			else
			{
				result.mxy = 0.0;
			}
			if (forces.ContainsKey("nx"))
			{
				result.nx = Convert.ToDouble(forces["nx"]);
			}
			else
			{
				result.nx = 0.0;
			}
			if (forces.ContainsKey("ny"))
			{
				result.ny = Convert.ToDouble(forces["ny"]);
			}
			else
			{
				result.ny = 0.0;
			}
			if (forces.ContainsKey("nxy"))
			{
				result.nxy = Convert.ToDouble(forces["nxy"]);
			}
			else
			{
				result.nxy = 0.0;
			}
			if (forces.ContainsKey("vx"))
			{
				result.vx = Convert.ToDouble(forces["vx"]);
			}
			else
			{
				result.vx = 0.0;
			}
			if (forces.ContainsKey("vy"))
			{
				result.vy = Convert.ToDouble(forces["vy"]);
			}
			else
			{
				result.vy = 0.0;
			}
			return result;
		}

		/// <summary>
		/// Creates the design-force calculator with all angles converted to radians, then sets the
		/// three lever arms. If creation fails the lever arms are not set and the creation code is
		/// returned.
		/// </summary>
		public TStructure CreateCalculatorForComputationDesignForces(double calcIndex, double thickness, double Alpha1lo, double Alpha2lo, double Alpha1up, double Alpha2up, double InnerLeverArm, double InnerLeverArmAbove, double InnerLeverArmUnder, double Delta_alpha, eEP_OptimisationStrategy strat)
		{
			int desAddDataID = 0;
			TStructure tStructure = new TStructure("");
			error = Calculator.CreateCalculatorForCompDesignForces(Convert.ToInt32(calcIndex), thickness, Alpha1lo * Math.PI / 180.0, Alpha2lo * Math.PI / 180.0, Alpha1up * Math.PI / 180.0, Alpha2up * Math.PI / 180.0, Delta_alpha * Math.PI / 180.0, strat, out desAddDataID);
			if (error != eEP_ErrorsCalCDesForces2D.EP_OK_Cal_DCom_Forces_2D)
			{
				tStructure["Result"] = error;
				tStructure["Msg"] = error.ToString();
				return tStructure;
			}
			// The lever arms are set under calcIndex; the ID written to desAddDataID is not used.
			error = Calculator.SetInnerLeverArm(Convert.ToInt32(calcIndex), InnerLeverArm, InnerLeverArmAbove, InnerLeverArmUnder);
			tStructure["Result"] = error;
			tStructure["Msg"] = error.ToString();
			return tStructure;
		}

		/// <summary>
		/// Reads the listed components from forces with zero defaults, and returns the toolbox's
		/// nx, ny and nxy for the given surface together with the code.
		/// </summary>
		public TStructure SurfaceNormalForces2D(double desAddDataID, eEP_SurfaceType surface, TStructure forces)
		{
			double nx = 0.0;
			double ny = 0.0;
			double nxy = 0.0;
			IEP_Esa2DCalculator calculator = Calculator;
			int input = Convert.ToInt32(desAddDataID);
			eEP_SurfaceType inSurface = surface;
			SEP_InternalForces2D forces2 = ConvertForces2D(forces);
			error = calculator.SurfaceNormalForces2D(input, inSurface, ref forces2, out nx, out ny, out nxy);
			return new TStructure("")
			{
				["nx"] = nx,
				["ny"] = ny,
				["nxy"] = nxy,
				["Result"] = error,
				["Msg"] = error.ToString()
			};
		}

		/// <summary>
		/// The ref arguments are local copies, so anything the toolbox writes back into them is not
		/// returned; only n1, n2 and the code are.
		/// </summary>
		public TStructure SurfacePrincipalForces2D(double desAddDataID, eEP_SurfaceType surface, double surfaceNx, double surfaceNy, double surfaceNxy)
		{
			double n = 0.0;
			double n2 = 0.0;
			IEP_Esa2DCalculator calculator = Calculator;
			int input = Convert.ToInt32(desAddDataID);
			eEP_SurfaceType inSurface = surface;
			double inNx = surfaceNx;
			double inNy = surfaceNy;
			double inNxy = surfaceNxy;
			error = calculator.SurfacePrincipalForces2D(input, inSurface, ref inNx, ref inNy, ref inNxy, out n, out n2);
			return new TStructure("")
			{
				["n1"] = n,
				["n2"] = n2,
				["Result"] = error,
				["Msg"] = error.ToString()
			};
		}

		/// <summary>
		/// Returns the toolbox angle in degrees, for example π/4 rad becomes 45. The code goes only
		/// to error, so a failed call is told apart from a real angle only by reading that field.
		/// </summary>
		public double FirstPrincipalSurfaceForceAngle2D(double desAddDataID, eEP_SurfaceType surface, double surfaceNx, double surfaceNy, double surfaceNxy)
		{
			double alpha = 0.0;
			IEP_Esa2DCalculator calculator = Calculator;
			int input = Convert.ToInt32(desAddDataID);
			eEP_SurfaceType inSurface = surface;
			double inNx = surfaceNx;
			double inNy = surfaceNy;
			double inNxy = surfaceNxy;
			error = calculator.FirstPrincipalSurfaceForceAngle2D(input, inSurface, ref inNx, ref inNy, ref inNxy, out alpha);
			return alpha * 180.0 / Math.PI;
		}

		/// <summary>
		/// Starts at EP_SS_Count and resets to it on any non-OK code, so EP_SS_Count is what a
		/// caller sees when the call fails.
		/// </summary>
		public eEP_StressState StateOfStress2D(double desAddDataID, eEP_SurfaceType surface, double surfaceN1, double surfaceN2)
		{
			eEP_StressState result = eEP_StressState.EP_SS_Count;
			IEP_Esa2DCalculator calculator = Calculator;
			int input = Convert.ToInt32(desAddDataID);
			eEP_SurfaceType inSurface = surface;
			double inN = surfaceN1;
			double inN2 = surfaceN2;
			error = calculator.StateOfStress2D(input, inSurface, ref inN, ref inN2, out result);
			if (error != eEP_ErrorsCalCDesForces2D.EP_OK_Cal_DCom_Forces_2D)
			{
				result = eEP_StressState.EP_SS_Count;
			}
			return result;
		}

		/// <summary>
		/// Gives the strut angle in degrees from the converted forces; as with the principal angle,
		/// the code is left only in error.
		/// </summary>
		public double ConcreteStrutAngle2D(double desAddDataID, eEP_SurfaceType surface, TStructure forces)
		{
			double alpha = 0.0;
			IEP_Esa2DCalculator calculator = Calculator;
			int input = Convert.ToInt32(desAddDataID);
			eEP_SurfaceType inSurface = surface;
			SEP_InternalForces2D inForces = ConvertForces2D(forces);
			error = calculator.ConcreteStrutAngle2D(input, inSurface, ref inForces, out alpha);
			return alpha * 180.0 / Math.PI;
		}

		/// <summary>
		/// Returns ns1, ns2 and nsCon for the chosen surface, computed by the toolbox from the
		/// converted forces.
		/// </summary>
		public TStructure SurfaceRecalForce2D(double desAddDataID, eEP_SurfaceType surface, TStructure forces)
		{
			double inOut_ns = 0.0;
			double inOut_ns2 = 0.0;
			double inOut_nsCon = 0.0;
			IEP_Esa2DCalculator calculator = Calculator;
			int input = Convert.ToInt32(desAddDataID);
			eEP_SurfaceType inSurface = surface;
			SEP_InternalForces2D forces2 = ConvertForces2D(forces);
			error = calculator.SurfaceRecalForce2D(input, inSurface, ref forces2, out inOut_ns, out inOut_ns2, out inOut_nsCon);
			return new TStructure("")
			{
				["ns1"] = inOut_ns,
				["ns2"] = inOut_ns2,
				["nsCon"] = inOut_nsCon,
				["Result"] = error,
				["Msg"] = error.ToString()
			};
		}

		/// <summary>
		/// Same shape as SurfaceRecalForce2D, but every output key ends in "v": ns1v, ns2v and
		/// nsConv.
		/// </summary>
		public TStructure SurfaceRecalVirtForces2D(double desAddDataID, eEP_SurfaceType surface, TStructure forces)
		{
			double inOut_ns1v = 0.0;
			double inOut_ns2v = 0.0;
			double inOut_nsConv = 0.0;
			IEP_Esa2DCalculator calculator = Calculator;
			int input = Convert.ToInt32(desAddDataID);
			eEP_SurfaceType inSurface = surface;
			SEP_InternalForces2D forces2 = ConvertForces2D(forces);
			error = calculator.SurfaceRecalVirtForces2D(input, inSurface, ref forces2, out inOut_ns1v, out inOut_ns2v, out inOut_nsConv);
			return new TStructure("")
			{
				["ns1v"] = inOut_ns1v,
				["ns2v"] = inOut_ns2v,
				["nsConv"] = inOut_nsConv,
				["Result"] = error,
				["Msg"] = error.ToString()
			};
		}

		/// <summary>
		/// This and the next two methods take the same inputs and return the same keys, ncen and
		/// mcen, so only the method called tells which variant the values belong to.
		/// </summary>
		public TStructure DimensionalForces2D_1(double desAddDataID, eEP_SurfaceType surface, TStructure forces)
		{
			double ncen = 0.0;
			double mcen = 0.0;
			IEP_Esa2DCalculator calculator = Calculator;
			int input = Convert.ToInt32(desAddDataID);
			eEP_SurfaceType inSurface = surface;
			SEP_InternalForces2D inForces = ConvertForces2D(forces);
			error = calculator.DimensionalForces2D_1(input, inSurface, ref inForces, out ncen, out mcen);
			return new TStructure("")
			{
				["ncen"] = ncen,
				["mcen"] = mcen,
				["Result"] = error,
				["Msg"] = error.ToString()
			};
		}

		public TStructure DimensionalForces2D_2(double desAddDataID, eEP_SurfaceType surface, TStructure forces)
		{
			double ncen = 0.0;
			double mcen = 0.0;
			IEP_Esa2DCalculator calculator = Calculator;
			int input = Convert.ToInt32(desAddDataID);
			eEP_SurfaceType inSurface = surface;
			SEP_InternalForces2D inForces = ConvertForces2D(forces);
			error = calculator.DimensionalForces2D_2(input, inSurface, ref inForces, out ncen, out mcen);
			return new TStructure("")
			{
				["ncen"] = ncen,
				["mcen"] = mcen,
				["Result"] = error,
				["Msg"] = error.ToString()
			};
		}

		/// <summary>
		/// The third variant, again returning only ncen, mcen and the code.
		/// </summary>
		public TStructure DimensionalForces2D_Con(double desAddDataID, eEP_SurfaceType surface, TStructure forces)
		{
			double ncen = 0.0;
			double mcen = 0.0;
			IEP_Esa2DCalculator calculator = Calculator;
			int input = Convert.ToInt32(desAddDataID);
			eEP_SurfaceType inSurface = surface;
			SEP_InternalForces2D inForces = ConvertForces2D(forces);
			error = calculator.DimensionalForces2D_Con(input, inSurface, ref inForces, out ncen, out mcen);
			return new TStructure("")
			{
				["ncen"] = ncen,
				["mcen"] = mcen,
				["Result"] = error,
				["Msg"] = error.ToString()
			};
		}

		public TStructure CreateCssFrom2Delement(double ElementID, double CssId, double angle)
		{
			// The toolbox takes the angle in radians before the cross-section ID, the reverse of
			// this method's parameter order.
			error = Calculator.CreateCSOnElementInDirection(Convert.ToInt32(ElementID), angle * Math.PI / 180.0, Convert.ToInt32(CssId));
			return new TStructure("")
			{
				["Result"] = error,
				["Msg"] = error.ToString()
			};
		}

		/// <summary>
		/// This and the next two methods share one shape: converted forces in, one lever arm out
		/// under the key "innerLeverArm".
		/// </summary>
		public TStructure InnerLeverArm2D(double desAddDataID, TStructure forces)
		{
			double innerLeverArm = 0.0;
			SEP_InternalForces2D forces2 = ConvertForces2D(forces);
			IEP_Esa2DCalculator calculator = Calculator;
			int input = Convert.ToInt32(desAddDataID);
			SEP_InternalForces2D inForces = forces2;
			error = calculator.GetInnerLeverArm2D(input, ref inForces, out innerLeverArm);
			return new TStructure("")
			{
				["innerLeverArm"] = innerLeverArm,
				["Result"] = error,
				["Msg"] = error.ToString()
			};
		}

		/// <summary>
		/// Above-center lever arm; the record uses the same key as InnerLeverArm2D.
		/// </summary>
		public TStructure GetInnerLeverArmAboveCenter2D(double desAddDataID, TStructure forces)
		{
			double innerLeverArm = 0.0;
			SEP_InternalForces2D forces2 = ConvertForces2D(forces);
			IEP_Esa2DCalculator calculator = Calculator;
			int input = Convert.ToInt32(desAddDataID);
			SEP_InternalForces2D inForces = forces2;
			error = calculator.GetInnerLeverArmAboveCenter2D(input, ref inForces, out innerLeverArm);
			return new TStructure("")
			{
				["innerLeverArm"] = innerLeverArm,
				["Result"] = error,
				["Msg"] = error.ToString()
			};
		}

		/// <summary>
		/// Under-center lever arm, again stored under "innerLeverArm".
		/// </summary>
		public TStructure InnerLeverArmUnderCenter2D(double desAddDataID, TStructure forces)
		{
			double innerLeverArm = 0.0;
			SEP_InternalForces2D forces2 = ConvertForces2D(forces);
			IEP_Esa2DCalculator calculator = Calculator;
			int input = Convert.ToInt32(desAddDataID);
			SEP_InternalForces2D inForces = forces2;
			error = calculator.GetInnerLeverUnderCenterArm2D(input, ref inForces, out innerLeverArm);
			return new TStructure("")
			{
				["innerLeverArm"] = innerLeverArm,
				["Result"] = error,
				["Msg"] = error.ToString()
			};
		}

		/// <summary>
		/// Reads the recalculated layer for a direction given in degrees; nbarscor comes back as an
		/// int and every other output as a double.
		/// </summary>
		public TStructure RecalculationReinfLayer2D(double ElementID, double dirAngle, double reinfLayerID)
		{
			double diameter = 0.0;
			double area = 0.0;
			double numbars = 0.0;
			double dist = 0.0;
			double as1cor = 0.0;
			double offsetbar = 0.0;
			double verPos = 0.0;
			double corrCoeff = 0.0;
			int nbarscor = 0;
			error = Calculator.GetDataFromRecalculatedLayer(Convert.ToInt32(ElementID), Convert.ToInt32(reinfLayerID), dirAngle * Math.PI / 180.0, out diameter, out area, out numbars, out dist, out nbarscor, out as1cor, out offsetbar, out verPos, out corrCoeff);
			return new TStructure("")
			{
				["diameter"] = diameter,
				["area"] = area,
				["numbars"] = numbars,
				["dist"] = dist,
				["nbarscor"] = nbarscor,
				["as1cor"] = as1cor,
				["offsetbar"] = offsetbar,
				["verPos"] = verPos,
				["corrCoeff"] = corrCoeff,
				["Result"] = error,
				["Msg"] = error.ToString()
			};
		}

		/// <summary>
		/// Returns the toolbox count; the code is kept only in error.
		/// </summary>
		public int CountReinfLayer2D(double ElementID)
		{
			error = Calculator.GetNumberOfLayersOnElement(Convert.ToInt32(ElementID), out var count);
			return count;
		}

		/// <summary>
		/// Counts bars in a direction given in degrees; the code is kept only in error.
		/// </summary>
		public int CountSingleBars(double ElementID, double angle)
		{
			int count = 0;
			error = Calculator.GetNumberOfReinfBarsOnElementInDirection(Convert.ToInt32(ElementID), angle * Math.PI / 180.0, out count);
			return count;
		}

		public TStructure OneSinleBarFromReinfLayer2D(double ElementID, double angle, double barIndex)
		{
			double diameter = 0.0;
			double y = 0.0;
			double z = 0.0;
			double as1cor = 0.0;
			error = Calculator.GetReinforcementBar(Convert.ToInt32(ElementID), Convert.ToInt32(barIndex), out diameter, out y, out z, out as1cor);
			// barIndex is echoed back as the double the caller passed, not as the converted int.
			return new TStructure("")
			{
				["barIndex"] = barIndex,
				["y"] = y,
				["z"] = z,
				["diameter"] = diameter,
				["as1cor"] = as1cor,
				["Result"] = error,
				["Msg"] = error.ToString()
			};
		}

		/// <summary>
		/// Counts the bars in the direction, then reads indices 0 to count-1, so a count of 3 gives
		/// records with barIndex 0, 1 and 2. If the count call fails, a record holding only Result
		/// and Msg is added first and the loop still runs over whatever count holds. Each bar
		/// record carries its own code.
		/// </summary>
		public List<TStructure> ArraySingleBarsFromReinfLayer2D(double ElementID, double dirAngle)
		{
			List<TStructure> list = new List<TStructure>();
			int count = 0;
			error = Calculator.GetNumberOfReinfBarsOnElementInDirection(Convert.ToInt32(ElementID), dirAngle * Math.PI / 180.0, out count);
			if (error != eEP_ErrorsCalCDesForces2D.EP_OK_Cal_DCom_Forces_2D)
			{
				TStructure tStructure = new TStructure("");
				tStructure["Result"] = error;
				tStructure["Msg"] = error.ToString();
				list.Add(tStructure);
			}
			double diameter = 0.0;
			double y = 0.0;
			double z = 0.0;
			double as1cor = 0.0;
			for (int i = 0; i < count; i++)
			{
				// Bars are read by element and index only; the direction enters through the count
				// above.
				error = Calculator.GetReinforcementBar(Convert.ToInt32(ElementID), i, out diameter, out y, out z, out as1cor);
				TStructure tStructure2 = new TStructure("");
				tStructure2["barIndex"] = i;
				tStructure2["y"] = y;
				tStructure2["z"] = z;
				tStructure2["diameter"] = diameter;
				tStructure2["as1cor"] = as1cor;
				tStructure2["Result"] = error;
				tStructure2["Msg"] = error.ToString();
				list.Add(tStructure2);
			}
			return list;
		}

		public void SetUserValueOfAngleOfConcStrut4Surf(double desAddDataID, eEP_SurfaceType surf, double angle)
		{
			// The toolbox call returns no result code.
			Calculator.SetConcreteStrutAngleForSurface(Convert.ToInt32(desAddDataID), surf, angle * Math.PI / 180.0);
		}
	}
}
