/*
 * Tests the ConcreteDLL wrapper and its creator, input conversion and enum helpers directly.
 * Calculations reach the same toolbox through the CONCRETE built-in object. Forces are kept per
 * array and per index, and bad indexes, wrong coefficient counts and failed section creation are
 * written to the TTraceInfo's runtime errors, which the tests read back by message text. The
 * calculation test feeds point lists and material structures through IO, and it checks the
 * rectangle designer's required area against a direct TDesigner_Rectangle call with the same
 * materials and safety factors.
 */
using System;
using System.Collections.Generic;
using Interop.EP_ConcreteToolboxLib;
using Ralnotec;
using Ralnotec.ConcreteDLL.CsCreator;
using Ralnotec.ConcreteDLL.Designer;
using Ralnotec.ConcreteDLL.Utils;
using Xunit;
using static EngineExample.SampleCalculation;
using eTypeDesign = Ralnotec.ConcreteDLL.Utils.CEP_DesignReinf4MultiForceIn.eTypeDesign;

namespace Tests
{
    public class ConcreteTests
    {
        [Fact]
        public void ConcreteDLL_SetForcesWritesTheBaseForceAndBadIndexesAreReported()
        {
            // The trace collects the runtime errors that the asserts at the end of the test look
            // for.
            TTraceInfo Trace = new TTraceInfo(null);
            var C = new Ralnotec.ConcreteDLL.ConcreteDLL(true, Trace);
            // SetForces writes the base force, read back as index 0.
            C.SetForces(1, 2, 3, 4, 5, 6);
            TStructure F = C.GetForces(0);
            Assert.Equal(new object[] { 1.0, 2.0, 3.0, 4.0, 5.0, 6.0 }, new[] { F["N"], F["Vy"], F["Vz"], F["Mx"], F["My"], F["Mz"] });
            // An index that was never set reads as a zero force with BiaxCoef 1 and does not
            // throw.
            Assert.Equal(0.0, C.GetForces(7)["N"]);
            Assert.Equal(1.0, C.GetForces(7)["BiaxCoef"]);

            // Array 1 gets two forces: one built from six numbers and a factory force with N = 7.
            C.SetArrayForcesId(1, new List<object> { Initializer.Get_Forces1D(new object[] { 1, 2, 3, 4, 5, 6 }), TFactory.Instance().CreateLoadForce(7, 0, 0) });
            // The coefficients apply to the forces in order, so force 1 gets 0.8.
            C.SetBiaxialCoef(1, new List<object> { 0.5, 0.8 });
            Assert.Equal(0.8, C.GetArrayForce(1, 1).BiaxCoef);
            Assert.Equal(7.0, C.GetArrayForce(1, 1).N);
            // An item that is not a force makes SetArrayForcesId throw.
            Assert.Throws<Exception>(() => C.SetArrayForcesId(2, new List<object> { "no force" }));

            // The messages tell a missing index in an existing array from an array that was never
            // set (9).
            Assert.Equal("ForceIndex was not inputed", Assert.Throws<Exception>(() => C.GetArrayForce(1, 2)).Message);
            Assert.Equal("ArrayIndex was not inputed", Assert.Throws<Exception>(() => C.GetArrayForce(9, 0)).Message);
            // A single coefficient for two forces is refused: force 1 keeps 0.8 and "BiaxCoefs
            // size = 1" is logged.
            C.SetBiaxialCoef(1, new List<object> { 0.5 });
            Assert.Equal(0.8, C.GetArrayForce(1, 1).BiaxCoef);
            // A two-point outline gives no section, so CreateCS returns s_errorCssCreation and
            // logs "CSS was not created".
            Assert.Equal(CHelpUtils.s_errorCssCreation, C.CreateCS(new List<object> { new PointD(0, 0), new PointD(1, 0) }, new List<object> { new PointD(0, 0), new PointD(1, 1) }));
            Assert.Contains(Trace.RuntimeErrors, E => E.Message.Contains("Invalid force index = 2"));
            Assert.Contains(Trace.RuntimeErrors, E => E.Message.Contains("BiaxCoefs size = 1"));
            Assert.Contains(Trace.RuntimeErrors, E => E.Message.Contains("CSS was not created"));
        }

