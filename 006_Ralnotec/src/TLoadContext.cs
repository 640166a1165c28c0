using System.IO;

namespace Ralnotec
{
    /// <summary>
    /// Per-load state: the reader and format version, the master calculation, the calculations
    /// being loaded (an embedded one on top of its parent) and the variable scopes open at the
    /// current point, the root calculation at the bottom.
    /// </summary>
    public class TLoadContext
    {
        public BinaryReader BR;
        public int Version;
        public TMasterCLC MasterCLC;
        public TStack<TCalculation> Calculations = new TStack<TCalculation>();
        public TStack<TVarScope> VarScope = new TStack<TVarScope>();

        public TLoadContext(TMasterCLC _MasterCLC) : this(_MasterCLC, _MasterCLC.ParentCalc)
        { }

        public TLoadContext(TMasterCLC _MasterCLC, TCalculation Calculation)
        {
            MasterCLC = _MasterCLC;
            Calculations.Push(Calculation);
            VarScope.Push(Calculation);
        }

        /// <summary>
        /// The calculation being loaded.
        /// </summary>
        public TCalculation Calculation { get { return Calculations.Peek(); } }

        /// <summary>
        /// Reads a component ID written as a string; an ID of another length (an older format) is
        /// upgraded the same way as when it is read from XML.
        /// </summary>
        public string ReadVCID()
        {
            string ID = BR.ReadString();
            return ID.Length == VCID.IdLength ? ID : VCID.UpdatePreviousID(ID);
        }
    }
}
