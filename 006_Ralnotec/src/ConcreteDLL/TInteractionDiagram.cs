using Ralnotec.ConcreteDLL.Utils;
using Interop.EP_ConcreteToolboxLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Ralnotec.ConcreteDLL
{
    /// <summary>
    /// Thin wrapper over the toolbox interaction-diagram calculator. Every ID arrives as a double
    /// and goes through Convert.ToInt32, which rounds to the nearest integer with ties to even, so
    /// 2.5 becomes 2 and 3.5 becomes 4. Every angle arrives in degrees and is converted to radians
    /// before it reaches the calculator.
    /// </summary>
    [IsConstAttribute]
    public class TInteractionDiagram
    {
        internal EP_InteractionDiagram Calculator;
        /// <summary>
        /// The calculator is fetched once here, and every later call on this instance goes to that
        /// same object.
        /// </summary>
        public TInteractionDiagram(EP_EsaCalculators Calculators)
        {
            Calculator = Calculators.GetInteractionDiagram();
        }

        /// <summary>
        /// Resets the additional-data set first, then sets the point count per cut and the number
        /// of 3D cuts. Calling it again for the same ID starts from the reset state.
        /// </summary>
        public void SetIntDiagramAddData(double IntDiagAddDataID, double numberOfPoints, double numberOfVerticalDiagram)
        {
            // This must come before the two setters below. Called after them, it would run after
            // the counts had been stored.
            Calculator.InitialiseInteractionDiagramAddData(Convert.ToInt32(IntDiagAddDataID));
            Calculator.SetNumberOfPointInDiagramCut(Convert.ToInt32(IntDiagAddDataID), Convert.ToInt32(numberOfPoints));
            Calculator.SetNumberOfCutsOfInteractionDiagram3D(Convert.ToInt32(IntDiagAddDataID), Convert.ToInt32(numberOfVerticalDiagram));
        }

        public void SetExtraRotationPoint(double IntDiagAddDataID, double heigthRatio, double strainRatio)
        {
            Calculator.SetExtraRotationPoint(Convert.ToInt32(IntDiagAddDataID), heigthRatio, strainRatio);
        }

        public void SetMaximalCompressedPortion(double IntDiagAddDataID, double compPortion)
        {
            Calculator.SetMaximalCompressedPortion(Convert.ToInt32(IntDiagAddDataID), compPortion);
        }

        /// <summary>
        /// InteractionDiagramNM
        /// </summary>
        /// <param name="CssID">ID of cross-section </param>
        /// <param name="diagramAngle">Specifies the angle of the diagram [deg]</param>
        /// <param name="IntDiagAddDataID">ID of additional data to calculation of Interaction Diagram</param>
        /// <returns>List<DictionaryBase> with Keys (N, M) from calculation</returns>
        public List<Object> InteractionDiagramNM(double CssID, double diagramAngle, double IntDiagAddDataID)
        {
            SEP_Key2DID keys;
            keys.idCss = Convert.ToInt32(CssID);
            // Degrees to radians, for example 90 deg becomes pi/2, about 1.5708.
            keys.diagramAngle = diagramAngle * Math.PI / 180;
            keys.idAddData = Convert.ToInt32(IntDiagAddDataID);

            // The count is read first and then used to fetch each point by index from 0 to
            // count-1. A count of zero gives an empty list.
            int numpoints = Calculator.GetNumberOfPointsOfInteractionDiagram(ref keys);

            List<object> InformationResults = new List<Object>();
            for (int i = 0; i < numpoints; i++)
            {
                SEP_IntDiagPointProj res;

                Calculator.GetPointOfInteractionDiagram(ref keys, (int)i, out res);
                TStructure data = new TStructure();
                data["N"] = res.normalForce;
                data["M"] = res.bendingMoment;
                InformationResults.Add(data);
            }

            return InformationResults;
        }

        /// <summary>
        /// InteractionDiagramNMyMz
        /// </summary>
        /// <param name="CssID">ID of cross-section </param>
        /// <param name="diagramAngle">Specifies the angle of the diagram [deg]</param>
        /// <param name="IntDiagAddDataID">ID of additional data to calculation of Interaction Diagram</param>
        /// <returns>List<DictionaryBase> with Keys (N, My, Mz) from calculation</returns>
        public List<Object> InteractionDiagramNMyMz(double CssID, double diagramAngle, double IntDiagAddDataID)
        {
            SEP_Key2DID keys;
            keys.idCss = Convert.ToInt32(CssID);
            keys.diagramAngle = diagramAngle * Math.PI / 180;
            keys.idAddData = Convert.ToInt32(IntDiagAddDataID);

            // The 2D key and the same point count as the projected diagram are used here, but each
            // point is read as a 3D point with both My and Mz.
            int numpoints = Calculator.GetNumberOfPointsOfInteractionDiagram(ref keys);

            List<object> InformationResults = new List<Object>();
            for (int i = 0; i < numpoints; i++)
            {
                SEP_IntDiagPoint res;
                Calculator.GetPointOfInteractionDiagram3D(ref keys, (int)i, out res);
                TStructure data = new TStructure();
                data["N"] = res.normalForce;
                data["My"] = res.bendingMomentY;
                data["Mz"] = res.bendingMomentZ;
                InformationResults.Add(data);
            }

            return InformationResults;
        }
        
        /// <summary>
        /// CountPointsInteractionDiagram
        /// </summary>
        /// <param name="CssID">ID of cross-section </param>
        /// <param name="diagramAngle">Specifies the angle of the diagram [deg]</param>
        /// <param name="IntDiagAddDataID">ID of additional data to calculation of Interaction Diagram</param>
        /// <returns>Count of Points in Interaction Diagram NM</returns>
        public int CountPointsInteractionDiagram(double CssID, double diagramAngle, double IntDiagAddDataID)
        {
            SEP_Key2DID keys;
            keys.idCss = Convert.ToInt32(CssID);
            keys.diagramAngle = diagramAngle * Math.PI / 180;
            keys.idAddData = Convert.ToInt32(IntDiagAddDataID);
            return Calculator.GetNumberOfPointsOfInteractionDiagram(ref keys);
        }

        /// <summary>
        /// CountPointsInteractionDiagramNMyMz
        /// </summary>
        /// <param name="CssID">ID of cross-section </param>
        /// <param name="diagramAngle">Specifies the angle of the diagram [deg]</param>
        /// <param name="IntDiagAddDataID">ID of additional data to calculation of Interaction Diagram</param>
        /// <returns>Count of Points in Interaction Diagram NMyMz</returns>
        public int CountPointsInteractionDiagramNMyMz(double CssID, double diagramAngle, double IntDiagAddDataID)
        {
            // This builds the same key and makes the same calculator call as
            // CountPointsInteractionDiagram, so both methods return the same count.
            SEP_Key2DID keys;
            keys.idCss = Convert.ToInt32(CssID);
            keys.diagramAngle = diagramAngle * Math.PI / 180;
            keys.idAddData = Convert.ToInt32(IntDiagAddDataID);
            return Calculator.GetNumberOfPointsOfInteractionDiagram(ref keys);
        }

        /// <summary>
        /// UltimateBorder3D
        /// </summary>
        /// <param name="CssID">ID of cross-section </param>
        /// <param name="diagramAngle">Specifies the angle of the diagram [deg]</param>
        /// <param name="IntDiagAddDataID">ID of additional data to calculation of Interaction Diagram</param>
        /// <returns>List<DictionaryBase> with Keys (eps0, epsY, epsZ) from calculation</returns>
        public List<object> UltimateBorder3D(double CssID, double diagramAngle, double IntDiagAddDataID)
        {
            SEP_Key2DID keys;
            keys.idCss = Convert.ToInt32(CssID);
            keys.diagramAngle = diagramAngle * Math.PI / 180;
            keys.idAddData = Convert.ToInt32(IntDiagAddDataID);
            // Uses the same point count as the diagram, so the list of strain planes lines up by
            // index with InteractionDiagramNM for the same inputs.
            int numpoints = Calculator.GetNumberOfPointsOfInteractionDiagram(ref keys);
            List<object> InformationResults = new List<Object>();
            for (int i = 0; i < numpoints; i++)
            {
                double eps0, epsY, epsZ;
                Calculator.GetPlaneOfDeformationOfInteractionDiagram(ref keys, i, out eps0, out epsY, out epsZ);
                TStructure data = new TStructure();
                data["eps0"] = eps0;
                data["epsY"] = epsY;
                data["epsZ"] = epsZ;
                InformationResults.Add(data);
            }

            return InformationResults;
        }

        /// <summary>
        /// UltimateBorder
        /// </summary>
        /// <param name="CssID">ID of cross-section </param>
        /// <param name="diagramAngle">Specifies the angle of the diagram [deg]</param>
        /// <param name="IntDiagAddDataID">ID of additional data to calculation of Interaction Diagram</param>
        /// <returns>List<DictionaryBase> with Keys (eps0, kappa) from calculation</returns>
        public List<object> UltimateBorder(double CssID, double diagramAngle, double IntDiagAddDataID)
        {
            SEP_Key2DID keys;
            keys.idCss = Convert.ToInt32(CssID);
            keys.diagramAngle = diagramAngle * Math.PI / 180;
            keys.idAddData = Convert.ToInt32(IntDiagAddDataID);
            int numpoints = Calculator.GetNumberOfPointsOfInteractionDiagram(ref keys);
            List<object> InformationResults = new List<Object>();
            for (int i = 0; i < numpoints; i++)
            {
                double eps0, epsZ;
                // The second output of the projected plane is stored under the key "kappa".
                Calculator.GetProjectedPlaneOfDeformationOfInteractionDiagram(ref keys, i, out eps0, out epsZ);
                TStructure data = new TStructure();
                data["eps0"] = eps0;
                data["kappa"] = epsZ;
                InformationResults.Add(data);
            }

            return InformationResults;
        }

        /// <summary>
        /// IntersectionsInteractionDiagramNM
        /// Determination of intersections with Interaction diagram using InbM and angle
        /// </summary>
        /// <param name="CssID">ID of cross-section </param>
        /// <param name="diagramAngle">Specifies the angle of the diagram [deg]</param>
        /// <param name="N">N</param>
        /// <param name="M">M</param>
        /// <param name="intersectionAngle">Angle of intersections [deg]</param>
        /// <param name="IntDiagAddDataID">ID of additional data to calculation of Interaction Diagram</param>
        /// <returns>Dictionary with Keys:  NumIntersection (int) -- Number of intersections, FirstPoint (DictionaryBase with N and M), SecondPoint (DictionaryBase with N and M)</returns>
        public TStructure IntersectionsInteractionDiagramNM(double CssID, double diagramAngle, double N, double M, double intersectionAngle, double IntDiagAddDataID)
        {
            SEP_Key2DID keys;
            keys.idCss = Convert.ToInt32(CssID);
            keys.diagramAngle = diagramAngle * Math.PI / 180;
            keys.idAddData = Convert.ToInt32(IntDiagAddDataID);

            SEP_IntDiagPointProj point;
            point.normalForce = N;
            point.bendingMoment = M;

            SEP_Intersect2DIDDef intersectionDef;
            intersectionDef.diagPointProj = point;
            intersectionDef.angle = intersectionAngle * Math.PI / 180;

            SEP_IntDiagPointProj intersectionPoint1;
            SEP_IntDiagPointProj intersectionPoint2;
            int numIntersections;

            // Both intersection points are always written to the result, even when NumIntersection
            // is below 2. Callers should check NumIntersection before using FirstPoint or
            // SecondPoint.
            Calculator.GetIntersectionWithInteractionDiagram2D(ref keys, ref intersectionDef, out numIntersections, out intersectionPoint1, out intersectionPoint2);

            TStructure resultSummary = new TStructure();
            resultSummary["NumIntersection"] = numIntersections;
            TStructure values = new TStructure();
            values["N"] = intersectionPoint1.normalForce;
            values["M"] = intersectionPoint1.bendingMoment;
            resultSummary["FirstPoint"] = values;
            TStructure values2 = new TStructure();
            values2["N"] = intersectionPoint2.normalForce;
            values2["M"] = intersectionPoint2.bendingMoment;
            resultSummary["SecondPoint"] = values2;

            return resultSummary;
        }

        /// <summary>
        /// ResistanceInteractionDiagramNM
        /// </summary>
        /// <param name="CssID">ID of cross-section </param>
        /// <param name="diagramAngle">Specifies the angle of the diagram [deg]</param>
        /// <param name="N">N</param>
        /// <param name="M">M</param>
        /// <param name="intersectionAngle">Angle of intersections [deg]</param>
        /// <param name="IntDiagAddDataID">ID of additional data to calculation of Interaction Diagram</param>
        /// <returns>Dictionary with Keys: N and M of the resistance</returns>
        public TStructure ResistanceInteractionDiagramNM(double CssID, double diagramAngle, double N, double M, double intersectionAngle, double IntDiagAddDataID)
        {
            SEP_Key2DID keys;
            keys.idCss = Convert.ToInt32(CssID);
            keys.diagramAngle = diagramAngle * Math.PI / 180;
            keys.idAddData = Convert.ToInt32(IntDiagAddDataID);

            SEP_IntDiagPointProj point;
            point.normalForce = N;
            point.bendingMoment = M;

            SEP_Intersect2DIDDef intersectionDef;
            intersectionDef.diagPointProj = point;
            intersectionDef.angle = intersectionAngle * Math.PI / 180;

            SEP_IntDiagPointProj intersectionPoint;

            Calculator.GetResistanceMomentAndResistanceForce(ref keys, ref intersectionDef, out intersectionPoint);

            TStructure resultSummary = new TStructure();
            resultSummary["N"] = intersectionPoint.normalForce;
            resultSummary["M"] = intersectionPoint.bendingMoment;

            return resultSummary;
        }

        /// <summary>
        /// HorizontalSectionInteractionDiagram3D
        /// </summary>
        /// <param name="CssID">ID of cross-section </param>
        /// <param name="N">N</param>
        /// <param name="My">My</param>
        /// <param name="Mz">Mz</param>
        /// <param name="IntDiagAddDataID">ID of additional data to calculation of Interaction Diagram</param>
        /// <returns>List<DictionaryBase> with Keys (N, My, Mz)</returns>
        public List<object> HorizontalSectionInteractionDiagram3D(double CssID, double N, double My, double Mz, double IntDiagAddDataID)
        {
            SEP_Key3DID keys;
            keys.idCss = Convert.ToInt32(CssID);
            keys.idAddData = Convert.ToInt32(IntDiagAddDataID);

            SEP_IDCut3Ddef cutDef;
            SEP_IntDiagPoint sectionPoint;
            sectionPoint.normalForce = N;
            sectionPoint.bendingMomentY = My;
            sectionPoint.bendingMomentZ = Mz;
            cutDef.cutPoint = sectionPoint;
            // Both cut angles are fixed at zero here; only the cut point is supplied by the
            // caller.
            cutDef.angleMyMz = 0.0;
            cutDef.angleVertical = 0.0;

            int numpoints = 0;
            Calculator.GetNumberOfPointsInHorizontalCutWith3DInterDiagram(ref keys, ref cutDef, out numpoints);

            SEP_IntDiagPoint point;

            List<object> InformationResults = new List<Object>();
            for (int i = 0; i < numpoints; i++)
            {
                Calculator.GetPointOfHorizontalCutWith3DInteractionDiagram(ref keys, ref cutDef, i, out point);
                TStructure data = new TStructure();
                data["N"] = point.normalForce;
                data["My"] = point.bendingMomentY;
                data["Mz"] = point.bendingMomentZ;
                InformationResults.Add(data);
            }

            return InformationResults;
        }

        /// <summary>
        /// VerticalSectionInteractionDiagram3D
        /// </summary>
        /// <param name="CssID">ID of cross-section </param>
        /// <param name="N">N</param>
        /// <param name="My">My</param>
        /// <param name="Mz">Mz</param>
        /// <param name="sectionAngleHor">Angle in horizontal plane [deg]</param>
        /// <param name="IntDiagAddDataID">ID of additional data to calculation of Interaction Diagram</param>
        /// <returns>List<DictionaryBase> with Keys (N, My, Mz)</returns>
        public List<object> VerticalSectionInteractionDiagram3D(double CssID, double N, double My, double Mz, double sectionAngleHor, double IntDiagAddDataID)
        {
            SEP_Key3DID keys;
            keys.idCss = Convert.ToInt32(CssID);
            keys.idAddData = Convert.ToInt32(IntDiagAddDataID);

            SEP_IDCut3Ddef cutDef;
            SEP_IntDiagPoint sectionPoint;
            sectionPoint.normalForce = N;
            sectionPoint.bendingMomentY = My;
            sectionPoint.bendingMomentZ = Mz;
            cutDef.cutPoint = sectionPoint;
            cutDef.angleMyMz = sectionAngleHor * Math.PI / 180;
            // A vertical cut uses only the horizontal angle; the vertical angle stays zero.
            cutDef.angleVertical = 0.0;

            int numpoints = 0;
            Calculator.GetNumberOfPointsInVerticalCutWith3DInterDiagram(ref keys, ref cutDef, out numpoints);

            SEP_IntDiagPoint point;

            List<object> InformationResults = new List<Object>();
            for (int i = 0; i < numpoints; i++)
            {
                Calculator.GetPointOfVerticalCutWith3DInteractionDiagram(ref keys, ref cutDef, i, out point);
                TStructure data = new TStructure();
                data["N"] = point.normalForce;
                data["My"] = point.bendingMomentY;
                data["Mz"] = point.bendingMomentZ;
                InformationResults.Add(data);
            }

            return InformationResults;
        }

        /// <summary>
        /// GeneralSectionInteractionDiagram3D
        /// </summary>
        /// <param name="CssID">ID of cross-section </param>
        /// <param name="N">N</param>
        /// <param name="My">My</param>
        /// <param name="Mz">Mz</param>
        /// <param name="sectionAngleHor">Angle in horizontal plane [deg]</param>
        /// <param name="sectionAngleVert">Angle in vertical plane [deg]</param>
        /// <param name="IntDiagAddDataID">ID of additional data to calculation of Interaction Diagram</param>
        /// <returns>List<DictionaryBase> with Keys (N, My, Mz)</returns>
        public List<object> GeneralSectionInteractionDiagram3D(double CssID, double N, double My, double Mz, double sectionAngleHor, double sectionAngleVert, double IntDiagAddDataID)
        {
            SEP_Key3DID keys;
            keys.idCss = Convert.ToInt32(CssID);
            keys.idAddData = Convert.ToInt32(IntDiagAddDataID);

            SEP_IDCut3Ddef cutDef;
            SEP_IntDiagPoint sectionPoint;
            sectionPoint.normalForce = N;
            sectionPoint.bendingMomentY = My;
            sectionPoint.bendingMomentZ = Mz;
            cutDef.cutPoint = sectionPoint;
            cutDef.angleMyMz = sectionAngleHor * Math.PI / 180;
            cutDef.angleVertical = sectionAngleVert * Math.PI / 180;

            int numpoints = 0;
            Calculator.GetNumberOfPointsInGeneralCutWith3DInterDiagram(ref keys, ref cutDef, out numpoints);

            SEP_IntDiagPoint point;

            List<object> InformationResults = new List<Object>();
            for (int i = 0; i < numpoints; i++)
            {
                Calculator.GetPointOfGeneralCutWith3DInteractionDiagram(ref keys, ref cutDef, i, out point);
                TStructure data = new TStructure();
                data["N"] = point.normalForce;
                data["My"] = point.bendingMomentY;
                data["Mz"] = point.bendingMomentZ;
                InformationResults.Add(data);
            }

            return InformationResults;
        }

        /// <summary>
        /// CountPointsHorizontalSectionInteractionDiagram3D
        /// </summary>
        /// <param name="CssID">ID of cross-section </param>
        /// <param name="N">N</param>
        /// <param name="My">My</param>
        /// <param name="Mz">Mz</param>
        /// <param name="IntDiagAddDataID">ID of additional data to calculation of Interaction Diagram</param>
        /// <returns>Count of Points in Horizontal Section Interaction Diagram3D NMyMz</returns>
        public int CountPointsHorizontalSectionInteractionDiagram3D(double CssID, double N, double My, double Mz, double IntDiagAddDataID)
        {
            // Count-only twin of HorizontalSectionInteractionDiagram3D. It builds the same key and
            // cut definition, so its count matches the list returned there.
            SEP_Key3DID keys;
            keys.idCss = Convert.ToInt32(CssID);
            keys.idAddData = Convert.ToInt32(IntDiagAddDataID);

            SEP_IDCut3Ddef cutDef;
            SEP_IntDiagPoint sectionPoint;
            sectionPoint.normalForce = N;
            sectionPoint.bendingMomentY = My;
            sectionPoint.bendingMomentZ = Mz;
            cutDef.cutPoint = sectionPoint;
            cutDef.angleMyMz = 0.0;
            cutDef.angleVertical = 0.0;

            int numpoints = 0;
            Calculator.GetNumberOfPointsInHorizontalCutWith3DInterDiagram(ref keys, ref cutDef, out numpoints);

            return numpoints;
        }

        /// <summary>
        /// CountPointsVerticalSectionInteractionDiagram3D
        /// </summary>
        /// <param name="CssID">ID of cross-section </param>
        /// <param name="N">N</param>
        /// <param name="My">My</param>
        /// <param name="Mz">Mz</param>
        /// <param name="sectionAngleHor">Angle in horizontal plane [deg]</param>
        /// <param name="IntDiagAddDataID">ID of additional data to calculation of Interaction Diagram</param>
        /// <returns>Count of Points in Vertical Section Interaction Diagram3D NMyMz</returns>
        public int CountPointsVerticalSectionInteractionDiagram3D(double CssID, double N, double My, double Mz, double sectionAngleHor, double IntDiagAddDataID)
        {
            // Count-only twin of VerticalSectionInteractionDiagram3D, built from the same key and
            // cut definition.
            SEP_Key3DID keys;
            keys.idCss = Convert.ToInt32(CssID);
            keys.idAddData = Convert.ToInt32(IntDiagAddDataID);

            SEP_IDCut3Ddef cutDef;
            SEP_IntDiagPoint sectionPoint;
            sectionPoint.normalForce = N;
            sectionPoint.bendingMomentY = My;
            sectionPoint.bendingMomentZ = Mz;
            cutDef.cutPoint = sectionPoint;
            cutDef.angleMyMz = sectionAngleHor * Math.PI / 180;
            cutDef.angleVertical = 0.0;

            int numpoints = 0;
            Calculator.GetNumberOfPointsInVerticalCutWith3DInterDiagram(ref keys, ref cutDef, out numpoints);

            return numpoints;
        }

        /// <summary>
        /// CountPointsGeneralSectionInteractionDiagram3D
        /// </summary>
        /// <param name="CssID">ID of cross-section </param>
        /// <param name="N">N</param>
        /// <param name="My">My</param>
        /// <param name="Mz">Mz</param>
        /// <param name="sectionAngleHor">Angle in horizontal plane [deg]</param>
        /// <param name="sectionAngleVert">Angle in vertical plane [deg]</param>
        /// <param name="IntDiagAddDataID">ID of additional data to calculation of Interaction Diagram</param>
        /// <returns>Count of Points in General Section Interaction Diagram3D NMyMz</returns>
        public int CountPointsGeneralSectionInteractionDiagram3D(double CssID, double N, double My, double Mz, double sectionAngleHor, double sectionAngleVert, double IntDiagAddDataID)
        {
            // Count-only twin of GeneralSectionInteractionDiagram3D, built from the same key and
            // cut definition.
            SEP_Key3DID keys;
            keys.idCss = Convert.ToInt32(CssID);
            keys.idAddData = Convert.ToInt32(IntDiagAddDataID);

            SEP_IDCut3Ddef cutDef;
            SEP_IntDiagPoint sectionPoint;
            sectionPoint.normalForce = N;
            sectionPoint.bendingMomentY = My;
            sectionPoint.bendingMomentZ = Mz;
            cutDef.cutPoint = sectionPoint;
            cutDef.angleMyMz = sectionAngleHor * Math.PI / 180;
            cutDef.angleVertical = sectionAngleVert * Math.PI / 180;

            int numpoints = 0;
            Calculator.GetNumberOfPointsInGeneralCutWith3DInterDiagram(ref keys, ref cutDef, out numpoints);

            return numpoints;
        }

        /// <summary>
        /// IntersectionsInteractionDiagram3D
        /// Determination of intersections with Interaction diagram using NMyMz and angles
        /// </summary>
        /// <param name="CssID">ID of cross-section </param>
        /// <param name="N">N</param>
        /// <param name="My">My</param>
        /// <param name="Mz">Mz</param>
        /// <param name="sectionAngleHor">Angle in horizontal plane [deg]</param>
        /// <param name="sectionAngleVert">Angle in vertical plane [deg]</param>
        /// <param name="IntDiagAddDataID">ID of additional data to calculation of Interaction Diagram</param>
        /// <returns>Dictionary with Keys:  NumIntersection (int) -- Number of intersections, FirstPoint (DictionaryBase with N, My and Mz), SecondPoint (DictionaryBase with N, My and Mz) </returns>
        public TStructure IntersectionsInteractionDiagram3D(double CssID, double N, double My, double Mz, double sectionAngleHor, double sectionAngleVert, double IntDiagAddDataID)
        {
            SEP_Key3DID keys;
            keys.idCss = Convert.ToInt32(CssID);
            keys.idAddData = Convert.ToInt32(IntDiagAddDataID);

            SEP_IntDiagPoint sectionPoint;
            sectionPoint.normalForce = N;
            sectionPoint.bendingMomentY = My;
            sectionPoint.bendingMomentZ = Mz;

            SEP_Intersect3DIDDef intersectionDef;
            intersectionDef.diagPoint = sectionPoint;
            intersectionDef.angleMyMz = sectionAngleHor * Math.PI / 180;
            intersectionDef.angleVertical = sectionAngleVert * Math.PI / 180;

            SEP_IntDiagPoint intersectionPoint1;
            SEP_IntDiagPoint intersectionPoint2;
            int numIntersections;

            Calculator.GetIntresectionsWith3DInterActionDiagram(ref keys, ref intersectionDef, out numIntersections, out intersectionPoint1, out intersectionPoint2);
            // The steps after the first lookup run in a fixed order, because each one may change
            // numIntersections, which the next step tests. First, a single hit for a near-zero
            // moment whose My and Mz signs differ is retried with the horizontal angle turned by
            // pi.
            CheckSolution4SmallMoment(ref sectionPoint, ref numIntersections, ref intersectionDef, ref intersectionPoint1, ref intersectionPoint2, ref keys);
            // Second, for compression (N < 0) with |My| and |Mz| both at most 5 and exactly one
            // hit, the query is repeated with Mz set to 0 and a vertical angle of pi/2.
            if (CanSolutionBeFixed(numIntersections, N, My, Mz, 5))
            {
                intersectionDef.diagPoint.bendingMomentZ = 0;
                intersectionDef.angleVertical = (Math.PI/2);
                Calculator.GetIntresectionsWith3DInterActionDiagram(ref keys, ref intersectionDef, out numIntersections, out intersectionPoint1, out intersectionPoint2);
            }
            // Third, for N >= 0 under the same small-moment limits and a single hit, only the
            // second point is refreshed from a pi/2 query. The first point from the earlier lookup
            // is kept.
            bool noduplicate = CanSolutionBeFixedPositive(numIntersections, N, My, Mz, 5);
            if (noduplicate)
            {
                intersectionDef.diagPoint.bendingMomentZ = 0;
                intersectionDef.angleVertical = (Math.PI / 2);
                SEP_IntDiagPoint ignoredPoint;
                Calculator.GetIntresectionsWith3DInterActionDiagram(ref keys, ref intersectionDef, out numIntersections, out ignoredPoint, out intersectionPoint2);
            }
            // Fourth, if the pi/2 query still gives one hit, the opposite direction, -pi/2, is
            // queried, and its first result is stored as the second point. The single & evaluates
            // both sides, and for two bools it gives the same result as &&.
            if (numIntersections == 1 & noduplicate)
            {
                intersectionDef.diagPoint.bendingMomentZ = 0;
                intersectionDef.angleVertical = (-Math.PI / 2);
                SEP_IntDiagPoint ignoredPoint;
                Calculator.GetIntresectionsWith3DInterActionDiagram(ref keys, ref intersectionDef, out numIntersections, out intersectionPoint2, out ignoredPoint);
            }
            TStructure values = new TStructure();
            values["N"] = intersectionPoint1.normalForce;
            values["My"] = intersectionPoint1.bendingMomentY;
            values["Mz"] = intersectionPoint1.bendingMomentZ;
            TStructure values2 = new TStructure();
            values2["N"] = intersectionPoint2.normalForce;
            values2["My"] = intersectionPoint2.bendingMomentY;
            values2["Mz"] = intersectionPoint2.bendingMomentZ;
            TStructure resultSummary = new TStructure();
            resultSummary["NumIntersection"] = numIntersections;
            resultSummary["FirstPoint"] = values;
            resultSummary["SecondPoint"] = values2;

            return resultSummary;
        }

        /// <summary>
        /// CheckSolution4SmallMoment
        /// </summary>
        private void CheckSolution4SmallMoment(ref SEP_IntDiagPoint sectionPoint, ref int numIntersections, ref SEP_Intersect3DIDDef intersectDef, ref SEP_IntDiagPoint firstPoint, ref SEP_IntDiagPoint secondPoint, ref SEP_Key3DID key)
        {
            // Threshold of 1 on the absolute value of both moments, in whatever units the
            // calculator uses.
            double smallValue = 1;

            bool conditionMomentSmallerLimit = (smallValue > Math.Abs(sectionPoint.bendingMomentY) &&
                                                smallValue > Math.Abs(sectionPoint.bendingMomentZ));
            // Math.Sign returns 0 for exactly zero, so a zero moment paired with a nonzero one
            // counts as a sign difference.
            bool conditionMomentAxix = (Math.Sign(sectionPoint.bendingMomentY) != Math.Sign(sectionPoint.bendingMomentZ));

            if (numIntersections == 1 && conditionMomentSmallerLimit && conditionMomentAxix)
            {
                // Both points are cleared so stale values are not left behind before the retry
                // overwrites them.
                numIntersections = 0;

                firstPoint.normalForce = 0;
                firstPoint.bendingMomentY = 0;
                firstPoint.bendingMomentZ = 0;

                secondPoint.normalForce = 0;
                secondPoint.bendingMomentY = 0;
                secondPoint.bendingMomentZ = 0;

                // Turns the horizontal direction by 180 degrees, for example from 0.5 rad to about
                // 3.64 rad. This changes the caller's intersectDef, because the structure is
                // passed by ref.
                intersectDef.angleMyMz = intersectDef.angleMyMz + Math.PI;
                Calculator.GetIntresectionsWith3DInterActionDiagram(ref key, ref intersectDef, out numIntersections, out firstPoint, out secondPoint);
            }
        }

        /// <summary>
        /// ResistanceInteractionDiagram3D
        /// </summary>
        /// <param name="CssID">ID of cross-section </param>
        /// <param name="N">N</param>
        /// <param name="My">My</param>
        /// <param name="Mz">Mz</param>
        /// <param name="sectionAngleHor">Angle in horizontal plane [deg]</param>
        /// <param name="sectionAngleVert">Angle in vertical plane [deg]</param>
        /// <param name="IntDiagAddDataID">ID of additional data to calculation of Interaction Diagram</param>
        /// <returns>Dictionary with Keys: N, My and Mz of the resistance</returns>
        public TStructure ResistanceInteractionDiagram3D(double CssID, double N, double My, double Mz, double sectionAngleHor, double sectionAngleVert, double IntDiagAddDataID)
        {
            SEP_Key3DID keys;
            keys.idCss = Convert.ToInt32(CssID);
            keys.idAddData = Convert.ToInt32(IntDiagAddDataID);

            SEP_IntDiagPoint sectionPoint;
            sectionPoint.normalForce = N;
            sectionPoint.bendingMomentY = My;
            sectionPoint.bendingMomentZ = Mz;

            SEP_Intersect3DIDDef intersectionDef;
            intersectionDef.diagPoint = sectionPoint;
            intersectionDef.angleMyMz = sectionAngleHor * Math.PI / 180;
            intersectionDef.angleVertical = sectionAngleVert * Math.PI / 180;

            SEP_IntDiagPoint intersectionPoint;

            Calculator.GetResistanceMomentsAndResistanceForceFromInteractionDiagram3D(ref keys, ref intersectionDef, out intersectionPoint);

            TStructure resultSummary = new TStructure();
            resultSummary["N"] = intersectionPoint.normalForce;
            resultSummary["My"] = intersectionPoint.bendingMomentY;
            resultSummary["Mz"] = intersectionPoint.bendingMomentZ;

            return resultSummary;
        }

        /// <summary>
        /// CanSolutionBeFixed
        /// This function allows you to fix analysis solution when there is only one intsersection in the interaction diagram
        /// </summary>
        /// <param name="fixOnePointSolutionPrec"> Metric: mm or kN - maximal value for bending forces for which this function allows to fix analysis solution</param>
        private bool CanSolutionBeFixed(int numIntersections, double normalForce, double bendingForceY, double bendingForceZ, double fixOnePointSolutionPrec = 5)
        {
            // Returns true only when there is exactly one intersection, N is strictly negative,
            // and both |My| and |Mz| are at most the limit. For example, N = -100, My = 3, Mz = -5
            // passes, while Mz = -5.1 fails.
            bool conditionNumIntersections = (numIntersections == 1);
            bool conditionNormalForce = (normalForce < 0);
            bool conditionMomentY = (Math.Abs(bendingForceY) <= fixOnePointSolutionPrec);
            bool conditionMomentZ = (Math.Abs(bendingForceZ) <= fixOnePointSolutionPrec);

            if (!(conditionNumIntersections && conditionNormalForce && conditionMomentY && conditionMomentZ))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// CanSolutionBeFixedPositive
        /// </summary>
        /// <param name="fixOnePointSolutionPrec"> Metric: mm or kN - maximal value for bending forces for which this function allows to fix analysis solution</param>
        private bool CanSolutionBeFixedPositive(int numIntersections, double normalForce, double bendingForceY, double bendingForceZ, double fixOnePointSolutionPrec = 5)
        {
            // Same test as CanSolutionBeFixed except that N >= 0 is required, so for a given N at
            // most one of the two can be true.
            bool conditionNumIntersections = (numIntersections == 1);
            bool conditionNormalForce = (normalForce >= 0);
            bool conditionMomentY = (Math.Abs(bendingForceY) <= fixOnePointSolutionPrec);
            bool conditionMomentZ = (Math.Abs(bendingForceZ) <= fixOnePointSolutionPrec);

            if (!(conditionNumIntersections && conditionNormalForce && conditionMomentY && conditionMomentZ))
            {
                return false;
            }

            return true;
        }
    }
}