        [Fact]
        public void CsCreator_MoveCseMovesTheSectionItNames()
        {
            var C = new Ralnotec.ConcreteDLL.ConcreteDLL(true, new TTraceInfo(null));
            var Shape = new List<object> { new PointD(0, 0), new PointD(0.3, 0), new PointD(0.3, 0.5) };
            // Section 1 is made from a triangle and a two-point diagram with stress 30e6 at strain
            // 0.002.
            Assert.Equal(XEP_eCreateResult.eCreateResult_OK, C.Creator.CreateCs4MoreShapes(C.Creator.CreateCreateCs4MoreShapesIn(1, Shape, new List<object> { new PointD(0, 0), new PointD(0.002, 30e6) })).Result);
            // Moving id 7, which was never created, answers NoCse4Move, while id 1 moves with OK.
            Assert.Equal(XEP_cssMoveResult_IDLWrapper.eEP_MoveCseResult_NoCse4Move, C.Creator.MoveCse(C.Creator.CreateMoveCseIn(7)).Result);
            Assert.Equal(XEP_cssMoveResult_IDLWrapper.eEP_MoveCseResult_OK, C.Creator.MoveCse(C.Creator.CreateMoveCseIn(1)).Result);
        }

        [Fact]
        public void SortInput_AnUnnamedDesignMethodCodeReachesTheToolboxAsBiaxial()
        {
            // Per the checks below, 3 becomes m_idDesAddData, true the symmetric reinforcement and
            // -5 the limit normal force.
            CEP_SortMultiForceIn In = TFactory.Instance().CreateSortMultiForceIn(3, 1, 2, 1.5, true, -5);
            Assert.Equal(eTypeDesign.eBiaxial, In.TypeDesign);
            SEP_SortMultiForceIn S = In.Convert();
            // Converting the toolbox code back gives eBiaxial again.
            Assert.Equal(eTypeDesign.eBiaxial, CEP_DesignReinf4MultiForceIn.Convert(S.m_typeDes));
            Assert.Equal(new object[] { 3, eEP_Bool.eEP_True, -5.0 }, new object[] { S.m_idDesAddData, S.m_symmetricReinf, S.m_limitNormalForce });
            // The enum converter answers the member's integer value as a double.
            Assert.Equal((double)(int)eTypeDesign.eBiaxial, XEP_SdfEnumConventor.Instance().Convert(In.TypeDesign));
        }

        [Fact]
        public void EnumCodes_RoundToTheNearestDefinedMemberOrFallBackToTheFirst()
        {
            // Per the test name, a double goes to the nearest defined member.
            Assert.Equal(eTypeDesign.eUniaxialZ, EnumEx.ConvertDouble<eTypeDesign>(2.5));
            Assert.Equal(eTypeDesign.eAuto, EnumEx.ConvertDouble<eTypeDesign>(3.5));
            // 9 matches no member, so TryConvert fails and leaves eAuto, the fallback member.
            Assert.False(EnumEx.TryConvert(9, out eTypeDesign Unknown));
            Assert.Equal(eTypeDesign.eAuto, Unknown);
        }
    }

    public class ConcreteCalculationTests
    {
        /// <summary>
        /// Builds a structure from alternating key and value arguments.
        /// </summary>
        static TStructure S(params object[] KeyValues) { var R = new TStructure(""); for (int i = 0; i < KeyValues.Length; i += 2) R[(string)KeyValues[i]] = KeyValues[i + 1]; return R; }
        /// <summary>
        /// Pairs consecutive numbers into PointD x and y.
        /// </summary>
        static TList Points(params double[] XY) { var R = new TList(); for (int i = 0; i < XY.Length; i += 2) R.Add(new PointD(XY[i], XY[i + 1])); return R; }

