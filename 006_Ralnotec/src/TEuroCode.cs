/*
 * Classifies steel cross sections and picks buckling curves from a geometry structure keyed by
 * FormCode. Both classification methods scale every width-to-thickness limit by e = sqrt(235e6 /
 * fy), so fy is in pascals. They return the first of classes 1 to 3 whose limits all hold, 4 when
 * none do, and 0 for undefined or unhandled shapes. SteelSectionBucklingCoeff chooses curve
 * letters for each shape and passes them to GetBucklingResult. That method swaps in the
 * high-strength letters when fy is at or above 460e6 and attaches the imperfection factor for each
 * axis.
 */
using System;

namespace Ralnotec
{
	[IsConst]
	public class TEuroCode
	{ 
		/// <summary>
		/// Example: fy = 355e6 gives e = sqrt(0.662) ≈ 0.814, so the class-1 web limit 72e is about
		/// 58.6 and the flange limit 9e about 7.3.
		/// </summary>
		public int SteelSectionBendingClass(TStructure Geometry, double fy)
		{
			// Accepts either the geometry itself or a structure that holds it under "Geometry".
			if (!Geometry.ContainsKey("FormCode"))
			{
				Geometry = Geometry["Geometry"] as TStructure;
			}
			if (!Geometry.ContainsKey("FormCode"))
			{
				throw new Exception("Cross section geometry properties not found.");
			}
			eFormCodes FC = (eFormCodes)Convert.ToInt32(Geometry["FormCode"]);
			double e = Math.Sqrt(235e6 / fy);
			object hValue;
			if (!Geometry.TryGetValue("h", out hValue))
				Geometry.TryGetValue("H", out hValue);
			object bValue;
			if (!Geometry.TryGetValue("b", out bValue))
				Geometry.TryGetValue("B", out bValue);
			object tValue;
			if (!Geometry.TryGetValue("t", out tValue))
				Geometry.TryGetValue("tf", out tValue);
			object sValue;
			if (!Geometry.TryGetValue("s", out sValue))
				Geometry.TryGetValue("tw", out sValue);
			switch (FC)
			{
				case eFormCodes.Undefined:
					return 0;
				// The web ratio is the clear web depth between the flanges and root radii, divided
				// by web thickness. The flange ratio is the outstand of half the flange beyond web
				// and radius, divided by flange thickness. Example: h 0.3, b 0.15, t 0.0107, s
				// 0.0071, r 0.015 give a web ratio of (0.3-0.0214-0.03)/0.0071 ≈ 35.0 and a flange
				// ratio of ((0.15-0.0071)/2-0.015)/0.0107 ≈ 5.3, which is class 1 at e = 1.
				case eFormCodes.eFC_i:
					{
						object rValue;
						if (!Geometry.TryGetValue("r", out rValue))
							Geometry.TryGetValue("r1", out rValue);
						double h = Convert.ToDouble(hValue);
						double b = Convert.ToDouble(bValue);
						double t = Convert.ToDouble(tValue);
						double s = Convert.ToDouble(sValue);
						double r = Convert.ToDouble(rValue);
						double webRatio = (h - 2.0 * t - 2.0 * r) / s;
						double flangeRatio = ((b - s) / 2.0 - r) / t;
						// The checks run from class 1 upward, so the lowest class whose two limits
						// both hold is returned.
						if (webRatio <= 72.0 * e && flangeRatio <= 9.0 * e)
						{
							return 1;
						}
						if (webRatio <= 83.0 * e && flangeRatio <= 10.0 * e)
						{
							return 2;
						}
						if (webRatio <= 124.0 * e && flangeRatio <= 14.0 * e)
						{
							return 3;
						}
						return 4;
					}
				// The diameter-to-thickness ratio is limited by e squared, not e; at fy 355e6,
				// class 1 needs d/w ≤ 50 · 0.662 ≈ 33.1.
				case eFormCodes.eFC_tube:
					{
						object dValue;
						if (!Geometry.TryGetValue("d", out dValue))
							Geometry.TryGetValue("H", out dValue);
						object wValue;
						if (!Geometry.TryGetValue("w", out wValue))
							Geometry.TryGetValue("tw", out wValue);
						double d = Convert.ToDouble(dValue);
						double w = Convert.ToDouble(wValue);
						double ratio = d / w;
						if (ratio <= 50.0 * e * e)
						{
							return 1;
						}
						if (ratio <= 70.0 * e * e)
						{
							return 2;
						}
						if (ratio <= 90.0 * e * e)
						{
							return 3;
						}
						return 4;
					}
				case eFormCodes.eFC_channel:
					{
						object rValue;
						if (!Geometry.TryGetValue("r", out rValue))
							Geometry.TryGetValue("r1", out rValue);
						double h = Convert.ToDouble(hValue);
						double b = Convert.ToDouble(bValue);
						double s = Convert.ToDouble(sValue);
						double t = Convert.ToDouble(tValue);
						double r = Convert.ToDouble(rValue);
						double webRatio = (h - 2.0 * t - 2.0 * r) / s;
						// The channel flange has a single outstand: the full width less the web
						// and the radius.
						double flangeRatio = (b - s - r) / t;
						if (webRatio <= 72.0 * e && flangeRatio <= 9.0 * e)
						{
							return 1;
						}
						if (webRatio <= 83.0 * e && flangeRatio <= 10.0 * e)
						{
							return 2;
						}
						if (webRatio <= 124.0 * e && flangeRatio <= 14.0 * e)
						{
							return 3;
						}
						return 4;
					}
				case eFormCodes.eFC_hollow:
					{
						object rValue;
						// Here the radius is read only from r1, and the wall thickness s stands
						// for both walls in both ratios.
						Geometry.TryGetValue("r1", out rValue);
						double h = Convert.ToDouble(hValue);
						double b = Convert.ToDouble(bValue);
						double s = Convert.ToDouble(sValue);
						double r = Convert.ToDouble(rValue);
						double webRatio = (h - 2.0 * s - 2.0 * r) / s;
						// The flange walls of a hollow section use the limits 33e, 38e and 42e
						// instead of the outstand limits used for the other shapes.
						double flangeRatio = (b - 2.0 * s - 2.0 * r) / s;
						if (webRatio <= 72.0 * e && flangeRatio <= 33.0 * e)
						{
							return 1;
						}
						if (webRatio <= 83.0 * e && flangeRatio <= 38.0 * e)
						{
							return 2;
						}
						if (webRatio <= 124.0 * e && flangeRatio <= 42.0 * e)
						{
							return 3;
						}
						return 4;
					}
				case eFormCodes.eFC_angle:
					{
						object rValue;
						if (!Geometry.TryGetValue("r", out rValue))
							Geometry.TryGetValue("r1", out rValue);
						double h = Convert.ToDouble(hValue);
						double b = Convert.ToDouble(bValue);
						double t = Convert.ToDouble(tValue);
						double r = Convert.ToDouble(rValue);
						// Only the leg h is checked here; b enters only the extra check below.
						double ratio = (h - t - r) / t;
						if (ratio <= 9.0 * e)
						{
							return 1;
						}
						if (ratio <= 10.0 * e)
						{
							return 2;
						}
						if (ratio <= 14.0 * e)
						{
							return 3;
						}
						// A leg beyond the 14e limit is still class 3 when h/t stays below 15e and
						// (b + h)/(2t) is at most 11.5e.
						if (h / t < 15.0 * e && (b + h) / (2.0 * t) <= 11.5 * e)
						{
							return 3;
						}
						return 4;
					}
				case eFormCodes.eFC_t:
					{
						object rValue;
						if (!Geometry.TryGetValue("r", out rValue))
							Geometry.TryGetValue("r1", out rValue);
						double h = Convert.ToDouble(hValue);
						double b = Convert.ToDouble(bValue);
						double s = Convert.ToDouble(sValue);
						double t = Convert.ToDouble(tValue);
						double r = Convert.ToDouble(rValue);
						double webRatio = (h - 2.0 * t - 2.0 * r) / s;
						double flangeRatio = ((b - s) / 2.0 - r) / t;
						if (webRatio <= 72.0 * e && flangeRatio <= 9.0 * e)
						{
							return 1;
						}
						if (webRatio <= 83.0 * e && flangeRatio <= 10.0 * e)
						{
							return 2;
						}
						if (webRatio <= 124.0 * e && flangeRatio <= 14.0 * e)
						{
							return 3;
						}
						return 4;
					}
				// A solid circle is always reported as class 1, whatever its size.
				case eFormCodes.eFC_circle:
					return 1;
				// Form codes not listed, such as eFC_rect, give 0.
				default:
					return 0;
			}
		}

