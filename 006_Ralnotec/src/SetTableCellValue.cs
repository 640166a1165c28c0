/*
 * Fills a table cell with rendered content. Calculation and compiled code only run the instruction
 * list. Drawing evaluates Left to a table cell, stores the list as its value and renders the list
 * into a new metafile owned by that cell. The cell is then sized from the measured block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Ralnotec.Table;

namespace Ralnotec
{
    public class SetTableCellValue : Instruction
    {
        private GetField Left;
        private InstructionList IL;

        public SetTableCellValue(int _CodeLine, GetField _Left, InstructionList _IL)
        {
            CodeLine = _CodeLine;
            Left = _Left;
            IL = _IL;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            IL.GetCode(Context);
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((int)eInstCode.SetTableCellValue);
            BW.Write(CodeLine);
            Left.SaveToStream(BW, SaveContext);
            IL.SaveToStream(BW, SaveContext);
        }

        public override void Calculate(TContext Context)
        {
            IL.Calculate(Context);
        }

        public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
        {
            // The result must be a TTableCell; any other type becomes null through "as", and the
            // next line throws.
            var cell = Left.Base.GetResult(Context) as TTableCell;
            cell.Value = IL;

            // The output target and XML node are swapped so the list draws only into the cell,
            // without XML output. The finally block restores them so surrounding output continues
            // where it was.
            TMetafile SaveMF = Context.MF;
            XmlNode SaveXMLNode = Context.XmlOutputNode;
            try
            {
                Context.MF = cell.MF = new TMetafile();
                Context.XmlOutputNode = null;
                // A block pushed at 0,0 collects the size of what is drawn. For example, a popped
                // size of 80 by 12 gives the rectangle 0,0,80,12.
                Context.SizeStack.PushBlock(0, 0);
                IL.DrawBMP(Context, ActiveSet, Language, null);
                TBlockSize CellBlockSize = Context.SizeStack.Pop();
                cell.ContentRectangle = new System.Drawing.RectangleF(0, 0, CellBlockSize.Width, CellBlockSize.Height);
            }
            finally
            {
                Context.MF = SaveMF;
                Context.XmlOutputNode = SaveXMLNode;
                // Runs even when drawing throws, so the cell is resized and marked drawn in every
                // case.
                cell.ResizeSpanCells();

                // Set Drawn flag
                cell.Drawn = true;
            }

            return PrevVC;
        }

        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            Parents.Push(this);

            if (VisitorAction(this, Parents, ActionParams))
            {
                Left.Visit(VisitorAction, Parents, Visited, ActionParams);
                IL.Visit(VisitorAction, Parents, Visited, ActionParams);
            }

            Parents.Pop();
        }
    }
}
