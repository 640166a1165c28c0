/*
 * Reads one serialized operation tree from the binary reader LoadContext.BR and rebuilds it as
 * TOperation objects. LoadOp reads an Int32 tag, chooses the node type for it, then reads that
 * node's payload. Child nodes are read by calling LoadOp again, so the stream is a depth-first,
 * pre-order layout. Many tags read extra fields only when LoadContext.Version reaches a threshold,
 * so older streams still load with default values. GetVarPointer resolves a bare variable name
 * against LoadContext.VarScope, and the static IsConst_Allowed flag decides whether const markers
 * read for field and method access are kept.
 */
using System;

using System.Linq;

namespace Ralnotec
{
	public static class Loader
	{
		/// <summary>
		/// Consumes exactly one node, including all of its children, and leaves BR just past that
		/// node's last byte, so the caller's next read starts at the following sibling or field. C#
		/// evaluates constructor arguments left to right, so the order of the arguments in each
		/// case is the byte layout of that node. Reordering arguments, or moving a read into a
		/// local variable, changes which bytes go where. Each `as` cast gives null instead of
		/// throwing when a child has a different node type.
		/// </summary>
		public static TOperation LoadOp(TLoadContext LoadContext)
		{
			// This tag is the only thing read before the switch. Every branch must read the rest
			// of its node, even when the value is then thrown away, or every read after it is
			// misaligned.
			int ID = LoadContext.BR.ReadInt32();
			switch (ID)
			{
				case 1: // CCT_EXP_LIST
					// These three list types receive the whole context and read their own element
					// count and elements, so their layout is defined in their constructors, not
					// here.
					return new ExpressionList(LoadContext);
				case 2:
					return new InstructionList(LoadContext);
				case 3:
					return new CaseList(LoadContext);

				case 5:
					// The scope is stored as a single byte and cast straight to eScope.
					return new ThisPointer((eScope)LoadContext.BR.ReadByte());
				case 6:
					return new IOPointer(LoadContext.BR.ReadString());
				case 7: // CCT_EXP_IDENTVAR_GLOB
					// Tags 7, 8 and 9 carry the scope in the tag itself. Tag 11 stores only the
					// name and has its scope looked up in GetVarPointer.
					return new VarPointer(eScope.Global, LoadContext.BR.ReadString(), LoadContext);
				case 8:
					return new VarPointer(eScope.Function, LoadContext.BR.ReadString(), LoadContext);
				case 9:
					return new VarPointer(eScope.Class, LoadContext.BR.ReadString(), LoadContext);
				case 10:
					// The target expression is read before the name string, because it is the
					// first argument.
					return new Initializer_Old(LoadOp(LoadContext) as Assignable, LoadContext.BR.ReadString());
				case 11:
					return GetVarPointer(LoadContext.BR.ReadString(), LoadContext);
				case 12:
					// From version 60002 a boolean const marker follows the name. ReadBoolean is
					// the left operand of &&, so the byte is always consumed, even when
					// IsConst_Allowed is false and the marker is then dropped. Older streams have
					// no marker and get false.
					return new GetField(LoadOp(LoadContext) as TSDFExpression, LoadContext.BR.ReadString(), ((LoadContext.Version >= 60002) ? (LoadContext.BR.ReadBoolean() && IsConst_Allowed) : false));
				case 13:
					return new GetMethod(LoadOp(LoadContext) as TSDFExpression, LoadContext.BR.ReadString(), LoadOp(LoadContext) as ExpressionList, ((LoadContext.Version >= 60002) ? (LoadContext.BR.ReadBoolean() && IsConst_Allowed) : false));
				case 14:
					return new ArrayPointer(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);
				case 15:
					return new BuiltInObjectPointer(LoadContext.MasterCLC, LoadContext.BR.ReadString());
				case 16:
					return new CalculationPointer(LoadContext.BR.ReadString());
				case 17:
					return new Initializer(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as ExpressionList, LoadContext.Calculation);
				case 18:
					return new StaticObject(LoadContext.BR.ReadString());
				case 19:
					// The statement id is the first argument, so when present it comes before both
					// children. Streams older than 51005 have no id and get 0.
					return new SetTableCellValue((LoadContext.Version >= 51005) ? LoadContext.BR.ReadInt32() : 0, LoadOp(LoadContext) as GetField, LoadOp(LoadContext) as InstructionList);

				case 20: // CCT_CONSTANT_NUM
					// NumericLiteral reads its own payload and receives the version, so any change
					// to its format is handled there rather than here.
					return new NumericLiteral(LoadContext.BR, LoadContext.Version);
				case 21: // CCT_CONSTANT_STR
					return new StringLiteral(LoadContext.BR.ReadString());
				case 22:
					return new BoolLiteral(LoadContext.BR.ReadBoolean());

				case 31:
					// This is the pattern used by most statement tags below: from 51005 an Int32
					// id comes first, and older streams get 0 with the same child layout after it.
					// For IF the children are the condition, then two instruction lists in stream
					// order.
					if (LoadContext.Version >= 51005)
						return new IF(LoadContext.BR.ReadInt32(), LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as InstructionList, LoadOp(LoadContext) as InstructionList);
					return new IF(0, LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as InstructionList, LoadOp(LoadContext) as InstructionList);
				case 32:
					if (LoadContext.Version >= 51005)
						return new FOR(LoadContext.BR.ReadInt32(), LoadOp(LoadContext) as VarPointer, LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as InstructionList);
					return new FOR(0, LoadOp(LoadContext) as VarPointer, LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as InstructionList);
				case 33:
					if (LoadContext.Version >= 51005)
						return new WHILE(LoadContext.BR.ReadInt32(), LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as InstructionList);
					return new WHILE(0, LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as InstructionList);
				case 34:
					return new TCommand(LoadOp(LoadContext) as TSDFExpression);
				case 35:
					if (LoadContext.Version >= 51005)
						return new TPageBreak(LoadContext.BR.ReadInt32(), LoadContext.ReadVCID(), new TVCSetting(LoadContext));
					if (LoadContext.Version >= 50001)
						return new TPageBreak(0, LoadContext.ReadVCID(), new TVCSetting(LoadContext));
					return new TPageBreak(0, "", new TVCSetting());
				case 36:
					return new SetFlag((LoadContext.Version >= 51005) ? LoadContext.BR.ReadInt32() : 0, (eInstFlag)LoadContext.BR.ReadInt32());

				case 37:
					// The switch subject must load as a PrimaryExpression. The CaseList and a
					// final InstructionList follow it.
					return new SWITCH((LoadContext.Version >= 51005) ? LoadContext.BR.ReadInt32() : 0, LoadOp(LoadContext) as PrimaryExpression, LoadOp(LoadContext) as CaseList, LoadOp(LoadContext) as InstructionList);
				case 38:
					return new Case(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as InstructionList);

				case 39:
					// From 60001 the stored function name is used as it is. Older names are
					// rewritten so that the part after the last '|' becomes the number of
					// arguments actually loaded.
					if (LoadContext.Version >= 60001)
					{
						return new CallFunction(LoadContext.BR.ReadString(), LoadOp(LoadContext) as ExpressionList);
					}
					else
					{
						string FFN = LoadContext.BR.ReadString();
						ExpressionList Exp = LoadOp(LoadContext) as ExpressionList;
						// Example: FFN "Lib|Area|2" with three loaded arguments becomes
						// "Lib|Area|3". If FFN has no '|', LastIndexOf gives -1 and Substring(0,
						// 0) is empty, so the name becomes just "3". The argument list must be
						// read before the name is built, which is why FFN is held in a local
						// first.
						return new CallFunction(FFN.Substring(0, FFN.LastIndexOf('|') + 1) + Exp.Count, Exp);
					}

				case 40:
					if (LoadContext.Version >= 51005)
						return new Return(LoadContext.BR.ReadInt32(), LoadOp(LoadContext) as TSDFExpression);
					return new Return(0, LoadOp(LoadContext) as TSDFExpression);
				case 41:
					if (LoadContext.Version >= 51005)
						return new BookMark(LoadContext.BR.ReadInt32(), LoadContext.BR.ReadString());
					return new BookMark(0, LoadContext.BR.ReadString());
				case 42:
					// Unlike the version-gated tags, tag 42 always reads an Int32 id first. It is
					// followed by the loop variable, the collection expression and the body.
					return new FOREACH(LoadContext.BR.ReadInt32(), LoadOp(LoadContext) as VarPointer, LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as InstructionList);
				case 43:
					return new TOutParam(LoadOp(LoadContext) as VarPointer);
				case 44:
					// Tag 44 is a FOR with an extra single Instruction read between the second
					// expression and the body. Like tag 42 it always reads an id.
					return new FOR(LoadContext.BR.ReadInt32(), LoadOp(LoadContext) as VarPointer, LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as Instruction, LoadOp(LoadContext) as InstructionList);

				// Assignment
				case 100:
					// Tag 100 stores a string between the value expression and the VCID and passes
					// the calculation along. Tag 101 has the same layout without that string.
					if (LoadContext.Version >= 51005)
						return new TAssignment(LoadContext.BR.ReadInt32(), LoadOp(LoadContext) as Assignable, LoadOp(LoadContext) as TSDFExpression, LoadContext.BR.ReadString(), LoadContext.ReadVCID(), new TVCSetting(LoadContext), LoadContext.Calculation);
					return new TAssignment(0, LoadOp(LoadContext) as Assignable, LoadOp(LoadContext) as TSDFExpression, LoadContext.BR.ReadString(), LoadContext.ReadVCID(), new TVCSetting(LoadContext), LoadContext.Calculation);
				case 101:
					if (LoadContext.Version >= 51005)
						return new TAssignment(LoadContext.BR.ReadInt32(), LoadOp(LoadContext) as Assignable, LoadOp(LoadContext) as TSDFExpression, LoadContext.ReadVCID(), new TVCSetting(LoadContext));
					return new TAssignment(0, LoadOp(LoadContext) as Assignable, LoadOp(LoadContext) as TSDFExpression, LoadContext.ReadVCID(), new TVCSetting(LoadContext));
				case 102:
					if (LoadContext.Version >= 51005)
						return new TText(LoadContext.BR.ReadInt32(), LoadOp(LoadContext) as ExpressionList, LoadContext.ReadVCID(), new TVCSetting(LoadContext));
					return new TText(0, LoadOp(LoadContext) as ExpressionList, LoadContext.ReadVCID(), new TVCSetting(LoadContext));

				case 103:
					if (LoadContext.Version >= 51006)
						return new TImage(LoadContext.BR.ReadInt32(), LoadOp(LoadContext) as ExpressionList, LoadContext.ReadVCID(), new TVCSetting(LoadContext));
					if (LoadContext.Version >= 51005)
						return new TImage(LoadContext.BR.ReadInt32(), LoadOp(LoadContext) as TSDFExpression, LoadContext.ReadVCID(), new TVCSetting(LoadContext));
					return new TImage(0, LoadOp(LoadContext) as TSDFExpression, LoadContext.ReadVCID(), new TVCSetting(LoadContext));

				case 104:
					// TContainer reads its own payload from the context.
					return new TContainer(LoadContext);
				case 105:
					if (LoadContext.Version >= 51005)
						return new TBlock(LoadContext.BR.ReadInt32(), LoadOp(LoadContext) as InstructionList, LoadContext.ReadVCID(), new TVCSetting(LoadContext));
					return new TBlock(0, LoadOp(LoadContext) as InstructionList, LoadContext.ReadVCID(), new TVCSetting(LoadContext));
				case 106:
					if (LoadContext.Version >= 51005)
						return new TCollapsibleBlock(LoadContext.BR.ReadInt32(), LoadOp(LoadContext) as InstructionList, LoadContext.ReadVCID(), LoadContext.BR.ReadBoolean(), LoadOp(LoadContext) as ExpressionList, new TVCSetting(LoadContext));
					return new TCollapsibleBlock(0, LoadOp(LoadContext) as InstructionList, LoadContext.ReadVCID(), LoadContext.BR.ReadBoolean(), LoadOp(LoadContext) as ExpressionList, new TVCSetting(LoadContext));

				case 107:
					// Tag 107 is a text node that always has an id, with an extra string after the
					// setting that the version-gated tag 102 lacks.
					return new TText(LoadContext.BR.ReadInt32(), LoadOp(LoadContext) as ExpressionList, LoadContext.ReadVCID(), new TVCSetting(LoadContext), LoadContext.BR.ReadString(), LoadContext.Calculation);

				// Arithmetic Operators
				case 200:
					// The boolean flag exists only from version 152000. The short-circuit && keeps
					// older streams from having a byte consumed for it.
					return new Brackets(LoadOp(LoadContext) as TSDFExpression, (LoadContext.Version >= 152000) && LoadContext.BR.ReadBoolean());
				case 201:
					return new Plus(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);
				case 202:
					return new Minus(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);
				case 203:
					return new UnaryMinus(LoadOp(LoadContext) as TSDFExpression);

				case 204:
					return new Multiple(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);
				case 205:
					return new Divide(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);
				case 206:
					return new Exponent(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);

				//	Numeric Operations Expressions
				case 207:
					return new NumOpPOWER(LoadOp(LoadContext) as ExpressionList);      // ID #207
				case 208:
					return new NumOpSIN(LoadOp(LoadContext) as ExpressionList);        // ID #208
				case 209:
					return new NumOpCOS(LoadOp(LoadContext) as ExpressionList);        // ID #209
				case 210:
					return new NumOpSQRT(LoadOp(LoadContext) as ExpressionList);       // ID #210
				case 211:
					return new NumOpMIN(LoadOp(LoadContext) as ExpressionList);        // ID #211
				case 212:
					return new NumOpPARMIN(LoadOp(LoadContext) as ExpressionList);     // ID #212
				case 213:
					return new NumOpMAX(LoadOp(LoadContext) as ExpressionList);        // ID #213
				case 214:
					return new NumOpPARMAX(LoadOp(LoadContext) as ExpressionList);     // ID #214
				case 215:
					return new NumOpABS(LoadOp(LoadContext) as ExpressionList);        // ID #215
				case 216:
					return new NumOpLOG(LoadOp(LoadContext) as ExpressionList);        // ID #216
				case 217:
					return new NumOpLN(LoadOp(LoadContext) as ExpressionList);         // ID #217
				case 218:
					return new NumOpTG(LoadOp(LoadContext) as ExpressionList);         // ID #218
				case 219:
					return new NumOpCOTG(LoadOp(LoadContext) as ExpressionList);       // ID #219
				case 220:
					// From 51001 a double follows the argument list. Older streams get 1.0. Tags
					// 237 and 238 use the same rule.
					return new NumOpROUND(LoadOp(LoadContext) as ExpressionList, (LoadContext.Version >= 51001) ? LoadContext.BR.ReadDouble() : 1.0);      // ID #220
				case 221:
					return new NumOpDIV(LoadOp(LoadContext) as ExpressionList);        // ID #221
				case 222:
					return new NumOpMOD(LoadOp(LoadContext) as ExpressionList);        // ID #222
				case 223:
					return new NumOpARCCOS(LoadOp(LoadContext) as ExpressionList);     // ID #223
				case 224:
					return new NumOpARCSIN(LoadOp(LoadContext) as ExpressionList);     // ID #224
				case 225:
					return new NumOpARCTAN(LoadOp(LoadContext) as ExpressionList);     // ID #225
				case 226:
					return new StrOp_VAL(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);     // ID #226
				case 227: // CCT_COMPARE
					return new NumOpCOMPARE(LoadOp(LoadContext) as ExpressionList);    // ID #227
				case 228: // dll <-- #220
					return new NumOpINTERP(LoadOp(LoadContext) as ExpressionList);     // ID #228
				case 229: // dll <-- #221
					return new NumOR(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);       // ID #229
				case 230: // dll <-- #222
					return new NumAND(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);      // ID #230
				case 231: // dll <-- #223
					return new NumOpPointFromLine(LoadOp(LoadContext) as ExpressionList);      // ID #231

				case 232: // dll <-- #257
					return new NumOpSINH(LoadOp(LoadContext) as ExpressionList);      // ID #232
				case 233: // dll <-- #258
					return new NumOpCOSH(LoadOp(LoadContext) as ExpressionList);      // ID #233
				case 234: // dll <-- #259
					return new NumOpTGH(LoadOp(LoadContext) as ExpressionList);       // ID #234
				case 235: // dll <-- #260
					return new NumOpSUM(LoadOp(LoadContext) as ExpressionList);       // ID #235
				case 236: // dll <-- #261
					return new NumOpAVERAGE(LoadOp(LoadContext) as ExpressionList);       // ID #236
				case 237: // dll <-- #262
					return new NumOpROUNDUP(LoadOp(LoadContext) as ExpressionList, (LoadContext.Version >= 51001) ? LoadContext.BR.ReadDouble() : 1.0);      // ID #237
				case 238: // dll <-- #263
					return new NumOpROUNDDOWN(LoadOp(LoadContext) as ExpressionList, (LoadContext.Version >= 51001) ? LoadContext.BR.ReadDouble() : 1.0);      // ID #238
				case 239: // dll <-- #264
					// The stream order is an expression, two strings and a double.
					return new NumOpConvertUnits(LoadOp(LoadContext) as TSDFExpression, LoadContext.BR.ReadString(), LoadContext.BR.ReadString(), LoadContext.BR.ReadDouble());

				case 240: // dll <-- #265
					// Unlike the other NumOp tags, a double follows the argument list with no
					// version check.
					return new NumOpPHYSICCONSTANT(LoadOp(LoadContext) as ExpressionList, LoadContext.BR.ReadDouble());      // ID #240
				case 241: // dll <-- #266
					return new NumOpGETLENGTH(LoadOp(LoadContext) as ExpressionList);      // ID #241
				case 242: // dll <-- #267
					return new NumOpFLOOR(LoadOp(LoadContext) as ExpressionList);      // ID #242
				case 243:
					return new NumOpCEILING(LoadOp(LoadContext) as ExpressionList);     // ID #243
				case 244:
					return new NumOpEXTRAP(LoadOp(LoadContext) as ExpressionList);     // ID #244
				case 245:
					// Tags 245 to 248 each take a single child that must load as an Assignable.
					return new NumOpAddR(LoadOp(LoadContext) as Assignable);        // ID #245
				case 246:
					return new NumOpAddL(LoadOp(LoadContext) as Assignable);        // ID #246
				case 247:
					return new NumOpSubtractR(LoadOp(LoadContext) as Assignable);        // ID #247
				case 248:
					return new NumOpSubtractL(LoadOp(LoadContext) as Assignable);        // ID #248

				// String Operations Expressions
				case 301:
					return new StrOp_Join(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);       // ID #301
				case 302:
					return new StrOp_Formula(LoadOp(LoadContext) as TSDFExpression);      // ID #302
				case 303:
					return new StrOp_VarDescription(LoadOp(LoadContext) as TSDFExpression, LoadContext.Calculation);      // ID #303
				case 304:
					return new StrOp_Translated(LoadOp(LoadContext) as ExpressionList);   // ID #304
				case 305:
					return new StrOp_LowIndex(LoadOp(LoadContext) as TSDFExpression);     // ID #305
				case 306:
					return new StrOp_UpIndex(LoadOp(LoadContext) as TSDFExpression);      // ID #306

				// Boolean Operations Expressions
				case 401:
					return new BoolOpAND(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);        // ID #401
				case 402:
					return new BoolOpOR(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);         // ID #402
				case 403:
					return new BoolOpNOT(LoadOp(LoadContext) as TSDFExpression);          // ID #403
				case 404:
					return new BoolOpEqual(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);      // ID #404
				case 405:
					return new BoolOpNotEqual(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);   // ID #405
				case 406:
					return new BoolOpGreater(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);    // ID #406
				case 407:
					return new BoolOpGreaterOrEqual(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);   // ID #407
				case 408:
					return new BoolOpLess(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);       // ID #408
				case 409:
					return new BoolOpLessOrEqual(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);    // ID #409
				case 410:
					return new BoolOpISNAN(LoadOp(LoadContext) as ExpressionList);        // ID #410
				case 411:
					return new BoolOpXOR(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);        // ID #411
				case 412:
					return new BoolOpISPositiveInfinity(LoadOp(LoadContext) as ExpressionList);    // ID #412
				case 413:
					return new BoolOpIsNegativeInfinity(LoadOp(LoadContext) as ExpressionList);    // ID #413
				case 414:
					return new BoolOpIsInfinity(LoadOp(LoadContext) as ExpressionList);        // ID #414
				case 415:
					return new BoolOpIsNullOrWhiteSpace(LoadOp(LoadContext) as ExpressionList);        // ID #415
				case 416:
					return new BoolOpIsNullOrEmpty(LoadOp(LoadContext) as ExpressionList);        // ID #416

				// Object Expressions
				case 501:
					// Tag 501 has no payload. It is rebuilt as an Initializer with a fixed type
					// name and an empty argument list. Tags 503 and 505 work the same way but read
					// their argument list from the stream.
					return new Initializer(new StringLiteral("Graphics"), new ExpressionList(), LoadContext.Calculation);           // ID #501
				case 502:
					// Tag 502 reads only an argument list and builds the node from the context's
					// calculations. Tag 504 lets OE_Calculation read its own layout.
					return new OE_Calculation(LoadOp(LoadContext) as ExpressionList, LoadContext.MasterCLC, LoadContext.Calculation);        // ID #502
				case 503:
					return new Initializer(new StringLiteral("PointF"), LoadOp(LoadContext) as ExpressionList, LoadContext.Calculation);     // ID #503
				case 504:
					return new OE_Calculation(LoadContext);        // ID #504
				case 505:
					return new Initializer(new StringLiteral("Font"), LoadOp(LoadContext) as ExpressionList, LoadContext.Calculation);        // ID #505
				case 506:
					return new OE_Sort(LoadOp(LoadContext) as ExpressionList);        // ID #506
				case 507:
					return new OE_GetBounds(LoadOp(LoadContext) as ExpressionList);        // ID #507
				case 508:
					return new OE_ReadResults(LoadOp(LoadContext) as ExpressionList);        // ID #508
				case 509:
					return new OE_SaveResults(LoadOp(LoadContext) as ExpressionList);        // ID #509
				case 510:
					return new OE_CondExpression(LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression, LoadOp(LoadContext) as TSDFExpression);        // ID #510
				case 511:
					return new OE_DLL(LoadOp(LoadContext) as TSDFExpression);        // ID #511
				case 512:
					return new OE_RoundPolyline(LoadOp(LoadContext) as ExpressionList);        // ID #512
				case 513:
					return new OE_RenameVariable(LoadOp(LoadContext) as VarPointer, LoadOp(LoadContext) as TSDFExpression);        // ID #513
				case 514:
					return new OE_LambdaExpression(LoadOp(LoadContext) as VarPointer, LoadOp(LoadContext) as TSDFExpression);        // ID #514
				case 515:
					return new OE_ClearResults(LoadOp(LoadContext) as TSDFExpression);        // ID #515
				case 516:
					return new OE_TryReadResults(LoadOp(LoadContext) as ExpressionList);        // ID #516

				default:
					// By this point the tag has already been consumed. Because nodes have no
					// length prefix, an unknown tag cannot be skipped and loading stops with this
					// exception.
					throw new Exception("Unknown operation ID!");
			}
		}

