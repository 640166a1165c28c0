/*
 * Collects modification commands as text and returns them as one script string. Each method
 * appends one complete statement ending in a semicolon, and GetCommands joins them without
 * separators. For example, ChangeCrossSection with A adds ChangeCrossSection("A");.
 */
using System.Collections.Generic;

namespace Ralnotec.SENModificator
{
    [IsConst]
    public class TSenModificator
    {
        private List<string> Cmds = new List<string>();

        public int Count
        {
            get { return Cmds.Count; }
        }

        public void Clear()
        {
            Cmds.Clear();
        }

        public void ChangeCrossSection(string NewCS)
        {
            // The name is placed between the quotes as given, with no escaping.
            Cmds.Add("ChangeCrossSection(\"" + NewCS + "\");");
        }

        public void ChangeCompositeAction(double NewCA)
        {
            Cmds.Add("ChangeCompositeAction(" + CF.DoubleToStr(NewCA,4) + ");");
        }

        public void ChangeCompositeAction(string NewCA)
        {
            Cmds.Add("ChangeCompositeAction(\"" + NewCA + "\");");
        }

        public string GetCommands()
        {
            return string.Join("", Cmds);
        }

        public override string ToString()
        {
            // Shows only the command count, for example SenModificator(2).
            return "SenModificator(" + Cmds.Count.ToString() + ")";
        }
    }
}
