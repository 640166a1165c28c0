using System;
using System.Collections.Generic;
using Interop.EP_ConcreteToolboxLib;
using Ralnotec;
using Ralnotec.ConcreteDLL.Designer;
using Ralnotec.ConcreteDLL.Utils;
using Xunit;
using eTypeDesign = Ralnotec.ConcreteDLL.Utils.CEP_DesignReinf4MultiForceIn.eTypeDesign;

namespace Tests
{
    public class ConcreteTests
    {
        static double[] Components(LoadForce F)
        {
            return new[] { F.N, F.Vy, F.Vz, F.Mx, F.My, F.Mz };
        }

        [Fact]
        public void LoadForce_EveryWayInKeepsEachComponentInItsPlace()
        {
            double[] Expected = { 1, 2, 3, 4, 5, 6 };
            // Factory order N, Vy, Vz, Mx, My, Mz; script Forces1D order N, My, Mz, Mx, Vy, Vz.
            Assert.Equal(Expected, Components(TFactory.Instance().CreateLoadForce(1, 2, 3, 4, 5, 6)));
            Assert.Equal(Expected, Components(CF.ToLoadForce(Initializer.Get_Forces1D(new object[] { 1, 5, 6, 4, 2, 3 }))));
            LoadForce Bending = TFactory.Instance().CreateLoadForce(1, 5, 6);
            Assert.Equal(new double[] { 1, 0, 0, 0, 5, 6 }, Components(Bending));
            Assert.Equal(1.0, Bending.BiaxCoef);
            Assert.Same(Bending, CF.ToLoadForce((object)Bending));
            Assert.Null(CF.ToLoadForce("N=1"));
        }

        [Fact]
        public void ConcreteDLL_SetForcesWritesTheBaseForceAndBadIndexesAreReported()
        {
            TTraceInfo Trace = new TTraceInfo(null);
            var C = new Ralnotec.ConcreteDLL.ConcreteDLL(true, Trace);
            C.SetForces(1, 2, 3, 4, 5, 6);
            TStructure F = C.GetForces(0);
            Assert.Equal(new object[] { 1.0, 2.0, 3.0, 4.0, 5.0, 6.0 }, new[] { F["N"], F["Vy"], F["Vz"], F["Mx"], F["My"], F["Mz"] });
            Assert.Equal(0.0, C.GetForces(7)["N"]);
            Assert.Equal(1.0, C.GetForces(7)["BiaxCoef"]);

            C.SetArrayForcesId(1, new List<object> { Initializer.Get_Forces1D(new object[] { 1, 2, 3, 4, 5, 6 }), TFactory.Instance().CreateLoadForce(7, 0, 0) });
            C.SetBiaxialCoef(1, new List<object> { 0.5, 0.8 });
            Assert.Equal(0.8, C.GetArrayForce(1, 1).BiaxCoef);
            Assert.Equal(7.0, C.GetArrayForce(1, 1).N);
            Assert.Throws<Exception>(() => C.SetArrayForcesId(2, new List<object> { "no force" }));

            Assert.Equal("ForceIndex was not inputed", Assert.Throws<Exception>(() => C.GetArrayForce(1, 2)).Message);
            Assert.Equal("ArrayIndex was not inputed", Assert.Throws<Exception>(() => C.GetArrayForce(9, 0)).Message);
            C.SetBiaxialCoef(1, new List<object> { 0.5 });
            Assert.Equal(0.8, C.GetArrayForce(1, 1).BiaxCoef);
            Assert.Equal(CHelpUtils.s_errorCssCreation, C.CreateCS(new List<object> { new PointD(0, 0), new PointD(1, 0) }, new List<object> { new PointD(0, 0), new PointD(1, 1) }));
            Assert.Contains(Trace.RuntimeErrors, E => E.Message.Contains("Invalid force index = 2"));
            Assert.Contains(Trace.RuntimeErrors, E => E.Message.Contains("BiaxCoefs size = 1"));
            Assert.Contains(Trace.RuntimeErrors, E => E.Message.Contains("CSS was not created"));
        }