        /// <summary>
        /// res = CONCRETE.CreateCS(IO.Outline, IO.Diagram); CONCRETE.SetForces(100, 0, 0, 0, 50, 0);
        /// n = CONCRETE.GetForces(0).N; area = CONCRETE.RegionData.CssCharacteristicCon(0, 0, 0, 0).dArea;
        /// CONCRETE.DesignerRectangle.ConcreteMaterial = IO.Concrete; ...ReinfMaterial = IO.Steel;
        /// CONCRETE.DesignerRectangle.SetSafetyParams(1.15, 1.5, 1);
        /// as = CONCRETE.DesignerRectangle.CalculateArea(0.3, 0.5, 0, 100000).Lo.As_req;
        /// bad = CONCRETE.CreateCS(IO.Short, IO.Diagram)
        /// </summary>
        [Fact]
        public void ProgramCallsConcreteThroughTheMasterCalculation()
        {
            var C = new TCalculation();
            foreach (string Name in new[] { "res", "n", "area", "as", "bad" }) C.Variables.AddVariable(new TDouble(Name));
            Func<string, VarPointer> V = Name => new VarPointer(C.Variables[Name], null, C);
            var Concrete = new BuiltInObjectPointer(null, "CONCRETE");
            var Rect = new GetField(Concrete, "DesignerRectangle", false);
            // The first argument of Set follows the instruction's position in the list; the
            // commands at positions 2 and 7 take none.
            C.Program = new TProgram(new InstructionList { Instructions = new Instruction[] {
                Set(1, V("res"), new GetMethod(Concrete, "CreateCS", L(new IOPointer("Outline"), new IOPointer("Diagram")), false)),
                new TCommand(new GetMethod(Concrete, "SetForces", L(N(100), N(0), N(0), N(0), N(50), N(0)), false)),
                Set(3, V("n"), new GetField(new GetMethod(Concrete, "GetForces", L(N(0)), false), "N", false)),
                Set(4, V("area"), new GetField(new GetMethod(new GetField(Concrete, "RegionData", false), "CssCharacteristicCon", L(N(0), N(0), N(0), N(0)), false), "dArea", false)),
                Set(5, new GetField(Rect, "ConcreteMaterial", false), new IOPointer("Concrete")),
                Set(6, new GetField(Rect, "ReinfMaterial", false), new IOPointer("Steel")),
                new TCommand(new GetMethod(Rect, "SetSafetyParams", L(N(1.15), N(1.5), N(1)), false)),
                Set(8, V("as"), new GetField(new GetField(new GetMethod(Rect, "CalculateArea", L(N(0.3), N(0.5), N(0), N(100000)), false), "Lo", false), "As_req", false)),
                Set(9, V("bad"), new GetMethod(Concrete, "CreateCS", L(new IOPointer("Short"), new IOPointer("Diagram")), false)),
            } });

            TStructure Concrete30 = S("fck", 30e6, "n", 2.0, "Bilinear", false, "eps_c2", 0.002, "eps_cu2", 0.0035);
            TStructure Steel = S("fyk", 500e6, "Es", 200e9);
            var Master = new TMasterCLC();
            // The program runs from a saved copy, loaded into a new master.
            Master.LoadFromString(C.SaveToString());
            // The outline is a 0.3 by 0.5 rectangle; Short has only two points and gives no
            // section.
            Master.IO["Outline"] = Points(0, 0, 0.3, 0, 0.3, 0.5, 0, 0.5);
            Master.IO["Diagram"] = Points(0, 0, 0.002, 30e6);
            Master.IO["Short"] = Points(0, 0, 0.3, 0);
            Master.IO["Concrete"] = Concrete30;
            Master.IO["Steel"] = Steel;
            Master.Calculate(0);

            // The failing CreateCS for "bad" is meant to be the only runtime error.
            Assert.True(Master.Context.Trace.RuntimeErrors.Count == 1, Master.Context.Trace.CalcExeErrorReport);
            Assert.True(Master.BuiltInObjects.IsDefined("CONCRETE"));
            // The failure value is -1, as "bad" shows below.
            Assert.NotEqual(-1.0, Master["res"]);
            // The 100 passed to SetForces comes back as N of force 0.
            Assert.Equal(100.0, Master["n"]);
            // Computes the required area directly with the same materials, safety factors and
            // arguments, so the program's value is checked against a real, positive result.
            var Direct = new TDesigner_Rectangle { ConcreteMaterial = Concrete30, ReinfMaterial = Steel };
            Direct.SetSafetyParams(1.15, 1.5, 1);
            double Expected = (double)((Direct.CalculateArea(0.3, 0.5, 0, 100000)["Lo"] as TStructure)["As_req"]);
            Assert.True(Expected > 0);
            Assert.Equal(Expected, Master["as"]);
            Assert.Equal(-1.0, Master["bad"]);
            Assert.Contains("CSS was not created", Master.Context.Trace.RuntimeErrors[0].Message);
        }

        /// <summary>
        /// A compressed section whose moment is too large for the compression zone (no real depth
        /// x, marked -999) needs steel.
        /// </summary>
        [Fact]
        public void DesignerRectangle_OverloadedCompressedSectionNeedsSteel()
        {
            var D = new TDesigner_Rectangle { ConcreteMaterial = S("fck", 30e6, "n", 2.0, "Bilinear", false, "eps_c2", 0.002, "eps_cu2", 0.0035), ReinfMaterial = S("fyk", 500e6, "Es", 200e9) };
            D.SetSafetyParams(1.15, 1.5, 1);
            // With N = -3e6 and M = 1e7, GetPODParams finds no real depth and answers -999 for x.
            Assert.Equal(-999.0, D.GetPODParams(0.3, 0.5, -3e6, 1e7)["x"]);
            // The compressed (Up) side then needs a positive steel area.
            Assert.True((double)((D.CalculateArea(0.3, 0.5, -3e6, 1e7)["Up"] as TStructure)["As_req"]) > 0);
        }
    }
}
