/*
 * Runs a condition-controlled loop in three forms: emitted as a C# while statement, calculated,
 * and drawn. Calculation and drawing share one control pattern. The condition is evaluated before
 * each pass and must yield a bool; the body runs, then Context.Flag decides whether to stop. A
 * static iteration cap can abort with an exception. GetSchemaSize must run before DrawSchema,
 * which reads both this size and the body's.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using static Ralnotec.Constants;

namespace Ralnotec
{
    public class WHILE : Instruction
    {

        /// <summary>
        /// Shared by every WHILE; 0 or less disables the cap.
        /// </summary>
        public static int MaxIterations = 0;

        public TSDFExpression Condition;
        public InstructionList Instructions;

        /// <summary>
        /// One anchor component is reused for every pass: it is repositioned after the previous
        /// pass's output and handed to the body as its predecessor.
        /// </summary>
        private VisualComponent VC = new VisualComponent { Settings = new TVCSetting(0, 0) };

        public WHILE(int _CodeLine, TSDFExpression _Condition, InstructionList _Instructions)
        {
            CodeLine = _CodeLine;

            Condition = _Condition;
            Instructions = _Instructions;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("while( ");
            Condition.GetCode(Context);
            Context.SB.AppendLine(") {");

            Instructions.GetCode(Context);

            Context.SB.AppendLine("}");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write((int)eInstCode.WHILE);
            BW.Write(CodeLine);

            Condition.SaveToStream(BW, SaveContext);
            Instructions.SaveToStream(BW, SaveContext);
        }

        public override void Calculate(TContext Context)
        {
            int num = 0;
            // The cast throws if the condition does not evaluate to a bool.
            while ((bool)Condition.GetResult(Context))
            {
                if (Context.ExtendedInfo)
                {
                    // With extended info, each pass is traced as its own iteration, numbered from
                    // 0.
                    Context.Trace.PushIteration(Instructions, num);
                    Instructions.Calculate(Context);
                    Context.Trace.PopInst(Instructions);
                }
                else
                {
                    Instructions.Calculate(Context);
                }

                // Exit, Restart and Return leave the flag set, so outer instructions also stop.
                // Break is consumed and ends only this loop. Next is consumed and the loop goes on
                // to the next condition check.
                switch (Context.Flag)
                {
                    case eInstFlag.Exit:
                        return;
                    case eInstFlag.Restart:
                        return;
                    case eInstFlag.Return:
                        return;
                    case eInstFlag.Break:
                        Context.Flag = eInstFlag.Proceed;
                        return;
                    case eInstFlag.Next:
                        Context.Flag = eInstFlag.Proceed;
                        break;
                }

                num++;
                // Checked after the increment and before the condition is evaluated again. With
                // MaxIterations 3, the exception is thrown right after the third pass, even if the
                // condition would then be false.
                if (MaxIterations > 0 && num >= MaxIterations)
                {
                    throw new Exception("Maximum number of WHILE cycles reached (" + MaxIterations.ToString() + ")");
                }
            }
        }

        public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
        {
            int num = 0;
            while ((bool)Condition.GetResult(Context))
            {
                // After the first pass, PrevVC is the last component drawn by the body, so
                // successive passes are laid out one after another.
                VC.ReCalculatePosition(Context, PrevVC, ActiveSet);

                if (Context.ExtendedInfo)
                {
                    Context.Trace.PushIteration(Instructions, num);
                    PrevVC = Instructions.DrawBMP(Context, ActiveSet, Language, VC);
                    Context.Trace.PopInst(Instructions);
                }
                else
                {
                    PrevVC = Instructions.DrawBMP(Context, ActiveSet, Language, VC);
                }

                switch (Context.Flag)
                {
                    case eInstFlag.Exit:
                        return PrevVC;
                    case eInstFlag.Restart:
                        return PrevVC;
                    case eInstFlag.Return:
                        return PrevVC;
                    case eInstFlag.Break:
                        Context.Flag = eInstFlag.Proceed;
                        return PrevVC;
                    case eInstFlag.Next:
                        Context.Flag = eInstFlag.Proceed;
                        break;
                }

                num++;
                if (MaxIterations > 0 && num >= MaxIterations)
                {
                    throw new Exception("Maximum number of WHILE cycles reached (" + MaxIterations.ToString() + ")");
                }
            }

            // If the condition is false at once, the incoming PrevVC is returned unchanged.
            return PrevVC;
        }

        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            Parents.Push(this);

            // Only the body is passed on to the visitor; the condition is not visited.
            if (VisitorAction(this, Parents, ActionParams))
            {
                Instructions.Visit(VisitorAction, Parents, Visited, ActionParams);
            }

            Parents.Pop();
        }

        #region 'Schema

        public override void GetSchemaSize(Font F)
        {
            Instructions.GetSchemaSize(F);
            // Example: a body 100 wide and 50 high gives 120 wide and 73 high. SchemaIFSize (20)
            // is added to each dimension, plus SchemaMargin (3) to the height.
            InstInfo.SchemaSize = new TSchemaSize(0, Instructions.InstInfo.SchemaSize.Width + SchemaIFSize, Instructions.InstInfo.SchemaSize.Height + SchemaIFSize + SchemaMargin);
        }

        public override void DrawSchema(Graphics G, Font F, float X, float Y)
        {
            // The line number is centred on X at the marker's middle height, Y + SchemaIFSize.
            SizeF sz = CF.MeasureText(CodeLine.ToString(), F);

            G.DrawString(CodeLine.ToString(), F, CF.BlackBrush.Value, X - sz.Width / 2, Y + SchemaIFSize - sz.Height / 2);

            // top-var line
            G.DrawLine(CF.BlackPen.Value, X - SchemaIFSize, Y, X + SchemaIFSize / 2, Y);

            // bottom-var line
            G.DrawLine(CF.BlackPen.Value, X - SchemaIFSize, Y + SchemaIFSize * 2, X + SchemaIFSize / 2, Y + SchemaIFSize * 2);
            G.DrawLine(CF.BlackPen.Value, X - SchemaIFSize, Y, X - SchemaIFSize, Y + SchemaIFSize * 2);

            // triangles
            G.DrawLine(CF.BlackPen.Value, X + SchemaIFSize / 2, Y, X + SchemaIFSize, Y + SchemaIFSize);
            G.DrawLine(CF.BlackPen.Value, X + SchemaIFSize / 2, Y + SchemaIFSize * 2, X + SchemaIFSize, Y + SchemaIFSize);

            // The body sits SchemaIFSize right of X, shifted by its own Left offset. Connectors
            // run from the marker's point to the body's top. A return path runs from X down to the
            // bottom line and across to the body column.
            var childX = X + SchemaIFSize + Instructions.InstInfo.SchemaSize.Left;
            var childY = Y + SchemaIFSize + SchemaMargin;
            var bottomLineY = Y + InstInfo.SchemaSize.Height;
            G.DrawLine(CF.BlackPen.Value, X + SchemaIFSize, Y + SchemaIFSize, childX, Y + SchemaIFSize);
            G.DrawLine(CF.BlackPen.Value, childX, Y + SchemaIFSize, childX, childY);
            Instructions.DrawSchema(G, F, childX, Y + SchemaIFSize);
            G.DrawLine(CF.BlackPen.Value, childX, childY + Instructions.InstInfo.SchemaSize.Height, childX, bottomLineY);
            G.DrawLine(CF.BlackPen.Value, X, Y + SchemaIFSize * 2, X, bottomLineY);
            G.DrawLine(CF.BlackPen.Value, X, bottomLineY, childX, bottomLineY);
        }

        #endregion
    }
}
