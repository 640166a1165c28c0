using System;
using System.Text;


namespace Ralnotec.ConcreteDLL.AddData4CrossSectionEngine
{
    using EP_ConcreteToolboxLib = Interop.EP_ConcreteToolboxLib;
    /// <summary>
    /// Class implementing additional data setting
    /// </summary>
    [Ralnotec.BuiltInObjects.IDLSKey.RalnotecIDLSKey]
    public class XEP_AddData4CrossSectionEngine : Utils.TInterfaceObjectBase
    {
        internal EP_ConcreteToolboxLib.EP_AddData4CrossSectionEngine Worker;

        /// <summary>
        /// Any failure to get the worker is reported as a missing cross-section, and the original
        /// exception is dropped.
        /// </summary>
        protected override void RegenerateMembers()
        {
            try
            {
                EP_ConcreteToolboxLib.EP_Esa1DCalculator worker = this.ToolBoxContext.Calculator1D;
                this.Worker = worker.GetAddData4CrossSectionEngine();
            }
            catch
            {
                throw new Exception(String.Format("Attempt to work with cross section that was not created ! CssID: {0}, Interface: {1}", this.CssId, "AddData4CrossSectionEngine"));
            }
        }
        protected override void SetLoadForce()
        {
        }

        /// <summary>
        /// Identifies the creation
        /// </summary>
        /// <param name="context">Context</param>
        public XEP_AddData4CrossSectionEngine(Ralnotec.ConcreteDLL.Utils.TInterfaceObjectBaseContext context)
          : base(context)
        {
          // The worker is set up while the object is built, so a missing cross-section makes the
          // constructor throw.
          this.RegenerateMembers();  
        }   

        /// <summary>
        /// Sets the maximal portion of the cross-section thrown by the pressure 
        /// (after cracking according to plain cross-sections hypothesis)
        /// </summary>
        /// 
        /// <param name="csIndex">Cross-section index</param>
        /// <param name="compPortion">Portion of the pressed height (0 .. 1)</param>
        public BuiltInObjects.ConcreteDLL.AddData4CrossSectionEngine.eXEP_AddData4CrossSectionEngineResult_IDLWrapper SetMaximalCompressedPortion(double csIndex, 
                                                                                                                                                  double compPortion)
        {
          XEP_AddData4CrossSectionEngineInWrapper input = new XEP_AddData4CrossSectionEngineInWrapper();
          // Casting to int truncates, so 2.9 becomes 2.
          input.CssID      = (int)csIndex;
          input.FirstValue = compPortion;
          // Only FirstValue is used for this type; SecondValue stays at 0.0.
          input.InputType  = BuiltInObjects.ConcreteDLL.AddData4CrossSectionEngine.eXEP_AddData4CrossSectionEngineType_IDLWrapper.eMaximalCompressedPortion;

          XEP_AddData4CrossSectionEngineOutWrapper output = new XEP_AddData4CrossSectionEngineOutWrapper();

          EP_ConcreteToolboxLib.SEP_AddData4CrossSectionEngineIn inputData = input.Convert();
          // The struct is passed by ref because of the native signature; the engine reply is
          // turned into the wrapper result.
          output.Convert(this.Worker.AddData4CrossSectionEngine(ref inputData));

          return output.Result;
        }

        /// <summary>
        /// Sets the extra rotation point for post processed cross-section
        /// </summary>
        /// 
        /// <param name="csIndex">Cross-section index</param>
        /// <param name="heightRatio">On what part of cross-section heigth should the point be located (0 .. 1)</param>
        /// <param name="strainRatio">What strain (ratio to crz) value should be prescribed in posstprocessed diagram</param>
        public BuiltInObjects.ConcreteDLL.AddData4CrossSectionEngine.eXEP_AddData4CrossSectionEngineResult_IDLWrapper SetExtraRotationPoint(double csIndex, 
                                                                                                                                             double heightRatio, 
                                                                                                                                             double strainRatio)
        {
          XEP_AddData4CrossSectionEngineInWrapper input = new XEP_AddData4CrossSectionEngineInWrapper();
          input.CssID       = (int)csIndex;
          input.FirstValue  = heightRatio;
          input.SecondValue = strainRatio;
          input.InputType   = BuiltInObjects.ConcreteDLL.AddData4CrossSectionEngine.eXEP_AddData4CrossSectionEngineType_IDLWrapper.eExtraRotationPoint;


          XEP_AddData4CrossSectionEngineOutWrapper output = new XEP_AddData4CrossSectionEngineOutWrapper();

          EP_ConcreteToolboxLib.SEP_AddData4CrossSectionEngineIn inputData = input.Convert();
          output.Convert(this.Worker.AddData4CrossSectionEngine(ref inputData));

          return output.Result;
        }
    }
}
