/*
 * A visual component that shows a single text message in red. It keeps the message and takes the
 * VC_ID of the given instruction when that instruction is a VisualComponent, otherwise an empty
 * ID. It sizes itself from the measured text and draws the text at its position. Its XML element
 * carries the message as inner text. Visit is empty, so visitors never go into it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace Ralnotec
{
    public class TErrorHandler : VisualComponent
    {
        public string Message;

        public TErrorHandler(Instruction I, string _Message)
        {
            Message = _Message;
            Settings = TVCSetting.Default;
            VC_ID = (I is VisualComponent) ? (I as VisualComponent).VC_ID : "";
        }

        public override void GetSize(TContext Context, int ActiveSet, int Language)
        {
            SizeF S = CF.MeasureText(Message, Settings[ActiveSet].Style.Font1);
            Size.Width = S.Width;
            // The measured height is split evenly above and below the baseline, so Up + Down
            // equals the text height.
            Size.Up = Size.Down = S.Height / 2;
        }

        public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
        {
            Context.MF.DrawStringCL(Message, Settings[ActiveSet].Style.Font1, CF.RedBrush.Value, X, Y, Size);
            return this;
        }


        public override XmlElement ExportToXML(TContext Context, int ActiveSet, int Language, XmlNode ParentNode)
        {
            XmlElement El = base.ExportToXML(Context, ActiveSet, Language, ParentNode);
            El.InnerText = Message;
            return El;
        }

        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, params object[] ActionParams)
        {
        }
    }
}
