/*
 * Holds a constant number of any primitive numeric type and keeps the boxed type it was built
 * with. It can be created from a value or read back from a stream whose layout depends on the file
 * version. SaveToStream writes the newest layout, so a saved literal reloads with the same type.
 * Code generation keeps that type visible through a suffix, while sizing, drawing and ToString all
 * show the value converted to double.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace Ralnotec
{
    //Literal numerical constant
    public class NumericLiteral : NumericExpression
    {
        public NumericLiteral(Object Value)
        {
            Result = Value;
        }

        /// <summary>
        /// Three stream layouts are read: from version 52001 a one-byte type code then the value,
        /// from 42001 a four-byte Int32 code then the value, and before that a bare double with no
        /// code.
        /// </summary>
        public NumericLiteral(BinaryReader BR, int FileVersion)
        {
            if (FileVersion >= 52001)
            {
                switch (BR.ReadByte())
                {
                    case 0: Result = BR.ReadDouble();
                        break;
                    case 1: Result = BR.ReadSingle();
                        break;
                    case 2: Result = BR.ReadUInt16();
                        break;
                    case 3: Result = BR.ReadUInt32();
                        break;
                    case 4: Result = BR.ReadUInt64();
                        break;
                    case 5: Result = BR.ReadInt16();
                        break;
                    case 6: Result = BR.ReadInt32();
                        break;
                    case 7: Result = BR.ReadInt64();
                        break;
                    case 8: Result = BR.ReadSByte();
                        break;
                    case 9: Result = BR.ReadByte();
                        break;  
                    case 10: Result = BR.ReadDecimal();
                        break;
                    // Code 255 is what SaveToStream writes for a type outside its list, so such a
                    // value comes back as a double.
                    case 255 : Result = BR.ReadDouble();
                        break;
                    default :
                        break;
                }
            }
            else if (FileVersion >= 42001)
            {
                switch (BR.ReadInt32())
                {
                    case 0:
                        Result = BR.ReadDouble();
                        break;
                    case 1:
                        Result = BR.ReadSingle();
                        break;
                    case 2:
                        Result = BR.ReadUInt16();
                        break;
                    case 3:
                        Result = BR.ReadUInt32();
                        break;
                    case 4:
                        Result = BR.ReadUInt64();
                        break;
                    case 5:
                        Result = BR.ReadInt16();
                        break;
                    case 6:
                        Result = BR.ReadInt32();
                        break;
                    case 7:
                        Result = BR.ReadInt64();
                        break;
                    case 8:
                        Result = BR.ReadSByte();
                        break;
                    case 9:
                        Result = BR.ReadByte();
                        break;  
                    case 10:
                        Result = BR.ReadDecimal();
                        break;  
                    // In the Int32 layout the fallback code is -1 rather than 255; it is also
                    // followed by a double.
                    case -1:
                        Result = BR.ReadDouble();
                        break;
                }
            }
            else Result = BR.ReadDouble(); //old format
        }

        /// <summary>
        /// Reports the runtime type of the stored value, for example Int32 for a literal read with
        /// code 6, rather than always double.
        /// </summary>
        public override Type ReturnType => Result.GetType();

        public override int Priority
        {
            get { return 0; }
        }

        /// <summary>
        /// For the int 3 this emits 3 with no suffix, for the double 2.5 it emits 2.5d, and for the
        /// decimal 1.25 it emits 1.25m.
        /// </summary>
        internal override void GetCode(TCSCompileContext Context)
        {
            // Longs and decimals are printed in their own type, every other number as a double; all
            // in the invariant culture, so the decimal point is always "." whatever the user locale.
            Context.SB.Append(Result is long || Result is ulong || Result is decimal
                ? Convert.ToString(Result, CultureInfo.InvariantCulture)
                : Convert.ToDouble(Result).ToString(CultureInfo.InvariantCulture));

            //append numeric suffix for double/float/decimal
            if (Result is double) Context.SB.Append("d");
            else if (Result is float) Context.SB.Append("f");
            else if (Result is decimal) Context.SB.Append("m");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            // The Int32 20 comes first, then a byte code chosen by the type name, then the value
            // in that type's width; for the Int32 5 that is 20, code 6 and four bytes holding 5.
            // The codes match the first branch of the stream constructor.
            BW.Write(20);
            #region TypeCode
            switch (Result.GetType().Name)
            {
                case "Double":
                    BW.Write((byte) 0);
                    BW.Write(Convert.ToDouble(Result));
                    break;
                case "Single":
                    BW.Write((byte) 1);
                    BW.Write(Convert.ToSingle(Result));
                    break;
                case "UInt16":
                    BW.Write((byte)2);
                    BW.Write(Convert.ToUInt16(Result));
                    break;
                case "UInt32":
                    BW.Write((byte) 3);
                    BW.Write(Convert.ToUInt32(Result));
                    break;
                case "UInt64":
                    BW.Write((byte) 4);
                    BW.Write(Convert.ToUInt64(Result));
                    break;
                case "Int16":
                    BW.Write((byte) 5);
                    BW.Write(Convert.ToInt16(Result));
                    break;
                case "Int32":
                    BW.Write((byte) 6);
                    BW.Write(Convert.ToInt32(Result));
                    break;
                case "Int64":
                    BW.Write((byte) 7);
                    BW.Write(Convert.ToInt64(Result));
                    break;
                case "SByte":
                    BW.Write((byte) 8);
                    BW.Write(Convert.ToSByte(Result));
                    break;
                case "Byte":
                    BW.Write((byte) 9);
                    BW.Write(Convert.ToByte(Result));
                    break;
                case "Decimal":
                    BW.Write((byte) 10);
                    BW.Write(Convert.ToDecimal(Result));
                    break;
                default : //as double
                    BW.Write((byte) 255);
                    BW.Write(Convert.ToDouble(Result));
                    break;
            }
            #endregion

        }

        public override Object GetResult(TContext Context)
        {
            return Result;
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            // Measures the double form, the same text DrawBMP draws and ToString returns; a long
            // beyond 2^53 or a decimal with many digits is shown rounded by that conversion, even
            // though GetCode writes it exactly.
            Subs = Form = CF.GetTextSize(F,
                Convert.ToDouble(Result).ToString(CultureInfo.InvariantCulture));
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y,
            eDrawStyle DrawStyle)
        {
            CF.DrawText(G, F, Convert.ToDouble(Result)
                .ToString(CultureInfo.InvariantCulture), X, Y, CF.BlackBrush.Value);
        }

        public override void Visit(Func<Object, TStack<TOperation>, object[], bool> VisitorAction,
            TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            // A literal has no children, so the action runs once with this node on top of Parents
            // and the stack is restored before returning.
            Parents.Push(this);
            VisitorAction(this, Parents, ActionParams);
            Parents.Pop();
        }

        public override string ToString()
        {
            return Convert.ToDouble(Result).ToString(CultureInfo.InvariantCulture);
        }
    }
}
