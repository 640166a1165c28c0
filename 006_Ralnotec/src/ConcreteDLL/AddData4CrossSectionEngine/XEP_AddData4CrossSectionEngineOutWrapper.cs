/*
 * Holds the result of one additional-data request to the cross-section engine. It starts as
 * eNotDone, and Convert overwrites it with the engine's output result, mapped through the shared
 * Convertor.
 */
using System;
using System.Text;


namespace Ralnotec.ConcreteDLL.AddData4CrossSectionEngine
{
    using EP_ConcreteToolboxLib = Interop.EP_ConcreteToolboxLib;
    /// <summary>
    /// Class wrapping the output of the add data creation
    /// </summary>
    internal class XEP_AddData4CrossSectionEngineOutWrapper
    {
        /// <summary>
        /// Constructor
        /// </summary>
        internal XEP_AddData4CrossSectionEngineOutWrapper()
        {
          // If Convert is never called, Result keeps this eNotDone default.
          this.Result = Ralnotec.BuiltInObjects.ConcreteDLL.AddData4CrossSectionEngine.eXEP_AddData4CrossSectionEngineResult_IDLWrapper.eNotDone;
        }

        internal void Convert(EP_ConcreteToolboxLib.SEP_AddData4CrossSectionEngineOut data)
        {
          this.Result = Ralnotec.BuiltInObjects.ConcreteDLL.AddData4CrossSectionEngine.Convertor.Convert(data.m_result);
        }
        /// <summary>
        /// The setter is private, so only the constructor and Convert assign the result.
        /// </summary>
        internal BuiltInObjects.ConcreteDLL.AddData4CrossSectionEngine.eXEP_AddData4CrossSectionEngineResult_IDLWrapper Result 
        { get; 
          private set; }
    }
}