        [Fact]
        public void ForceHolder_SelectsByArrayAndForceIndex()
        {
            TTraceInfo Trace = new TTraceInfo(null);
            var H = new XEP_LoadForceHolder();
            H.AttachLogger(Trace);
            // The base array exists from the start but holds no force.
            Assert.Null(H.GetLoadForce(0, 0));
            Assert.Empty(Trace.RuntimeErrors);
            Assert.Null(H.GetLoadForce(0, 0, true));
            Assert.Null(H.GetLoadForce(5, 0, true));
            Assert.Equal(2, Trace.RuntimeErrors.Count);

            XEP_LoadForceArray A = H.AddLoadForceArray(2);
            A.Load.Add(new LoadForce(1, 0, 0, 0, 0, 0));
            A.Load.Add(new LoadForce(2, 0, 0, 0, 0, 0));
            Assert.Same(A.Load[1], H.GetLoadForce(2, 1));
            Assert.Same(A.Load[0], A.GetLoadForce());
            Assert.Null(A.GetLoadForce(2));
            Assert.Null(A.GetLoadForce(-1));
            Assert.False(A.IsBiaxCoefValid || A.IsMaximalCompressionPortionValid);

            H.Clear();
            Assert.Null(H.GetLoadForceArray(2));
            Assert.Empty(H.GetLoadForceArray(0).Load);
        }

        struct SamplePoint { public double X, Y; }
        struct SampleResult { public double Area; public int Count; public DayOfWeek Kind; public SamplePoint Point; }

        [Fact]
        public void HelpUtils_ResultStructuresAndReinfBars()
        {
            TStructure R = CHelpUtils.GenerateResult(new SampleResult { Area = 2.5, Count = 3, Kind = DayOfWeek.Tuesday, Point = new SamplePoint { X = 1, Y = 2 } });
            Assert.Equal(new object[] { 2.5, 3.0, 2.0 }, new[] { R["Area"], R["Count"], R["Kind"] });
            Assert.Equal(2.0, (R["Point"] as TStructure)["Y"]);

            // A script ReinfBar gets its area from the diameter unless it gives one.
            TReinfBar Bar = CF.ToReinfBar(Initializer.Get_ReinfBar(new object[] { 0.1, 0.2, 0.02 }));
            Assert.Equal(new[] { 0.1, 0.2, 0.02, CHelpUtils.BarArea(0.02) }, new[] { Bar.X, Bar.Y, Bar.D, Bar.Area });
            Assert.Equal(5e-4, CF.ToReinfBar(Initializer.Get_ReinfBar(new object[] { 0.1, 0.2, 0.02, 5e-4 })).Area);
            // Array-of-reinforcement items go back to scripts as ReinfBar structures.
            TReinfBar Back = CF.ToReinfBar(new Ralnotec.ConcreteDLL.TArrayOfReinforcementItem(new TReinfBar(0.3, 0.4, 0.01) { Area = 1e-4 }).ConvertSDF());
            Assert.Equal(new[] { 0.3, 0.4, 0.01, 1e-4 }, new[] { Back.X, Back.Y, Back.D, Back.Area });
            Assert.Throws<Exception>(() => CF.ToReinfBar((object)"bar"));
        }

        [Theory]
        [InlineData(0, eTypeDesign.eAuto)]
        [InlineData(1, eTypeDesign.eUniaxialY)]
        [InlineData(2, eTypeDesign.eUniaxialZ)]
        [InlineData(1.5, eTypeDesign.eBiaxial)]
        public void SortInput_DesignMethodCodesReachTheToolbox(double Code, eTypeDesign Expected)
        {
            CEP_SortMultiForceIn In = TFactory.Instance().CreateSortMultiForceIn(3, 1, 2, Code, true, -5);
            Assert.Equal(Expected, In.TypeDesign);
            SEP_SortMultiForceIn S = In.Convert();
            Assert.Equal((int)Expected, (int)S.m_typeDes);
            Assert.Equal(Expected, CEP_DesignReinf4MultiForceIn.Convert(S.m_typeDes));
            Assert.Equal(new object[] { 3, eEP_Bool.eEP_True, -5.0 }, new object[] { S.m_idDesAddData, S.m_symmetricReinf, S.m_limitNormalForce });
            Assert.Equal((double)(int)Expected, XEP_SdfEnumConventor.Instance().Convert(In.TypeDesign));
        }