		/// <summary>
		/// Uses the same lookups and case structure as the bending classification, but the web
		/// limits are 33e, 38e and 42e. The flange, tube, angle and circle rules are unchanged.
		/// Example: at e = 1 the web ratio 35.0 from the I-section example is class 2 here, but
		/// class 1 in bending.
		/// </summary>
		public int SteelSectionPressureClass(TStructure Geometry, double fy)
		{
			if (!Geometry.ContainsKey("FormCode"))
			{
				Geometry = Geometry["Geometry"] as TStructure;
			}
			if (!Geometry.ContainsKey("FormCode"))
			{
				throw new Exception("Cross section geometry properties not found.");
			}
			eFormCodes FC = (eFormCodes)Convert.ToInt32(Geometry["FormCode"]);
			double e = Math.Sqrt(235e6 / fy);
			object hValue;
			if (!Geometry.TryGetValue("h", out hValue))
				Geometry.TryGetValue("H", out hValue);
			object bValue;
			if (!Geometry.TryGetValue("b", out bValue))
				Geometry.TryGetValue("B", out bValue);
			object tValue;
			if (!Geometry.TryGetValue("t", out tValue))
				Geometry.TryGetValue("tf", out tValue);
			object sValue;
			if (!Geometry.TryGetValue("s", out sValue))
				Geometry.TryGetValue("tw", out sValue);
			switch (FC)
			{
				case eFormCodes.Undefined:
					return 0;
				case eFormCodes.eFC_i:
					{
						object rValue;
						if (!Geometry.TryGetValue("r", out rValue))
							Geometry.TryGetValue("r1", out rValue);
						double h = Convert.ToDouble(hValue);
						double b = Convert.ToDouble(bValue);
						double t = Convert.ToDouble(tValue);
						double s = Convert.ToDouble(sValue);
						double r = Convert.ToDouble(rValue);
						double webRatio = (h - 2.0 * t - 2.0 * r) / s;
						double flangeRatio = ((b - s) / 2.0 - r) / t;
						if (webRatio <= 33.0 * e && flangeRatio <= 9.0 * e)
						{
							return 1;
						}
						if (webRatio <= 38.0 * e && flangeRatio <= 10.0 * e)
						{
							return 2;
						}
						if (webRatio <= 42.0 * e && flangeRatio <= 14.0 * e)
						{
							return 3;
						}
						return 4;
					}
				case eFormCodes.eFC_tube:
					{
						object dValue;
						if (!Geometry.TryGetValue("d", out dValue))
							Geometry.TryGetValue("H", out dValue);
						object wValue;
						if (!Geometry.TryGetValue("w", out wValue))
							Geometry.TryGetValue("tw", out wValue);
						double d = Convert.ToDouble(dValue);
						double w = Convert.ToDouble(wValue);
						double ratio = d / w;
						if (ratio <= 50.0 * e * e)
						{
							return 1;
						}
						if (ratio <= 70.0 * e * e)
						{
							return 2;
						}
						if (ratio <= 90.0 * e * e)
						{
							return 3;
						}
						return 4;
					}
				case eFormCodes.eFC_channel:
					{
						object rValue;
						if (!Geometry.TryGetValue("r", out rValue))
							Geometry.TryGetValue("r1", out rValue);
						double h = Convert.ToDouble(hValue);
						double b = Convert.ToDouble(bValue);
						double s = Convert.ToDouble(sValue);
						double t = Convert.ToDouble(tValue);
						double r = Convert.ToDouble(rValue);
						double webRatio = (h - 2.0 * t - 2.0 * r) / s;
						double flangeRatio = (b - s - r) / t;
						if (webRatio <= 33.0 * e && flangeRatio <= 9.0 * e)
						{
							return 1;
						}
						if (webRatio <= 38.0 * e && flangeRatio <= 10.0 * e)
						{
							return 2;
						}
						if (webRatio <= 42.0 * e && flangeRatio <= 14.0 * e)
						{
							return 3;
						}
						return 4;
					}
				case eFormCodes.eFC_hollow:
					{
						object rValue;
						if (!Geometry.TryGetValue("r", out rValue))
							Geometry.TryGetValue("r1", out rValue);
						double h = Convert.ToDouble(hValue);
						double s = Convert.ToDouble(sValue);
						double r = Convert.ToDouble(rValue);
						// For hollow sections only the h walls are checked, with the same fallback
						// from r to r1 as the other shapes.
						double ratio = (h - 2.0 * s - 2.0 * r) / s;
						if (ratio <= 33.0 * e)
						{
							return 1;
						}
						if (ratio <= 38.0 * e)
						{
							return 2;
						}
						if (ratio <= 42.0 * e)
						{
							return 3;
						}
						return 4;
					}
				case eFormCodes.eFC_angle:
					{
						object rValue;
						if (!Geometry.TryGetValue("r", out rValue))
							Geometry.TryGetValue("r1", out rValue);
						double h = Convert.ToDouble(hValue);
						double b = Convert.ToDouble(bValue);
						double t = Convert.ToDouble(tValue);
						double r = Convert.ToDouble(rValue);
						double ratio = (h - t - r) / t;
						if (ratio <= 9.0 * e)
						{
							return 1;
						}
						if (ratio <= 10.0 * e)
						{
							return 2;
						}
						if (ratio <= 14.0 * e)
						{
							return 3;
						}
						if (h / t < 15.0 * e && (b + h) / (2.0 * t) <= 11.5 * e)
						{
							return 3;
						}
						return 4;
					}
				case eFormCodes.eFC_t:
					{
						object rValue;
						if (!Geometry.TryGetValue("r", out rValue))
							Geometry.TryGetValue("r1", out rValue);
						double h = Convert.ToDouble(hValue);
						double b = Convert.ToDouble(bValue);
						double s = Convert.ToDouble(sValue);
						double t = Convert.ToDouble(tValue);
						double r = Convert.ToDouble(rValue);
						double webRatio = (h - 2.0 * t - 2.0 * r) / s;
						double flangeRatio = ((b - s) / 2.0 - r) / t;
						if (webRatio <= 33.0 * e && flangeRatio <= 9.0 * e)
						{
							return 1;
						}
						if (webRatio <= 38.0 * e && flangeRatio <= 10.0 * e)
						{
							return 2;
						}
						if (webRatio <= 42.0 * e && flangeRatio <= 14.0 * e)
						{
							return 3;
						}
						return 4;
					}
				case eFormCodes.eFC_circle:
					return 1;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Unlike the classification methods, this one needs the geometry under CS["Geometry"]. An
		/// unsupported form code throws NotSupportedException.
		/// </summary>
		public TStructure SteelSectionBucklingCoeff(TStructure CS, double fy)
		{
			TStructure geometry = CS["Geometry"] as TStructure;
			switch ((eFormCodes)Convert.ToInt32(geometry["FormCode"]))
			{
				case eFormCodes.eFC_i:
					{
						object hValue;
						if (!geometry.TryGetValue("h", out hValue))
							geometry.TryGetValue("H", out hValue);
						object bValue;
						if (!geometry.TryGetValue("b", out bValue))
							geometry.TryGetValue("B", out bValue);
						object tValue;
						if (!geometry.TryGetValue("t", out tValue))
							geometry.TryGetValue("tf", out tValue);
						double h = Convert.ToDouble(hValue);
						double b = Convert.ToDouble(bValue);
						double t = Convert.ToDouble(tValue);
						if (h / b > 1.2)
						{
							if (t < 0.04)
							{
								return GetBucklingResult(fy, "a", "b", "a0", "a0");
							}
							if (t <= 0.1)
							{
								return GetBucklingResult(fy, "b", "c", "a", "a");
							}
							throw new ArgumentException();
						}
						if (t <= 0.1)
						{
							return GetBucklingResult(fy, "b", "c", "a", "a");
						}
						return GetBucklingResult(fy, "d", "d", "c", "c");
					}
				case eFormCodes.eFC_tube:
					// A Chars.Fabrication value of 0 selects curve a on both axes (a0 when fy is
					// 460e6 or more); any other value selects c.
					if (Convert.ToInt32(CS["Chars.Fabrication", false]) == 0)
					{
						return GetBucklingResult(fy, "a", "a", "a0", "a0");
					}
					return GetBucklingResult(fy, "c", "c", "c", "c");
				case eFormCodes.eFC_hollow:
					if (Convert.ToInt32(CS["Chars.Fabrication", false]) == 0)
					{
						return GetBucklingResult(fy, "a", "a", "a0", "a0");
					}
					return GetBucklingResult(fy, "c", "c", "c", "c");
				case eFormCodes.eFC_channel:
					return GetBucklingResult(fy, "c", "c", "c", "c");
				case eFormCodes.eFC_t:
					return GetBucklingResult(fy, "c", "c", "c", "c");
				case eFormCodes.eFC_rect:
					return GetBucklingResult(fy, "c", "c", "c", "c");
				case eFormCodes.eFC_circle:
					return GetBucklingResult(fy, "c", "c", "c", "c");
				case eFormCodes.eFC_angle:
					return GetBucklingResult(fy, "b", "b", "b", "b");
				default:
					throw new NotSupportedException();
			}
		}

		private TStructure GetBucklingResult(double fy, string CurveY, string CurveZ, string CurveY460, string CurveZ460)
		{
			if (fy >= 460e6)
			{
				CurveY = CurveY460;
				CurveZ = CurveZ460;
			}
			TStructure result = new TStructure("BucklingCoeff");
			result["Cy"] = CurveY;
			// Each letter maps to its imperfection factor, stored under αy or αz next to the
			// letter in Cy or Cz. Any other letter throws ArgumentException.
			switch (CurveY)
			{
				case "a0":
					result["αy"] = 0.13;
					break;
				case "a":
					result["αy"] = 0.21;
					break;
				case "b":
					result["αy"] = 0.34;
					break;
				case "c":
					result["αy"] = 0.49;
					break;
				case "d":
					result["αy"] = 0.76;
					break;
				default:
					throw new ArgumentException();
			}
			result["Cz"] = CurveZ;
			switch (CurveZ)
			{
				case "a0":
					result["αz"] = 0.13;
					break;
				case "a":
					result["αz"] = 0.21;
					break;
				case "b":
					result["αz"] = 0.34;
					break;
				case "c":
					result["αz"] = 0.49;
					break;
				case "d":
					result["αz"] = 0.76;
					break;
				default:
					throw new ArgumentException();
			}
			return result;
		}
	}
}
