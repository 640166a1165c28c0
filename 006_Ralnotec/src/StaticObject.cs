/*
 * Expression node for a fixed name in the expression language: null, Color, Convert, or one of
 * several enum types. The constructor resolves the name once through Execute and caches the object
 * in Result, which GetResult returns without using the context. GetCode emits the matching C#
 * identifier instead, and saving writes tag 18 and the name. KnownTypes, the GetCode switch and
 * the Execute switch accept the same twelve names.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Ralnotec.DynamicGraphics;
using Ralnotec.Graph;
using Ralnotec.ConcreteDLL.Utils;

namespace Ralnotec
{
    public class StaticObject : TSDFExpression
    {
        /// <summary>
        /// The name as written in the expression. It selects the case in each switch and is the
        /// text that is saved, drawn and returned by ToString.
        /// </summary>
        internal string Type;

        public override Type ReturnType
        {
            get
            {
                // For an enum name, the cached Result is a Type instance, so this yields the
                // runtime type of that Type object, not the enum itself.
                if (Result == null)
                    return typeof(object);
                else
                    return Result.GetType();
            }
        }

        public StaticObject(string _Type)
        {
            Type = _Type;
            // An unknown name throws here, so a StaticObject can only be built from a recognized
            // name.
            Result = Execute();
        }
        public override int Priority => 0;

        internal override void GetCode(TCSCompileContext Context)
        {
            switch(Type)
            {
                case "null":
                    Context.SB.Append("null");
                    break;
                case nameof(Color):
                    Context.SB.Append(nameof(Color));
                    break;
                case nameof(Convert):
                    Context.SB.Append(nameof(Convert));
                    break;
                case "ArrowShape":
                    // Where the language name differs from the C# type, the enum's own type name
                    // is emitted, for example eArrowShape for ArrowShape.
                    Context.SB.Append(typeof(eArrowShape).Name);
                    break;
                case nameof(ContentAlignment):
                    Context.SB.Append(typeof(ContentAlignment).Name);
                    break;
                case nameof(DashStyle):
                    Context.SB.Append(typeof(DashStyle).Name);
                    break;
                case nameof(FontStyle):
                    Context.SB.Append(typeof(FontStyle).Name);
                    break;
                case nameof(HatchStyle):
                    Context.SB.Append(typeof(HatchStyle).Name);
                    break;
                case "PointStyle":
                    Context.SB.Append(typeof(ePointStyle).Name);
                    break;
                case "ResultType":
                    Context.SB.Append(typeof(eResultType).Name);
                    break;
                case "TypeDesign":
                    // Nested enums are emitted qualified with their containing class name.
                    Context.SB.Append(typeof(CEP_DesignReinf4MultiForceIn).Name + "." + typeof(CEP_DesignReinf4MultiForceIn.eTypeDesign).Name);
                    break;
                case "DesignCalculationInfoMode":
                    Context.SB.Append(typeof(CEP_DesignCalculatinoInfoGeneralInput).Name + "." + typeof(CEP_DesignCalculatinoInfoGeneralInput.eDesignCalculationInfoMode).Name);
                    break;
                default:
                    throw new Exception("Unknown type!");
            }
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(18);
            BW.Write(Type);
        }

        public override object GetResult(TContext Context)
        {
            return Result;
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            // Form and Subs get the same size because the node draws the same text either way.
            Form = Subs = CF.GetTextSize(F, Type);

        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {

            CF.DrawText(G, F, Type, X, Y, CF.BlackBrush.Value);

        }

        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            Parents.Push(this);
            // The node has no children, so the visitor's return value is not needed.
            VisitorAction(this, Parents, ActionParams);
            Parents.Pop();
        }

        public override string ToString()
        {
            return Type;
        }

        /// <summary>
        /// Enum names resolve to Type objects, Convert to a TConvert instance, Color to
        /// default(Color) and null to null.
        /// </summary>
        private object Execute()
        {
            switch(Type)
            {
                case nameof(Convert):
                    return new TConvert();
                case nameof(Color):
                    return default(Color);
                case "ArrowShape":
                    return typeof(eArrowShape);
                case nameof(ContentAlignment):
                    return typeof(ContentAlignment);
                case nameof(DashStyle):
                    return typeof(DashStyle);
                case nameof(FontStyle):
                    return typeof(FontStyle);
                case nameof(HatchStyle):
                    return typeof(HatchStyle);
                case "PointStyle":
                    return typeof(ePointStyle);
                case "ResultType":
                    return typeof(eResultType);
                case "TypeDesign":
                    return typeof(CEP_DesignReinf4MultiForceIn.eTypeDesign);
                case "DesignCalculationInfoMode":
                    return typeof(CEP_DesignCalculatinoInfoGeneralInput.eDesignCalculationInfoMode);
                case "null":
                    return null;
                default:
                    throw new Exception("Unknown type!");
            }
        }

        /// <summary>
        /// Any name outside this list makes both the constructor and GetCode throw.
        /// </summary>
        public static List<string> KnownTypes = new List<string>() 
        { 
            "null", 
            nameof(Color), 
            nameof(Convert), 
            "ArrowShape", 
            nameof(ContentAlignment), 
            nameof(DashStyle), 
            nameof(FontStyle), 
            nameof(HatchStyle), 
            "PointStyle", 
            "ResultType", 
            "TypeDesign", 
            "DesignCalculationInfoMode" 
        };
    }

}
