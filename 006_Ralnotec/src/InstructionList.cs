/*
 * Holds an ordered block of instructions and runs them in sequence, either for plain calculation
 * or for drawing. When drawing, each visual component is laid out after the one returned by the
 * previous step. Both run paths check the context's cancel request and its flow flag around each
 * instruction. When extended info is on, they wrap each step with debugger, test and trace hooks,
 * and they catch errors per instruction so the rest of the block keeps running. The block also
 * saves itself as a count followed by its items, measures and draws its part of a schema diagram,
 * and forwards visitor walks to its children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace Ralnotec
{
    public class InstructionList : Instruction
    {
        /// <summary>
        /// Grows one slot at a time through AddInstruction and is non-null after either
        /// constructor.
        /// </summary>
        public Instruction[] Instructions;

        public InstructionList()
        {
            Instructions = new Instruction[0];
        }
        public InstructionList(TLoadContext LoadContext)
        {
            // The stream holds an Int32 count followed by that many operations, which is what
            // SaveToStream writes after its tag.
            Int32 Count= LoadContext.BR.ReadInt32();
            Instructions = new Instruction[Count];
            // The `as` cast gives null for a loaded operation that is not an Instruction.
            for (Int32 i = 0; i < Count; i++) Instructions[i] = Loader.LoadOp(LoadContext) as Instruction;
        }
        
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((Int32)eComponentType.ctList);
            BW.Write(Instructions.Length);
            foreach (Instruction I in Instructions) I.SaveToStream(BW, SaveContext); 
        }
        internal override void GetCode(TCSCompileContext Context)
        {
            foreach (Instruction I in Instructions) I.GetCode(Context);
        }

        internal Instruction[] GetCoreInstructions()
        {
            // Drops text, image, page break and bookmark entries and keeps every other
            // instruction.
            return Instructions.Where(I => !(I is TText) && !(I is TImage) && !(I is TPageBreak) && !(I is BookMark)).ToArray();
        }

        public override void Calculate(TContext Context)
        {
            foreach (Instruction I in Instructions)
                try
                {
                    // Cancel is checked before each instruction, so an instruction that is already
                    // running finishes first.
                    if (Context.CancelDrawing) break;
                    if (Context.ExtendedInfo)
                    {
                        if (Context.DebugInfo != null) Context.DebugInfo.Break(I);
                        if (Context.TestInfo != null) Context.TestInfo.MarkLine(Context, I);

                        // The push and pop bracket the call so the trace knows which instruction
                        // is running, and if the call throws, the catch block does the pop.
                        Context.Trace.PushInst(I);
                        I.Calculate(Context);
                        Context.Trace.PopInst(I);
                        if (Context.DebugInfo != null) Context.DebugInfo.RestoreOrigStep(I);
                    }
                    else I.Calculate(Context);

                    // A non-Proceed flag set by the instruction ends the block, and the flag stays
                    // set for the caller to see.
                    if (Context.Flag != eInstFlag.Proceed) break;
                }
                catch (Exception E)
                {
                    // pridat do trace informaci o radku programu
                    Context.Trace.TraceError(I.CodeLine, E.Message, Context.CLCs.Peek().ParentCalc.Header.FileName);
                    // Only a trace entry is recorded, and the loop then goes on with the next
                    // instruction. The pop here matches the push made before the failing call.
                    if (Context.ExtendedInfo)
                    {
                        Context.Trace.PopInst(I);
                        if (Context.DebugInfo != null) Context.DebugInfo.BreakOnError(I, E);
                    }
                }
        }
        public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
        {
            foreach (Instruction I in Instructions)
                try
                {
                    // A cancel returns null, unlike the flag exit below, which returns the last
                    // placed component.
                    if (Context.CancelDrawing) return null;
                    if (Context.ExtendedInfo)
                    {
                        if (Context.DebugInfo != null) Context.DebugInfo.Break(I);
                        if (Context.TestInfo != null) Context.TestInfo.MarkLine(Context,I);

                        Context.Trace.PushInst(I);

                    }

                    if (I is VisualComponent)
                    {
                        var VC = I as VisualComponent;
                        // Visibility is stored per settings set, so the same component can show in
                        // one set and be hidden in another.
                        if (VC.Settings[ActiveSet].Visible)
                        {
                            // Size must be known before positioning and position before drawing,
                            // and what DrawBMP returns becomes the anchor for the next component.
                            VC.GetSize(Context, ActiveSet, Language);
                            VC.ReCalculatePosition(Context, PrevVC, ActiveSet);
                            PrevVC = VC.DrawBMP(Context, ActiveSet, Language, PrevVC);

                            if (Context.XmlOutputNode != null)
                                VC.ExportToXML(Context, ActiveSet, Language, Context.XmlOutputNode);
                            // Grows the enclosing size record by this component's extent.
                            Context.SizeStack.Enlarge(VC);
                        }
                        else
                        {
                            // A hidden component still calculates, so any variables it sets stay
                            // current. It takes the previous component's position, or 0,0 when
                            // there is none, and does not become the new anchor.
                            VC.Calculate(Context);
                            if (PrevVC != null)
                            {
                                VC.X = PrevVC.X;
                                VC.Y = PrevVC.Y;
                            }
                            else
                            {
                                VC.X = 0;
                                VC.Y = 0;
                            }
                        }
                    }
                    else PrevVC = I.DrawBMP(Context, ActiveSet, Language, PrevVC);

                    if (Context.ExtendedInfo)
                    {
                        Context.Trace.PopInst(I);
                        if (Context.DebugInfo != null) Context.DebugInfo.RestoreOrigStep(I);
                    }

                    // Returns the last anchor so an enclosing block can keep laying out after it.
                    if (Context.Flag != eInstFlag.Proceed) return PrevVC;
                }
                catch (Exception E)
                {
                    // Prefers the inner exception's message when there is one.
                    TErrorHandler EH = new TErrorHandler(I, (E.InnerException != null) ? E.InnerException.Message : E.Message);

                    // The error box is measured, positioned and drawn like any visual component,
                    // becomes the new anchor and is collected in Context.Errors. Drawing then
                    // carries on with the next instruction.
                    EH.GetSize(Context, ActiveSet, Language);
                    EH.ReCalculatePosition(Context, PrevVC, ActiveSet);
                    EH.CodeLine = I.CodeLine;
                    PrevVC = EH.DrawBMP(Context, ActiveSet, Language, PrevVC);
                    Context.SizeStack.Enlarge(EH);

                    Context.Errors.Add(EH);

                    // pridat do trace informaci o radku programu
                    Context.Trace.TraceError(I.CodeLine, EH.Message, Context.CLCs.Peek().ParentCalc.Header.FileName);
                    if (Context.ExtendedInfo)
                    {
                        Context.Trace.PopInst(I);
                        if (Context.DebugInfo != null) Context.DebugInfo.BreakOnError(I, E);
                    }
                }
            return PrevVC;
        }

        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            Parents.Push(this);
            // Children are visited only when the action returns true for the list itself. A copy
            // of the array is walked, so changes the action makes to Instructions do not alter
            // this walk.
            if (VisitorAction(this, Parents, ActionParams))
                foreach (var I in Instructions.ToArray()) I.Visit(VisitorAction, Parents, Visited, ActionParams);
            Parents.Pop();
        }

        public override void GetSchemaSize(Font F)
        {
            // An empty list has zero size on every side.
            if (Instructions.Length == 0) InstInfo.SchemaSize = new TSchemaSize(0, 0, 0);
            else
            {
                foreach (var I in Instructions) I.GetSchemaSize(F);
                var MaxLeft = Instructions.Max(I => I.InstInfo.SchemaSize.Left);
                var MaxRight = Instructions.Max(I => I.InstInfo.SchemaSize.Right);
                var SumHeight = Instructions.Sum(I => I.InstInfo.SchemaSize.Height);
                // Each side takes the widest child on that side, and the height adds a 3-unit
                // connector gap per child, so children of heights 20 and 30 give 50 + 2 × 3 = 56.
                InstInfo.SchemaSize = new TSchemaSize(MaxLeft, MaxRight, SumHeight + Instructions.Length * 3);
            }
        }

        public override void DrawSchema(Graphics G, Font F, float X, float Y)
        {
            // Children are stacked down one centre line, each preceded by a 3-unit connector. Each
            // child's SchemaSize X and Y are set to where it is drawn, so later hit tests use the
            // drawn position.
            var LX = X; var LY = Y;
            InstInfo.SchemaSize.X = LX;
            InstInfo.SchemaSize.Y = LY;
            foreach (var I in Instructions)
            {
                // Starting at Y 10, the first connector runs from 10 to 13 and the first child is
                // drawn at 13.
                G.DrawLine(CF.BlackPen.Value, LX, LY, LX, LY + 3);
                LY += 3;
                I.InstInfo.SchemaSize.X = LX;
                I.InstInfo.SchemaSize.Y = LY;
                I.DrawSchema(G, F, LX, LY);
                LY += I.InstInfo.SchemaSize.Height;
            }
            // A closing connector below the last child.
            G.DrawLine(CF.BlackPen.Value, LX, LY, LX, LY + 3);
        }

        public void AddInstruction(Instruction I)
        {
            // A container whose content is a VarPointer is dropped silently, and everything else
            // is appended.
            if ((!(I is TContainer)) || (!((I as TContainer).Content is VarPointer)))
            {
                var L = Instructions.Length;
                // Each call grows the array by one, so a list of length 2 becomes length 3 and the
                // new item goes to index 2.
                Array.Resize(ref Instructions, Instructions.Length + 1);
                Instructions[L] = I;
            }
        }

        public void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, object[] ActionParams)
        {
            // Starts a walk with an empty parent stack and an empty visited list.
            Visit(VisitorAction, new TStack<TOperation>(), new List<string>(), ActionParams);
        }
    }
}
