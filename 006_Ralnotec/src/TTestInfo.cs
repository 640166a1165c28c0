namespace Ralnotec
{
    /// <summary>
    /// Hook of a test runner that marks each line run (InstructionList). No test runner is
    /// attached in this tree, so nothing is marked.
    /// </summary>
    public class TTestInfo
    {
        public void MarkLine(TContext Context, Instruction I)
        {
        }
    }
}
