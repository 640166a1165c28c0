using System;
using System.Linq;

namespace Ralnotec.ConcreteDLL.CsCreator
{
    using Interop.EP_ConcreteToolboxLib;
    
    /// <summary>
    /// Wrapper of SEP_VolumeDefinitionData structure from IDL
    /// </summary>
    internal class XEP_VolumeDefinitionDataWrapper
    {
        /// <summary>
        /// Constructor
        /// </summary>
        internal XEP_VolumeDefinitionDataWrapper()
        {
          // Get the amount of memory to be allocated 
          this.ConcreteShapeCount = 0;
          // Every count starts at zero, so converting a fresh wrapper sends a structure that asks
          // for no memory.
          this.BarsReinfCount     = 0;
          this.BarsPressCount     = 0;
          this.CanalsCount        = 0;
        }
        /// <summary>
        /// Function converting the data
        /// </summary>
        internal void Convert(SEP_VolumeDefinitionData data)
        {
          this.ConcreteShapeCount = data.m_concreteShapeCount;
          this.BarsReinfCount     = data.m_barsReinfCount;
          this.BarsPressCount     = data.m_barsPressCount;
          this.CanalsCount        = data.m_canalsCount;
        }
        /// <summary>
        /// Function converting data to .net structure
        /// </summary>
        internal SEP_VolumeDefinitionData Convert()
        {
          SEP_VolumeDefinitionData retData = new SEP_VolumeDefinitionData();

          // Get the amount of memory to be allocated 
          retData.m_concreteShapeCount = this.ConcreteShapeCount;
          retData.m_barsReinfCount     = this.BarsReinfCount;
          retData.m_barsPressCount     = this.BarsPressCount;
          retData.m_canalsCount        = this.CanalsCount;
          return retData;
        }
        /// <summary>
        /// Function preparing data
        /// </summary>
        internal void Prepare(XEP_AddConcreteComponentBase input)
        {
          // At most one concrete shape is counted; a null input or a null Shape gives zero rather
          // than throwing.
          this.ConcreteShapeCount = (input == null) || (input.Shape == null) ? 0 : 1;
          this.BarsReinfCount     = 0;
          this.BarsPressCount     = 0;
          this.CanalsCount        = 0;
        }
        /// <summary>
        /// Function preparing data
        /// </summary>
        internal void Prepare(XEP_AddReinfComponentIn input)
        {
          this.ConcreteShapeCount = 0;
          // The bar count follows the list length; a null input or a null list gives zero, so an
          // empty list and a missing one look the same.
          this.BarsReinfCount     = (input == null) || (input.ReinfBars == null) ? 0 : input.ReinfBars.Count;
          this.BarsPressCount     = 0;
          this.CanalsCount        = 0;
        }
        /// <summary>
        /// Number of concrete shapes
        /// </summary>
        internal int ConcreteShapeCount { get; set; }
        /// <summary>
        /// Number of reinforcing bars
        /// </summary>
        internal int BarsReinfCount { get; set; }
        /// <summary>
        /// Number of pres-stressing bars
        /// </summary>
        internal int BarsPressCount { get; set; }
        /// <summary>
        /// Number of tendons
        /// </summary>
        internal int CanalsCount { get; set; }

    }
}