		/// <summary>
		/// Picks the scope for a variable stored by name only. It takes the last scope in
		/// LoadContext.VarScope whose Variables contain the name and maps the scope's runtime type
		/// to eScope. For example, if the last match is a TFunction, the pointer gets
		/// eScope.Function.
		/// </summary>
		static VarPointer GetVarPointer(string ID, TLoadContext LoadContext)
		{
			// LastOrDefault returns null when no scope declares the name. `is` is false for null,
			// so that case falls through to the fallback below.
			TVarScope Scope = LoadContext.VarScope.LastOrDefault(V => V.Variables.ContainsKey(ID));
			if (Scope is TCalculation)
				return new VarPointer(eScope.Global, ID, LoadContext);
			if (Scope is TFunction)
				return new VarPointer(eScope.Function, ID, LoadContext);
			if (Scope is TUserClass)
				return new VarPointer(eScope.Class, ID, LoadContext);

			//Fehlerunterdrückung bei Systemvariablen:
			(LoadContext.VarScope[0] as TCalculation).Variables.AddVariable(new TString(ID));
			return new VarPointer(eScope.Global, ID, LoadContext);
		}

		/// <summary>
		/// This is a static, writable flag shared by every load in the process. Setting it to false
		/// drops const markers for all later GetField and GetMethod nodes, while their bytes are
		/// still read.
		/// </summary>
		public static bool IsConst_Allowed = true;
	}
}
