/*
 * Renders a message string as a drawable component. Calculate and Visit do no work, so all
 * measuring happens at draw time. DrawBMP measures and draws the text with the active settings
 * set's Font2, optionally framed by a padded black rectangle, then enlarges Context.SizeStack by
 * the drawn extent. XML export stores only the message, and the schema view uses the fixed label
 * "EWN".
 */
using System;
using System.Xml;
using System.Drawing;
using System.Collections.Generic;

namespace Ralnotec {
    public class TEWNOutput : IVisualComponent {
        public string Message;
        public double Width;
        public bool DrawRect;
        public TEWNOutput(string _Message, double _Width, bool _DrawRect) {
            Message = _Message;
            Width = _Width;
            DrawRect = _DrawRect;
        }

        #region IVisualComponent Members:
        void IVisualComponent.Calculate(TContext Context) {
        }
        void IVisualComponent.DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent Container) {
            // The string is measured after it has passed through CF.WrapText, so the size reflects
            // the text that is actually drawn.
            string S = CF.WrapText(Message, Container.Settings[ActiveSet].Style.Font2, Width);
            VCSize Sz = CF.GetTextSize(Container.Settings[ActiveSet].Style.Font2, S);
            // The frame adds 5 above, 5 below and 10 to the width, and the text moves 5 to the
            // right. For example, Up 12, Down 4 and Width 80 give a 90 by 26 box with the text at
            // X+5, Y+17.
            if (DrawRect) {
                Sz.Up += 5f;
                Sz.Down += 5f;
                Sz.Width += 10f;
                Context.MF.DrawRectangle(Pens.Black, Container.X, Container.Y, Sz.Width, Sz.Up + Sz.Down);
                CF.DrawText(Context.MF, Container.Settings[ActiveSet].Style.Font2, S, Container.X + 5f, Container.Y + Sz.Up, CF.BlackBrush.Value);
            } else {
                CF.DrawText(Context.MF, Container.Settings[ActiveSet].Style.Font2, S, Container.X, Container.Y + Sz.Up, CF.BlackBrush.Value);
            }
            // The enlarged area uses the padded size when DrawRect is set, so the frame counts
            // toward the component's extent.
            Context.SizeStack.Enlarge(Container.X, Container.Y, Container.X + Sz.Width, Container.Y + Sz.Up + Sz.Down);
        }
        void IVisualComponent.ExportToXML(TContext Context, int ActiveSet, int Language, XmlElement E) {
            E.InnerText = Message;
        }
        void IVisualComponent.Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams) {
        }
        void IVisualComponent.GetSchemaSize(Font F, TContainer Container) {
            Container.InstInfo.SchemaSize = new TSchemaSize("EWN", F);
        }
        void IVisualComponent.DrawSchema(Graphics G, Font F, float X, float Y, TContainer Container) {
            Container.DrawSchema(G, F, X, Y, "EWN");
        }
        #endregion
    }
}
