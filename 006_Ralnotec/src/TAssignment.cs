/*
 * Represents one assignment statement of a calculation: an assignable left side receives the value
 * of an expression. Calculate evaluates Right and stores the value into Left. GetCode emits the
 * same statement as C# source, and SaveToStream writes it as a tagged binary record. GetSize
 * evaluates both sides, formats ResultString and ResultBrush and measures the layout; DrawBMP and
 * ExportToXML then read those, so GetSize has to run first on the same settings. DrawBMP also
 * stores Right.Result into Left while it draws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using EP_ConcreteToolboxLib;
using System.Globalization;
using System.Numerics;

namespace Ralnotec
{
    public class TAssignment : VisualComponent
    {
        #region Variables
        /// <summary>
        /// Target of the assignment; its LeftSideString and current Result feed the schema and
        /// trace texts.
        /// </summary>
        public Assignable Left           = null;
        public TSDFExpression Right     = null;
        /// <summary>
        /// Formatted result text, filled by GetSize and read by DrawBMP and ExportToXML, so they
        /// show the text from the last GetSize call (null before any call).
        /// </summary>
        string ResultString             = null;
        /// <summary>
        /// Red when the double result is NaN, black otherwise; set by GetSize.
        /// </summary>
        Brush  ResultBrush              = null;
        #endregion
        #region Properties
        //  Schema Drawing

        public override string SchemaText
        {
            get
            {
                // Shows the left side with its stored value, not the expression. Text longer than
                // 25 characters is cut to its first 25 followed by "...".
                string S = Left.LeftSideString + " = " + CF.ObjectToCompString(Left.Result, eOpType.Undefined);
                if (S.Length > 25) S = S.Substring(0, 25) + "...";

                return CodeLine.ToString() + ": " + S;
            }
        }

        //  Trace Description
        public override string TraceDescription
        {
            get
            {
                return Left.LeftSideString + " = " + CF.ObjectToCompString(Left.Result, eOpType.Undefined);
            }
        }
        #endregion
        #region Constructors
        public TAssignment(int _CodeLine, Assignable _Left, TSDFExpression _Right, string _VC_ID, TVCSetting _Settings)
            : base()
        {
            CodeLine = _CodeLine;
            Left = _Left; Right = _Right; 
            VC_ID = _VC_ID; 
            Settings = _Settings;
        }
        /// <summary>
        /// Same as the first constructor, but also attaches a norm reference built from the given
        /// text and calculation.
        /// </summary>
        public TAssignment(int _CodeLine, Assignable _Left, TSDFExpression _Right, string _NormReference, string _VC_ID, TVCSetting _Settings, TCalculation Calculation)
            : this(_CodeLine, _Left, _Right, _VC_ID, _Settings)
        {
            NormReference = new TNormReference(_NormReference, Calculation);
        }
        #endregion

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            // Tag 100 means the norm reference text is written after Right, 101 means it is
            // absent, so a reader must check the tag before reading that string. The remaining
            // field order is code line, left, right, optional norm text, id, settings.
            BW.Write(NormReference == null ? 101 : 100);
            BW.Write(CodeLine);
            Left.SaveToStream(BW, SaveContext);
            Right.SaveToStream(BW, SaveContext);
            if (NormReference != null)  BW.Write(NormReference.Text);
            BW.Write(VC_ID);
            Settings.SaveToStream(BW, SaveContext);
        }
        internal override void GetCode(TCSCompileContext Context)
        {
            // Emits "left = right;" and adds a conversion only when the left is a variable whose
            // type does not match the expression's return type.
            Left.GetCode(Context);
            Context.SB.Append(" = ");
            if (Left is VarPointer)
            {
                VarPointer LeftVarPtr = Left as VarPointer;
                if (LeftVarPtr.Variable is TDouble)
                {
                    if (CF.IsNumericType(Right.ReturnType))
                    { Right.GetCode(Context);   Context.SB.AppendLine(";"); }
                    else
                    { Context.SB.Append("Convert.ToDouble("); Right.GetCode(Context);  Context.SB.AppendLine(", CultureInfo.InvariantCulture);"); }
                }
                else
                    if (LeftVarPtr.Variable is TBoolean)
                    {
                        // Only an expression already typed Boolean skips Convert.ToBoolean.
                        if (Right.ReturnType == typeof(Boolean))
                        { Right.GetCode(Context); Context.SB.AppendLine(";"); }
                        else
                        { Context.SB.Append("Convert.ToBoolean("); Right.GetCode(Context); Context.SB.AppendLine(", CultureInfo.InvariantCulture);"); }
                    }
                    else

                        if (LeftVarPtr.Variable is TString)
                        {
                            // String expressions pass unchanged; a constant null is emitted as a
                            // null literal, since appending .ToString() to it would fail at run
                            // time; anything else gets .ToString().
                            if (CF.IsStringType(Right.ReturnType))
                            { Right.GetCode(Context); Context.SB.AppendLine(";"); }
                            else
                                if (Right is StaticObject && (Right as StaticObject).Result == null)
                                { Context.SB.AppendLine("null;"); }
                                else
                                { Right.GetCode(Context); Context.SB.AppendLine(".ToString();"); }
                        }
                        else
                        { Right.GetCode(Context); Context.SB.AppendLine(";"); }
            }
            else
            {
                // Assignables that are not plain variables, such as array elements, get no
                // conversion.
                Right.GetCode(Context);
                Context.SB.AppendLine(";");
            }
        }

        /// <summary>
        /// Выполняет расчет
        /// </summary>
        /// <param name="Context">Контекст вычислительного вектора</param>
        public override void Calculate(TContext Context)
        {
            try
            {
                // Right is evaluated before storing; if either step throws, Left is set to its
                // error value before the exception is rethrown, so later statements do not read a
                // stale value.
                Right.GetResult(Context);
                Left.SetValue(Context, Right.Result);
            }
            catch (Exception Ex)
            {
                Left.SetErrorValue(Context);
                throw Ex;
            }
        }

        #region GetSize, DrawBMP, ExportToXML

        public override void GetSize(TContext Context, int ActiveSet, int Language)
        {
            try  
            {  
                // Both sides are evaluated here, with the same error handling as Calculate.
                Left.GetResult(Context);
                Right.GetResult(Context);
            }
            catch (Exception E)          
            {
                Left.SetErrorValue(Context);
                throw E;
            }

            if (Left is VarPointer && (Left as VarPointer).Variable is TDouble)
            {
                TDouble LeftVarDouble = (Left as VarPointer).Variable as TDouble;
                // The raw value is divided by the unit's Coef and formatted with the variable's
                // precision, then Dim is appended. For example, a value of 1500 with Coef 1000
                // shows as 1.5 followed by Dim.
                ResultString = CF.DoubleToCompString(Convert.ToDouble(Right.Result) / LeftVarDouble.Unit.Coef, LeftVarDouble.Precision) + " "
                             + LeftVarDouble.Unit.Dim;
                ResultBrush = double.IsNaN(Convert.ToDouble(Right.Result)) ? CF.RedBrush.Value : CF.BlackBrush.Value;
            }
            else
            {
                // Array targets also have their index evaluated before measuring.
                if (Left is ArrayPointer)
                    (Left as ArrayPointer).Index.GetResult(Context);

                ResultString = CF.ObjectToCompString(Right.Result, eOpType.Undefined);
                ResultBrush = CF.BlackBrush.Value;
            }
            
            // Space reserved for each "=" sign: the glyph width plus 4, of which DrawBMP uses 2 as
            // left padding.
            float dEquality = CF.MeasureText("=", Settings[ActiveSet].Style.Font1).Width + 4;

            // Stays zero when the result is not drawn, so it adds nothing to the layout.
            VCSize ResSize = new VCSize();
            Left.GetSize(Settings[ActiveSet].Style.Font1, false, Settings[ActiveSet].DrawStyle);
            if (Settings[ActiveSet].EqStyle.DrawFormula) Right.GetSize(Settings[ActiveSet].Style.Font1, false, Settings[ActiveSet].DrawStyle);
            if (Settings[ActiveSet].EqStyle.DrawSubst)   Right.GetSize(Settings[ActiveSet].Style.Font1, true, Settings[ActiveSet].DrawStyle);
            if (Settings[ActiveSet].EqStyle.DrawResult)  ResSize = CF.GetTextSize(Settings[ActiveSet].Style.Font2, ResultString);

            // The wrapped layout applies only when both formula and substitution are drawn. Row
            // one is "left = formula"; row two starts at the left side's right edge and holds "=
            // substitution" and, optionally, "= result". Width is the wider row, and Down grows by
            // the height of row two.
            if (Settings[ActiveSet].EqStyle.Wrap && Settings[ActiveSet].EqStyle.DrawFormula && Settings[ActiveSet].EqStyle.DrawSubst)
            {
                Size.Width = Left.Form.Width + dEquality + Right.Form.Width;
                Size.Up = Math.Max(Left.Form.Up, Right.Form.Up);
                Size.Down = Math.Max(Left.Form.Down, Right.Form.Down);

                if (Settings[ActiveSet].EqStyle.DrawResult)
                {
                    // Row two is indented by the left side's width, hence left + "=" +
                    // substitution + "=" + result.
                    Size.Width = Math.Max(Size.Width, Left.Form.Width + dEquality + Right.Subs.Width + dEquality + (int)ResSize.Width);
                    Size.Down += Math.Max(Right.Subs.Up + Right.Subs.Down, (int)(ResSize.Up + ResSize.Down));
                }
                else
                {
                    Size.Width = Math.Max(Size.Width, Left.Form.Width + dEquality + Right.Subs.Width);
                    Size.Down += Right.Subs.Up + Right.Subs.Down;
                }
            }
            else
            {
                // Single-row layout: each drawn part adds its width plus one "=" sign and raises
                // Up and Down to the tallest part.
                Size = Left.Form;
                if (Settings[ActiveSet].EqStyle.DrawFormula)
                {
                    Size.Width += dEquality + Right.Form.Width;
                    Size.Up = Math.Max(Size.Up, Right.Form.Up);
                    Size.Down = Math.Max(Size.Down, Right.Form.Down);
                }
                if (Settings[ActiveSet].EqStyle.DrawSubst)
                {
                    Size.Width += dEquality + Right.Subs.Width;
                    Size.Up = Math.Max(Size.Up, Right.Subs.Up);
                    Size.Down = Math.Max(Size.Down, Right.Subs.Down);
                }
                if (Settings[ActiveSet].EqStyle.DrawResult)
                {
                    Size.Width += dEquality + (int)ResSize.Width;
                    Size.Up = Math.Max(Size.Up, (int)ResSize.Up);
                    Size.Down = Math.Max(Size.Down, (int)ResSize.Down);
                }
            }
        }


        public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
        {
            // X1 and Y1 act as a drawing cursor; the order and widths must match GetSize, or the
            // parts overlap or fall outside the measured Size.
            float X1 = X;
            float Y1 = Y;

            SizeF SZ = CF.MeasureText("=", Settings[ActiveSet].Style.Font1);
            float dEquality = SZ.Width + 4;

            Left.DrawBMP(Context.MF, Settings[ActiveSet].Style.Font1, false, X1, Y1, Settings[ActiveSet].DrawStyle);
            X1 += Left.Form.Width;

            if (Settings[ActiveSet].EqStyle.Wrap && Settings[ActiveSet].EqStyle.DrawFormula && Settings[ActiveSet].EqStyle.DrawSubst)
            {
                Context.MF.DrawStringCL("=", Settings[ActiveSet].Style.Font1, CF.BlackBrush.Value, X1 + 2, Y1, SZ);
                X1 += dEquality;
                Right.DrawBMP(Context.MF, Settings[ActiveSet].Style.Font1, false, X1, Y1, Settings[ActiveSet].DrawStyle);

                // Row two starts back at the left side's right edge, moved down by the formula's
                // descent plus the substitution's ascent, so the rows touch without overlapping.
                X1 = X + Left.Form.Width;
                Y1 = Y + Right.Form.Down + Right.Subs.Up;
                Context.MF.DrawStringCL("=", Settings[ActiveSet].Style.Font1, CF.BlackBrush.Value, X1 + 2, Y1, SZ);
                X1 += dEquality;
                Right.DrawBMP(Context.MF, Settings[ActiveSet].Style.Font1, true, X1, Y1, Settings[ActiveSet].DrawStyle);
                X1 += Right.Subs.Width;

                // The value is stored into Left during drawing, so after a draw Left holds
                // Right.Result even when Calculate was not called.
                Left.SetValue(Context, Right.Result);

                if (Settings[ActiveSet].EqStyle.DrawResult)
                {
                    Context.MF.DrawStringCL("=", Settings[ActiveSet].Style.Font1, CF.BlackBrush.Value, X1 + 2, Y1, SZ);
                    X1 += dEquality;
                    CF.DrawText(Context.MF, Settings[ActiveSet].Style.Font2, ResultString, X1, Y1, ResultBrush);
                }
            }
            else
            {
                if (Settings[ActiveSet].EqStyle.DrawFormula)
                {
                    Context.MF.DrawStringCL("=", Settings[ActiveSet].Style.Font1, CF.BlackBrush.Value, X1 + 2, Y1, SZ);
                    X1 += dEquality;
                    Right.DrawBMP(Context.MF, Settings[ActiveSet].Style.Font1, false, X1, Y1, Settings[ActiveSet].DrawStyle);
                    X1 += Right.Form.Width;
                }
                if (Settings[ActiveSet].EqStyle.DrawSubst)
                {
                    Context.MF.DrawStringCL("=", Settings[ActiveSet].Style.Font1, CF.BlackBrush.Value, X1 + 2, Y1, SZ);
                    X1 += dEquality;
                    Right.DrawBMP(Context.MF, Settings[ActiveSet].Style.Font1, true, X1, Y1, Settings[ActiveSet].DrawStyle);
                    X1 += Right.Subs.Width;
                }

                Left.SetValue(Context, Right.Result);

                if (Settings[ActiveSet].EqStyle.DrawResult)
                {
                    Context.MF.DrawStringCL("=", Settings[ActiveSet].Style.Font1, CF.BlackBrush.Value, X1 + 2, Y1, SZ);
                    X1 += dEquality;
                    CF.DrawText(Context.MF, Settings[ActiveSet].Style.Font2, ResultString, X1, Y1, ResultBrush);
                }
            }

            //  Юзанное нормативное значение
            if (NormReference != null && Settings[ActiveSet].EqStyle.DrawNormRef)
                NormReference.DrawBMP(Context, ActiveSet, this);
            return this;
        }

        //  XML 
        public override XmlElement ExportToXML(TContext Context, int ActiveSet, int Language, XmlNode ParentNode)
        {
            XmlElement El = base.ExportToXML(Context, ActiveSet, Language, ParentNode);
            // Text is "left = expression = result", using ResultString from the last GetSize.
            El.InnerText =  Left.LeftSideString + " = " +  Right.ToString() + " = " + ResultString;

            if (NormReference != null && Settings[ActiveSet].EqStyle.DrawNormRef)
                NormReference.ExportToXML(Context, ActiveSet, Language, El);

            return El;
        }
        #endregion

        public override void Visit(Func< object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            Parents.Push(this);
            // This node stays on the Parents stack while its children are visited. Children are
            // skipped when the action returns false, and the node is popped in both cases.
            if (VisitorAction(this, Parents, ActionParams))
            {
                Left.Visit(VisitorAction, Parents, Visited, ActionParams);
                Right.Visit(VisitorAction, Parents, Visited, ActionParams);
            }
            Parents.Pop();
        }
    }
}
