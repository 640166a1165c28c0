using System;
using System.IO;
using System.Linq;
using EngineExample;
using Ralnotec;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The engine example's calculation (assignments, FOR, WHILE, IF, SWITCH, a user function,
    /// operators and a MATH call) saved, loaded and run the two ways a caller does it.
    /// </summary>
    public class EngineTests
    {
        private static void AssertResults(TMasterCLC Master)
        {
            Assert.False(Master.Context.Trace.HasErrors, Master.Context.Trace.CalcExeErrorReport);
            Assert.Equal(30.0, Master["sum"]);
            Assert.Equal("k is three", Master["label"]);
            Assert.Equal(true, Master["ok"]);
            Assert.Equal(2.0, (double)Master["root"], 9);
        }

        [Fact]
        public void SavedCalculationRunsFromStringAndFile()
        {
            var FromString = new TMasterCLC();
            FromString.LoadFromString(SampleCalculation.Build().SaveToString());
            FromString.IO["Count"] = 4.0;
            FromString.Calculate(0);
            AssertResults(FromString);

            string FileName = Path.Combine(Path.GetTempPath(), "EngineTests_" + Guid.NewGuid().ToString("N") + ".clc");
            try
            {
                using (var BW = new BinaryWriter(File.Create(FileName)))
                {
                    BW.Write(170005);
                    SampleCalculation.Build().SaveToStream(BW, new TSaveContext(eExternCLCReferenceType.Embedded));
                }
                var FromFile = new TMasterCLC(FileName);
                FromFile.IO["Count"] = 4.0;
                FromFile.Calculate(0, true);
                AssertResults(FromFile);
                // Calculating again starts from a clean trace and the same values.
                FromFile.Calculate(0, true);
                AssertResults(FromFile);
            }
            finally { File.Delete(FileName); }
        }

        /// <summary>
        /// A value that cannot be converted stops only its own line: the error is in the trace
        /// with the line and the file, the following lines still run, and with ExtendedInfo the
        /// trace tree saved by TTraceHolder shows the error under the program node.
        /// </summary>
        [Fact]
        public void BadConversionLandsInTrace()
        {
            TCalculation C = SampleCalculation.Build();
            var Bad = new TAssignment(9, new VarPointer(C.Variables["root"], null, C), new StringLiteral("abc"), VCID.GetVCID(999), new TVCSetting());
            C.Program.IL.Instructions = new Instruction[] { Bad }.Concat(C.Program.IL.Instructions).ToArray();
            var Master = new TMasterCLC();
            Master.LoadFromString(C.SaveToString());
            Master.IO["Count"] = 4.0;
            Master.Context.ExtendedInfo = true;
            Master.Calculate(0);

            TRuntimeError Error = Assert.Single(Master.Context.Trace.RuntimeErrors);
            Assert.Equal(9, Error.CodeLine);
            Assert.StartsWith("000009: ", Master.Context.Trace.CalcExeErrorReport);
            Assert.Equal(30.0, Master["sum"]);
            Assert.Equal(2.0, (double)Master["root"], 9);

            var Holder = new TTraceHolder(eTraceDetail._All);
            Holder.AddRun(Master.Context.Trace.Root, "Sample.clc", "M1", "P1", "1");
            Assert.Contains("<P ", Holder.Text);
            Assert.Contains("E=\"" + Error.Message, Holder.Text);
        }
    }
}
