/*
 * Three collections of result views (groups, tables and drawing groups), each filled either from a
 * binary stream or from XML. The binary constructors read an Int32 count and then construct that
 * many items from the same reader, so the items must follow the count in the stream. LoadFromXML
 * clears the collection and adds one item per child node.
 */
using System;
using System.IO;
using System.Xml;


namespace Ralnotec
{
    public class TResultGroupCollection : TResultViewCollection
    {
        internal TResultGroupCollection() { }

        internal TResultGroupCollection(BinaryReader BR, TCalculation Calculation, int Version)
        {
            // A count of zero or less adds nothing; the reader must be positioned at the count
            // written for this collection.
            int Count = BR.ReadInt32();
            for (int I = 0; I < Count; I++)
                Add(new TResultGroup(BR, Calculation, Version));
        }

        internal void LoadFromXML(XmlNode CollectionNode, XmlDocument TransDoc, TCalculation Calculation)
        {
            // Clearing first makes a reload replace the contents rather than append; every child
            // node, of any node type, is handed to the item constructor.
            Clear();
            foreach (XmlNode Node in CollectionNode.ChildNodes)
                Add(new TResultGroup(Node, TransDoc, Calculation));
        }
    }

    public class TResultTableCollection : TResultViewCollection
    {
        internal TResultTableCollection() { }

        internal TResultTableCollection(BinaryReader BR, TCalculation Calculation, int Version)
        {
            // Same count-then-items layout as the group collection, here producing TResultTable
            // items.
            int Count = BR.ReadInt32();
            for (int I = 0; I < Count; I++)
                Add(new TResultTable(BR, Calculation, Version));
        }

        internal void LoadFromXML(XmlNode CollectionNode, XmlDocument TransDoc, TCalculation Calculation)
        {
            Clear();
            foreach (XmlNode Node in CollectionNode.ChildNodes)
                Add(new TResultTable(Node, TransDoc, Calculation));
        }
    }

    public class TDrawingGroupCollection : TResultViewCollection
    {
        internal TDrawingGroupCollection() { }

        internal TDrawingGroupCollection(BinaryReader BR, TCalculation Calculation, int Version)
        {
            int Count = BR.ReadInt32();
            for (int I = 0; I < Count; I++)
                Add(new TDrawingGroup(BR, Calculation, Version));
        }

        internal void LoadFromXML(XmlNode CollectionNode, XmlDocument TransDoc, TCalculation Calculation)
        {
            Clear();
            foreach (XmlNode Node in CollectionNode.ChildNodes)
                Add(new TDrawingGroup(Node, TransDoc, Calculation));
        }
    }


}
