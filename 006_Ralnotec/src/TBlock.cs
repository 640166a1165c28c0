/*
 * Models a compound statement wrapping an InstructionList; code generation, saving, calculation,
 * drawing, schema and visiting are forwarded to that list. GetSize reports no size of its own.
 * DrawBMP instead opens a block on the context's size stack at this position, draws the contained
 * instructions and pops the accumulated extent into Size. In the schema view the block frames its
 * list with a 3-unit margin.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Ralnotec
{
    public class TBlock : VisualComponent
    {
        public InstructionList Instructions = null;
        #region Constructors
        public TBlock(int _CodeLine, InstructionList _Instructions, string _VC_ID, TVCSetting _Settings)
            : base()
        {
            CodeLine = _CodeLine;
            VC_ID = _VC_ID;
            Settings = _Settings;
            Instructions = _Instructions;
        }
        #endregion

        internal override void GetCode(TCSCompileContext Context)
        {
            Instructions.GetCode(Context);
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            // Tag 105 marks a block record; fields follow as code line, instructions, id,
            // settings.
            BW.Write(105);
            BW.Write(CodeLine);
            Instructions.SaveToStream(BW, SaveContext);
            BW.Write(VC_ID);
            Settings.SaveToStream(BW, SaveContext);
        }

        public override void Calculate(TContext Context)
        {
            Instructions.Calculate(Context);
        }

        #region GetSize, DrawBMP, GetSchemaSize, DrawSchema

        public override void GetSize(TContext Context, int ActiveSet, int Language)
        {
            // Zero because the extent is known only after the children are drawn; DrawBMP fills
            // Size.
            Size.Width = 0;
            Size.Up = 0;
            Size.Down = 0;
        }

        public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
        {
            // PushBlock and PopBlock must stay paired; the popped extent becomes this block's
            // Size, and this block is passed to the list as the preceding component.
            Context.SizeStack.PushBlock(X, Y);
            Instructions.DrawBMP(Context, ActiveSet, Language, this);
            Context.SizeStack.PopBlock(ref Size, true);
            return this; 
        }
        
        public override void GetSchemaSize(Font F)
        {
            Instructions.GetSchemaSize(F);
            // Adds 3 on each side and 6 to the height, matching the frame drawn in DrawSchema with
            // the children shifted down by 3.
            InstInfo.SchemaSize = new TSchemaSize(Instructions.InstInfo.SchemaSize.Left + 3, Instructions.InstInfo.SchemaSize.Right + 3, Instructions.InstInfo.SchemaSize.Height + 6);
        }
        
        public override void DrawSchema(Graphics G, Font F, float X, float Y)
        {
            // Green when the last drawing gave the block a non-zero width, silver otherwise.
            G.DrawRectangle(Size.Width > 0 ? Pens.Green : Pens.Silver, X - InstInfo.SchemaSize.Left, Y, InstInfo.SchemaSize.Width, InstInfo.SchemaSize.Height);  
            Instructions.DrawSchema(G, F, X, Y + 3);
        }

        #endregion

        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            Parents.Push(this);
            if (VisitorAction(this, Parents, ActionParams))  
                Instructions.Visit(VisitorAction, Parents, Visited, ActionParams);
            Parents.Pop();
        }
    }
}
