/*
 * Collects trace output as XML text. Each AddRun wraps a trace node in a Run element carrying CLC,
 * Member, Place and Combi attributes, then keeps the serialized string. SaveToXML joins all stored
 * runs under one Root element and writes them as a UTF-8 file. TRuntimeError formats a line
 * number, message and CLC name for display.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;


namespace Ralnotec
{
    public static class TraceGlobalSettings
    {
        public static bool IsDetailedTrace { get; set; } = true;
    }

    public class TRuntimeError
    {
        public int CodeLine { get; set; }
        public string Message { get; set; }
        public string CLC { get; set; }
        internal string Text { get { return CodeLine.ToString("000000") + ": " + Message + " (" + CLC + ")"; } }


        public TRuntimeError(int _CodeLine, string _Message, string _CLC)
        {
            CodeLine = _CodeLine;
            Message = _Message;
            CLC = _CLC;

        }

        public override string ToString()
        {
            return @"RunTimeError: """ + Message + @"""";
        }
    }

    public class TTraceHolder
    {
        List<string> Runs = new List<string>();
        TTrace_SaveContext SaveContext;

        public string Text
        {
            get
            {
                // Runs are joined with newlines, so an empty holder yields an empty string.
                return string.Join("\n", Runs);
            }
        }

        public TTraceHolder(eTraceDetail Detail)
        {
            SaveContext = new TTrace_SaveContext(eTraceDetail._Description_Error_Note);
        }

        public void SaveToXML(string Filename)
        {
            File.WriteAllText(Filename, "<Root>\n" + Text + "\n</Root>", Encoding.UTF8);
        }

        public void AddRun(TTraceNode Node, string CLC, string MemberID, string PlaceID, string CombiID)
        {
            XmlDocument D = new XmlDocument();
            XmlNode RootNode = D.AppendChild(D.CreateElement("Root"));
            XmlElement RunNode = RootNode.AddNode("Run");
            RunNode.SetAttribute("CLC", CLC);
            RunNode.SetAttribute("Member", MemberID);
            RunNode.SetAttribute("Place", PlaceID);
            RunNode.SetAttribute("Combi", CombiID);

            Node.SaveToXML(RunNode, SaveContext);
            // Each run is kept as the string ReformatXML returns for its Root element; Text and
            // SaveToXML join these strings without parsing them.
            Runs.Add(RootNode.ReformatXML());
        }
    }
}
