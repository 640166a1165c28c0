using System.Xml;

namespace Ralnotec
{
    /// <summary>
    /// Trace node of one program run: the main program of a calculation, a class method or a user
    /// function. It is saved as element "P", so a loaded trace still knows where each program
    /// starts (TTraceNode.SelectTraceContentNode).
    /// </summary>
    public class TTraceNode_Program : TTraceNode
    {
        public TTraceNode_Program(TTraceNode _Parent, InstructionList _Program, string _Description)
            : base(_Parent, _Program, 0, _Description)
        {
        }

        public TTraceNode_Program(TTraceNode _Parent, XmlNode Node)
            : base(_Parent, Node)
        {
        }
    }
}
