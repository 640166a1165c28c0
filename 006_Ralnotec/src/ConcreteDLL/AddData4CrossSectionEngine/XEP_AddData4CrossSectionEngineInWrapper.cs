using System;
using System.Text;


namespace Ralnotec.ConcreteDLL.AddData4CrossSectionEngine
{
    using EP_ConcreteToolboxLib = Interop.EP_ConcreteToolboxLib;
    /// <summary>
    /// Class wrapping input to the data setting
    /// </summary>
    internal class XEP_AddData4CrossSectionEngineInWrapper
    {
        /// <summary>
        /// Constructor
        /// </summary>
        internal XEP_AddData4CrossSectionEngineInWrapper()
        {
          // The defaults are a compressed-portion request with no cross-section, since ID -1
          // refers to no real one.
          this.InputType   = Ralnotec.BuiltInObjects.ConcreteDLL.AddData4CrossSectionEngine.eXEP_AddData4CrossSectionEngineType_IDLWrapper.eMaximalCompressedPortion;
          // The CSS type setter is private, so every request uses this default type.
          this.CssType     = Ralnotec.BuiltInObjects.ConcreteDLL.AddData4CrossSectionEngine.eXEP_CssType_IDLWrapper.eCssType_ResultantForceWDuser;
          this.FirstValue  = 0.0d;
          this.SecondValue = 0.0d;
          this.CssID       = -1;
        }

        /// <summary>
        /// Converts wrapped values to standard .NET data
        /// </summary>
        internal EP_ConcreteToolboxLib.SEP_AddData4CrossSectionEngineIn Convert()
        {
          EP_ConcreteToolboxLib.SEP_AddData4CrossSectionEngineIn retval = new EP_ConcreteToolboxLib.SEP_AddData4CrossSectionEngineIn();
          // CssID is a long and is cut to int here; values beyond the Int32 range change without
          // any error.
          retval.m_cssID       = (int)this.CssID;
          retval.m_value       = this.FirstValue;
          retval.m_valueSecond = this.SecondValue;
          retval.m_CssType     = Ralnotec.BuiltInObjects.ConcreteDLL.AddData4CrossSectionEngine.Convertor.Convert(this.CssType);
          retval.m_inputType   = Ralnotec.BuiltInObjects.ConcreteDLL.AddData4CrossSectionEngine.Convertor.Convert(this.InputType);
          return retval;
        }

        /// <summary>
        /// Type of input data
        /// </summary>
        internal BuiltInObjects.ConcreteDLL.AddData4CrossSectionEngine.eXEP_AddData4CrossSectionEngineType_IDLWrapper InputType { get; set; }

        /// <summary>
        /// Type of cross-section
        /// </summary>
        internal BuiltInObjects.ConcreteDLL.AddData4CrossSectionEngine.eXEP_CssType_IDLWrapper CssType { get; private set; }

        /// <summary>
        /// First value (compressed zone portion or height ratio for extra rotation point, for other types not used)
        /// </summary>
        internal double FirstValue { get; set; }

        /// <summary>
        /// Second value (currently only for extra rotation point, strain ratio)
        /// </summary>
        internal double SecondValue { get; set; }

        /// <summary>
        /// C.S. ID
        /// </summary>
        internal long CssID { get; set; }
    }
}
