/*
 * Builds and holds a tree of profiler trace nodes, each with a time, a description, optional error
 * and note lists, child nodes and change notifications for data binding. A tree is built either at
 * run time, through the Instruction constructor plus TraceInfo and TraceError, or from XML through
 * LoadFromXML. LoadFromXML picks the node class from the element name and recurses through the
 * XmlNode constructor. SaveToXML writes the same element names and attribute letters back, with
 * each attribute gated by the save context. Finalize has to run before FilterNodes, because
 * filtering compares the Pct values that Finalize computes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Ralnotec
{
    //================================================================================================================
    // Profiler
    //================================================================================================================
    public class TTraceNode : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Nodes holds every child; FilteredNodes is what the view shows, either Nodes itself or a
        /// query over it built by FilterNodes.
        /// </summary>
        public List<TTraceNode> Nodes { set; get; }
        public IEnumerable<TTraceNode> FilteredNodes { private set; get; }
        /// <summary>
        /// Parent is followed upward by IsExpanded and SelectTraceContentNode; it is null for a
        /// root.
        /// </summary>
        public TTraceNode Parent;
        /// <summary>
        /// Holds an Instruction when built at run time, but a boxed int when loaded from XML, so
        /// readers must handle both types.
        /// </summary>
        public object Inst;
        /// <summary>
        /// Both lists stay null until the first entry; HasError and HasNote rely on null meaning
        /// none.
        /// </summary>
        private List<string> _Errors;
        private List<string> _Notes;

        //--------------------------------------------------------------------------------------------------------------
        public string Errors
        {
            get
            {
                // Entries are joined with newlines, the same separator the XML constructor splits
                // on.
                if (_Errors == null) return "";
                return string.Join("\n", _Errors);
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        public string Notes
        {
            get
            {
                if (_Notes == null) return "";
                return string.Join("\n", _Notes);
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        public bool HasError { get { return _Errors != null; } }
        //--------------------------------------------------------------------------------------------------------------
        public bool HasNote { get { return _Notes != null; } }
        //--------------------------------------------------------------------------------------------------------------
        public bool ShowTooltip { get { return ((HasNote || HasError) && (Nodes.Count == 0 || IsExpanded)); } }
        //--------------------------------------------------------------------------------------------------------------
        private bool _Highlighted;
        //--------------------------------------------------------------------------------------------------------------
        public bool Highlighted
        {
            get { return _Highlighted; }
            set
            {
                _Highlighted = value;
                NotifyPropertyChanged("Highlighted");
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        private bool _IsExpanded;
        //--------------------------------------------------------------------------------------------------------------
        public bool IsExpanded
        {
            get { return _IsExpanded; }
            set
            {
                // Setting true recurses through every ancestor, so a deep node becomes visible;
                // setting false changes only this node.
                if (value && Parent != null) Parent.IsExpanded = value;
                _IsExpanded = value;
                // ShowTooltip depends on IsExpanded, so bound tooltips are refreshed too.
                NotifyPropertyChanged("IsExpanded", "ShowTooltip");
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        public bool IsSelected_Node { set; get; }
        public bool IsSelected_Parent { set; get; }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        //--------------------------------------------------------------------------------------------------------------
        // Binding properties
        //--------------------------------------------------------------------------------------------------------------
        public string Description { set; get; }
        public double Time { set; get; }
        /// <summary>
        /// Uses the current culture, so 1234.56 shows as "1234.6 μs" with the local decimal
        /// separator.
        /// </summary>
        public string sTime { get { return Time.ToString("0.0") + " μs"; } }
        public float Pct { set; get; }
        /// <summary>
        /// Pct is a fraction, so 0.1234 shows as "12.34 %".
        /// </summary>
        public string sPct { get { return (100.0f * Pct).ToString("0.00") + " %"; } }
        public int CodeLine { set; get; }

        //--------------------------------------------------------------------------------------------------------------
        public TTraceNode(TTraceNode _Parent, Instruction _Inst, double _Time, string _Description)
        {
            // Both names refer to one list, so before any filtering all children are shown.
            FilteredNodes = Nodes = new List<TTraceNode>();
            Parent = _Parent;
            Inst = _Inst;
            Time = _Time;
            Description = _Description;
            // CodeLine falls back to 0 when there is no instruction.
            CodeLine = (_Inst != null) ? (_Inst.CodeLine) : 0;
        }
        //--------------------------------------------------------------------------------------------------------------
        public TTraceNode(TTraceNode _Parent, XmlNode Node)
        {
            FilteredNodes = Nodes = new List<TTraceNode>();
            Parent = _Parent;
            // Missing attributes leave the defaults: Time 0, Description null and null error and
            // note lists.
            if (Node.Attributes["T"] != null) Time = CF.StrToFloat(Node.Attributes["T"].Value);
            if (Node.Attributes["D"] != null) Description = Node.Attributes["D"].Value;
            if (Node.Attributes["E"] != null) _Errors = new List<string>(Node.Attributes["E"].Value.Split('\n'));
            if (Node.Attributes["N"] != null) _Notes = new List<string>(Node.Attributes["N"].Value.Split('\n'));
            // The value is the instruction hash written by SaveToXML, kept as an int rather than
            // an Instruction.
            if (Node.Attributes["I"] != null) Inst = Convert.ToInt32(Node.Attributes["I"].Value);

            // Every child element must be named N or P, otherwise LoadFromXML throws.
            foreach (XmlNode N in Node.ChildNodes) Nodes.Add(LoadFromXML(this, N));
        }
        //--------------------------------------------------------------------------------------------------------------
        public void SelectTraceNode()
        {
            // The IsExpanded setter expands the ancestors and notifies; IsSelected_Node is an
            // auto-property, so it is notified here.
            IsSelected_Node = IsExpanded = true;
            NotifyPropertyChanged("IsSelected_Node");
        }
        //--------------------------------------------------------------------------------------------------------------
        public void SelectTraceContentNode()
        {
            var N = this;
            while (N != null && N as TTraceNode_Program == null) N = N.Parent;
            if (N != null)
            {
                N.IsSelected_Parent = N.IsExpanded = true;
                N.NotifyPropertyChanged("IsSelected_Parent");
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        public override string ToString()
        {
            return Description;
        }
        //--------------------------------------------------------------------------------------------------------------
        internal void Clear()
        {
            Nodes.Clear();
            if (_Notes != null) _Notes.Clear();
            if (_Errors != null) _Errors.Clear();
            // Points the filter view back at the now empty Nodes, without raising a notification.
            FilteredNodes = Nodes;
            Inst = null;
            Parent = null;
            Description = null;
        }
        //--------------------------------------------------------------------------------------------------------------
        // Loads:
        internal static TTraceNode LoadFromXML(TTraceNode Parent, XmlNode N)
        {
            // The element names match those SaveToXML writes: N for a plain node, P for a program
            // node.
            switch (N.Name)
            {
                case "N": return new TTraceNode(Parent, N);
                case "P": return new TTraceNode_Program(Parent, N);
                default: throw new Exception("Unknown node type in TProfilerNode.LoadFromXML()");
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        internal virtual XmlElement SaveToXML(XmlNode ParentNode, TTrace_SaveContext SaveContext)
        {
            // The element name is decided by the runtime type, so a program node reloads as
            // TTraceNode_Program.
            var Node = CF.AddNode(ParentNode, (this is TTraceNode_Program) ? "P" : "N", null);

            // Invariant culture with one decimal, so 12.345 is written as "12.3".
            if (SaveContext.SaveTime) Node.SetAttribute("T", Time.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture));
            if (SaveContext.SaveDescription) Node.SetAttribute("D", Description);
            if (SaveContext.SaveErrors && _Errors != null) Node.SetAttribute("E", Errors);
            if (SaveContext.SaveNotes && _Notes != null) Node.SetAttribute("N", Notes);
            // The instruction is stored as a hash from the save context, which reloads as an int
            // in Inst.
            if (SaveContext.SaveInstruction) Node.SetAttribute("I", SaveContext.GetInstHash(Inst).ToString());

            // Recursion writes the whole subtree under this node's element.
            foreach (var N in Nodes) N.SaveToXML(Node, SaveContext);
            return Node;
        }
        //--------------------------------------------------------------------------------------------------------------
        // Searches the description, errors and notes of this node for the given text:
        internal bool ContainText(string Text)
        {
            // Null or empty search text matches nothing.
            if (string.IsNullOrEmpty(Text)) return false;

            if (Description != null && Description.IndexOf(Text, 0, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            // Matching is a case-insensitive ordinal substring test on each entry.
            if (_Errors != null && _Errors.FirstOrDefault(E => E.IndexOf(Text, 0, StringComparison.OrdinalIgnoreCase) >= 0) != null) return true;
            if (_Notes != null && _Notes.FirstOrDefault(N => N.IndexOf(Text, 0, StringComparison.OrdinalIgnoreCase) >= 0) != null) return true;
            return false;
        }
        //--------------------------------------------------------------------------------------------------------------
        internal void TraceInfo(string Message)
        {
            if (_Notes == null) _Notes = new List<string>();
            _Notes.Add(Message);
        }
        //--------------------------------------------------------------------------------------------------------------
        internal void TraceError(string Message)
        {
            if (_Errors == null) _Errors = new List<string>();
            _Errors.Add(Message);
        }
        //--------------------------------------------------------------------------------------------------------------
        internal void Finalize(double TotalTime)
        {
            // Stores a fraction of the total, so a node of 250 out of 1000 gets 0.25; double
            // division by zero yields infinity or NaN rather than an exception.
            Pct = Convert.ToSingle(Time / TotalTime);
            foreach (var N in Nodes) N.Finalize(TotalTime);
        }
        //--------------------------------------------------------------------------------------------------------------
        internal void FilterNodes(double MinPct)
        {
            // The comparison is strict, so with MinPct 0.05 a child at exactly 0.05 is hidden;
            // zero or less shows all. The query is lazy and is evaluated again on each
            // enumeration.
            FilteredNodes = (MinPct > 0.0) ? (from N in Nodes where N.Pct > MinPct select N) : Nodes;
            // Recursion goes over all children, not only visible ones, so hidden subtrees are also
            // filtered for when the threshold drops.
            foreach (var N in Nodes) N.FilterNodes(MinPct);
            NotifyPropertyChanged("FilteredNodes");
        }
        //--------------------------------------------------------------------------------------------------------------
        internal void GetAllChildNodes(List<TTraceNode> List)
        {
            // Pre-order: this node comes before its descendants.
            List.Add(this);
            foreach (var N in Nodes) N.GetAllChildNodes(List);
        }
        //--------------------------------------------------------------------------------------------------------------
        internal void NotifyPropertyChanged(params string[] PropNames)
        {
            // Without subscribers nothing is raised.
            if (PropertyChanged != null)
            {
                // One event is raised for each given property name, in order.
                foreach (var Name in PropNames) PropertyChanged.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(Name));
            }
        }
    }
}
