/*
 * A component that is calculated in a context, drawn to a bitmap, exported to XML, walked by a
 * visitor, and sized and drawn as a schema.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace Ralnotec
{
    public interface IVisualComponent
    {
        void Calculate(TContext Context);
        void DrawBMP(TContext Context, Int32 ActiveSet, Int32 Language,  VisualComponent Container);
        void ExportToXML(TContext Context, Int32 ActiveSet, Int32 Language, XmlElement E);

        /// <summary>
        /// VisitorAction receives an object, the parent operation stack and ActionParams, and
        /// returns a Boolean.
        /// </summary>
        void Visit(Func<Object, TStack<TOperation>, Object[], Boolean> VisitorAction, TStack<TOperation> Parents, List<String> Visited, Object[] ActionParams);

        void GetSchemaSize(Font F, TContainer Container);
        void DrawSchema(Graphics G, Font F, Single X, Single Y, TContainer Container);

    }
    
}