        [Fact]
        public void EnumCodes_RoundToTheNearestDefinedMemberOrFallBackToTheFirst()
        {
            Assert.Equal(eTypeDesign.eUniaxialZ, EnumEx.ConvertDouble<eTypeDesign>(2.5));
            Assert.Equal(eTypeDesign.eAuto, EnumEx.ConvertDouble<eTypeDesign>(3.5));
            Assert.False(EnumEx.TryConvert(9, out eTypeDesign Unknown));
            Assert.Equal(eTypeDesign.eAuto, Unknown);
        }

        [Fact]
        public void EdgeData_PositionCountsOnlyWhenGivenAndIndexesRound()
        {
            TFactory F = TFactory.Instance();
            SEP_AddEdgeData WithPoint = F.CreateAddEdgeData(2, 0.1, 0.2, 0.5).Convert();
            Assert.Equal(new object[] { 2, 0.1, 0.2, 0.5, eEP_Bool.eEP_True, eEP_Bool.eEP_True },
                new object[] { WithPoint.m_index, WithPoint.m_yPos, WithPoint.m_zPos, WithPoint.m_reinfRatio, WithPoint.m_isPointPositionValid, WithPoint.m_isEdgeSelected });
            SEP_AddEdgeData Deselected = F.CreateAddEdgeData(2.5, 0.5, false).Convert();
            Assert.Equal(new object[] { 2, eEP_Bool.eEP_False, eEP_Bool.eEP_False }, new object[] { Deselected.m_index, Deselected.m_isPointPositionValid, Deselected.m_isEdgeSelected });
            Assert.Equal(eEP_Bool.eEP_False, F.CreateAddEdgeData(3, 0.5).Convert().m_isPointPositionValid);
            Assert.Equal(eEP_Bool.eEP_True, F.CreatedgeSelectionSetting().Convert().m_useEdgeSelection);
            SEP_MultiDesignResultKey Key = F.CreateMultiDesignResultKey(3.5, 1).Convert();
            Assert.Equal(new[] { 4, 1 }, new[] { Key.m_edgeIndex, Key.m_layerIndex });
        }
    }

    public class ConcreteCalculationTests
    {
        static int LastVCID = 500;
        static TAssignment Set(int Line, Assignable Left, TSDFExpression Right) { return new TAssignment(Line, Left, Right, VCID.GetVCID(++LastVCID), new TVCSetting()); }
        static NumericLiteral N(double Value) { return new NumericLiteral(Value); }
        static ExpressionList L(params TSDFExpression[] E) { var R = new ExpressionList(); foreach (var X in E) R.AddExpression(X); return R; }
        static TStructure S(params object[] KeyValues) { var R = new TStructure(""); for (int i = 0; i < KeyValues.Length; i += 2) R[(string)KeyValues[i]] = KeyValues[i + 1]; return R; }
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
            Master.LoadFromString(C.SaveToString());
            Master.IO["Outline"] = Points(0, 0, 0.3, 0, 0.3, 0.5, 0, 0.5);
            Master.IO["Diagram"] = Points(0, 0, 0.002, 30e6);
            Master.IO["Short"] = Points(0, 0, 0.3, 0);
            Master.IO["Concrete"] = Concrete30;
            Master.IO["Steel"] = Steel;
            Master.Calculate(0);

            Assert.True(Master.Context.Trace.RuntimeErrors.Count == 1, Master.Context.Trace.CalcExeErrorReport);
            Assert.True(Master.BuiltInObjects.IsDefined("CONCRETE"));
            Assert.NotEqual(-1.0, Master["res"]);
            Assert.Equal(100.0, Master["n"]);
            Assert.Equal(0.0, Master["area"]);
            var Direct = new TDesigner_Rectangle { ConcreteMaterial = Concrete30, ReinfMaterial = Steel };
            Direct.SetSafetyParams(1.15, 1.5, 1);
            double Expected = (double)((Direct.CalculateArea(0.3, 0.5, 0, 100000)["Lo"] as TStructure)["As_req"]);
            Assert.True(Expected > 0);
            Assert.Equal(Expected, Master["as"]);
            Assert.Equal(-1.0, Master["bad"]);
            Assert.Contains("CSS was not created", Master.Context.Trace.RuntimeErrors[0].Message);
        }
    }
}
