/*
 * Implements the primary expression nodes: member access, indexing, method calls, named built-in
 * objects, calculation objects and IO paths. Each node evaluates itself, saves itself to a stream,
 * emits C# source, and measures and draws itself. Every node stores its last value in Result. When
 * Dosadit is true, sizing and drawing show that stored value as text instead of the formula. So
 * GetResult has to run before GetSize, and GetSize before DrawBMP, because drawing positions come
 * from the Subs or Form widths. Member lookups try IReflection first and fall back to .NET
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;
using System.Reflection;

namespace Ralnotec {

	/// <summary>
	/// Gives every primary node a fixed Priority of 0.
	/// </summary>
	public abstract class PrimaryExpression : TSDFExpression {
		public override int Priority {
			get { return 0; }
		}
	}

	/// <summary>
	/// Nodes that can be assigned to. LeftSideString names the target, SetValue writes a value and
	/// also stores it in Result, and SetErrorValue writes an error value chosen from the current
	/// Result.
	/// </summary>
	public abstract class Assignable : PrimaryExpression {
		public abstract string LeftSideString { get; }
		public abstract void SetValue(TContext Context, object NewValue);
		public abstract void SetErrorValue(TContext Context);
	}

	/// <summary>
	/// Evaluates Base and then reads the member named TargetName from it. When IsConst is set and a
	/// Result is already stored, Base is not evaluated again.
	/// </summary>
	public class GetField : Assignable {
		public TSDFExpression Base;
		public string TargetName;
		bool IsConst;

		public override Type ReturnType {
			get {
				// For a constant, a missing Result is computed with a null context, so Base must
				// be able to evaluate without one.
				if(IsConst) {
					if(Result == null) this.GetResult(null);
					return Result.GetType();
				} 
				return typeof(System.Object);
			}
		}
		public override string LeftSideString { get { return TargetName; } }

		public GetField(TSDFExpression _Base, string _TargetName, bool _IsConst) {
			this.Base = _Base; this.TargetName = _TargetName; IsConst = _IsConst;
		}

		internal override void GetCode(TCSCompileContext Context) {
			Base.GetCode(Context);
			Context.SB.Append("." + TargetName);
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext) {
			// IsConst is recomputed at save time. It is true only when a Result exists and its
			// type carries exactly one IsConstAttribute. The write order here (tag, Base, name,
			// flag) is the order a loader must read back.
			IsConst = Result != null && Result.GetType().GetCustomAttributes(typeof(IsConstAttribute), true).Length == 1;
			BW.Write((int)Types.GetField);
			Base.SaveToStream(BW, SaveContext);
			BW.Write(this.TargetName);
			BW.Write(IsConst);
		}

		public override void SetValue(TContext Context, object NewValue) {
			// Base is evaluated fresh for each write. NewValue is then kept in Result, so later
			// drawing shows the assigned value without reading it back.
			SetValue(Context, Base.GetResult(Context), NewValue, TargetName);
			Result = NewValue;
		}
		public override void SetErrorValue(TContext Context) {
			// The error value's type comes from the current Result, so it depends on an earlier
			// evaluation or assignment.
			SetValue(Context, CF.ErrorValue(CF.GetOpType(Result)));
		}

		public override object GetResult(TContext Context) {
			if(IsConst && Result != null) return Result;
			// Result is the out target here. On a failed lookup it is left null before the
			// exception is thrown.
			if(GetResult(Context, Base.GetResult(Context), TargetName, out Result))
				return Result;
			throw new Exception(TargetName + " - not such a field or property in " + Base.ToString());
		}

		/// <summary>
		/// Width is Base's width plus the width of ".TargetName", and Up and Down are the larger of
		/// the two. For example, a Base 30 wide and ".X" 12 wide give 42. In Dosadit mode, a
		/// value-type Result is sized as its own text instead.
		/// </summary>
		internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle) {
			if(Dosadit) {
				if(CF.IsValueType(Result))
					Subs = CF.GetTextSize(F, CF.ObjectToCompString(Result, eOpType.Undefined)); else {
					Base.GetSize(F, Dosadit, DrawStyle);
					VCSize S = CF.GetTextSize(F, "." + TargetName);
					Subs.Width = Base.Subs.Width + S.Width;
					Subs.Up = Math.Max(Base.Subs.Up, S.Up);
					Subs.Down = Math.Max(Base.Subs.Down, S.Down);
				}
			} else {
				Base.GetSize(F, Dosadit, DrawStyle);
				VCSize S = CF.GetTextSize(F, "." + TargetName);
				Form.Width = Base.Form.Width + S.Width;
				Form.Up = Math.Max(Base.Form.Up, S.Up);
				Form.Down = Math.Max(Base.Form.Down, S.Down);
			}
		}

		/// <summary>
		/// Follows the same layout as GetSize and places ".TargetName" at X plus Base's width, so
		/// GetSize must have run with the same Dosadit.
		/// </summary>
		internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle) {
			if(Dosadit) {
				if(CF.IsValueType(Result))
					CF.DrawText(G, F, CF.ObjectToCompString(Result, eOpType.Undefined), X, Y, CF.BlackBrush.Value); else {
					Base.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);
					CF.DrawText(G, F, "." + TargetName, X + Base.Subs.Width, Y, CF.BlackBrush.Value);
				}
			} else {
				Base.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);
				CF.DrawText(G, F, "." + TargetName, X + Base.Form.Width, Y, CF.BlackBrush.Value);
			}
		}

		/// <summary>
		/// Pushes this node so the visitor sees it on top of Parents, visits it before Base, then
		/// pops it. VisitorAction's return value and Visited are not used here.
		/// </summary>
		public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, params object[] ActionParams) {
			Parents.Push(this);
			VisitorAction(this, Parents, ActionParams);
			Base.Visit(VisitorAction, Parents, Visited, ActionParams);
			Parents.Pop();
		}

		public override string ToString() { return Base.ToString() + "." + TargetName; }

		#region Static...

		/// <summary>
		/// Tries the lookups in this order: null instance, IReflection, enum Type (via Enum.Parse,
		/// which throws for an unknown name), Length or Count on an ICollection, a type in an
		/// Assembly by simple name, public field, public property, nested type. For a
		/// List&lt;int&gt;, "Count" is answered by the ICollection branch; other names on a
		/// collection fall through to reflection. The Assembly branch always reports success, even
		/// when no type matches and the value is null.
		/// </summary>
		internal static bool GetResult(TContext Context, object Instance, string TargetName, out object Value) {
			if(Instance == null) { Value = null; return false; }

			if(Instance is IReflection) {
				Value = (Instance as IReflection).GetProperty(Context, TargetName);
				return true;
			}

			if(Instance is Type && (Instance as Type).IsEnum) {
				Value = Enum.Parse(Instance as Type, TargetName);
				return true;
			}

			if(Instance is System.Collections.ICollection) {
				if(TargetName == "Length" || TargetName == "Count") {
					Value = (Instance as System.Collections.ICollection).Count;
					return true;
				}
			}

			if(Instance is Assembly) {
				Value = (Instance as Assembly).GetTypes().SingleOrDefault(T => T.Name == TargetName);
				return true;
			}

			FieldInfo FI = Instance.GetType().GetField(TargetName);
			if(FI != null) {
				Value = FI.GetValue(Instance);
				return true;
			}

			PropertyInfo PI = Instance.GetType().GetProperty(TargetName);
			if(PI != null) {
				Value = PI.GetValue(Instance, null);
				return true;
			}

			Type NestedType = Instance.GetType().GetNestedType(TargetName);
			if(NestedType != null) {
				Value = NestedType;
				return true;
			}

			Value = null;
			return false;
		}

		/// <summary>
		/// Tries IReflection, then a public field, then a public property, and throws when none
		/// matches. A null B throws NullReferenceException at GetType.
		/// </summary>
		internal static void SetValue(TContext Context, object B, object Value, string TargetName) {
			if(B is IReflection) {
				(B as IReflection).SetProperty(Context, TargetName, Value);
				return;
			}

			FieldInfo FI = B.GetType().GetField(TargetName);
			if(FI != null) {
				FI.SetValue(B, Value);
				return;
			}
			PropertyInfo PI = B.GetType().GetProperty(TargetName);
			if(PI != null) {
				PI.SetValue(B, Value, null);
				return;
			}
			throw new Exception("Unable to set property value: '" + TargetName + "' !");
		}

		#endregion
	}

	/// <summary>
	/// Evaluates Base[Index]. The index is converted with Convert.ToInt32, which rounds to even:
	/// 2.5 becomes 2 and 3.5 becomes 4.
	/// </summary>
	public class ArrayPointer : Assignable {
		internal TSDFExpression Index, Base;

		public override Type ReturnType {
			get { return typeof(object); }
		}
		/// <summary>
		/// Uses the stored Index.Result, so it reflects the last evaluation: Base "A" with index 3
		/// gives "A[3]".
		/// </summary>
		public override string LeftSideString { get { return (Base is Assignable ? (Base as Assignable).LeftSideString : Base.ToString()) + "[" + CF.ObjectToString(Index.Result, eOpType.Undefined) + "]"; } }
		public ArrayPointer(TSDFExpression _Base, TSDFExpression _Index) { this.Index = _Index; this.Base = _Base; }

		/// <summary>
		/// Wrapping the index in Convert.ToInt32 lets any numeric index type compile as an int
		/// subscript.
		/// </summary>
		internal override void GetCode(TCSCompileContext Context) {
			Base.GetCode(Context);
			Context.SB.Append("[Convert.ToInt32(");
			Index.GetCode(Context);
			Context.SB.Append(")]");
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext) {
			BW.Write((int)Types.ArrayPointer);
			Base.SaveToStream(BW, SaveContext);
			Index.SaveToStream(BW, SaveContext);
		}

		/// <summary>
		/// Evaluates Base and Index first so both Result fields are current before the write.
		/// </summary>
		public override void SetValue(TContext Context, object NewValue) {
			Base.GetResult(Context);
			Index.GetResult(Context);
			SetValue(Base.Result, Convert.ToInt32(Index.Result), NewValue);
			Result = NewValue;
		}

		public override void SetErrorValue(TContext Context) {
			SetValue(Context, CF.ErrorValue(CF.GetOpType(Result)));
		}

		public override object GetResult(TContext Context) {
			Result = GetResult(Base.GetResult(Context), Convert.ToInt32(Index.GetResult(Context)));
			return Result;
		}

		/// <summary>
		/// The index is always sized in value mode. Width is Base plus index plus twice the width
		/// of "[", with "]" taken as the same width. For example, 20 + 8 + 2×4 = 36.
		/// </summary>
		internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle) {
			if(Dosadit) {
				Subs = CF.GetTextSize(F, CF.ObjectToCompString(Result, eOpType.Undefined));
			} else {
				Base.GetSize(F, Dosadit, DrawStyle);
				Index.GetSize(F, true, DrawStyle);
				SizeF S = CF.MeasureText("[", F);
				Form.Width = Base.Form.Width + Index.Subs.Width + 2 * S.Width;
				Form.Up = Math.Max(Base.Form.Up, Index.Subs.Up);
				Form.Down = Math.Max(Base.Form.Down, Index.Subs.Down);
			}
		}

		internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle) {
			if(Dosadit) {
				CF.DrawText(G, F, CF.ObjectToCompString(Result, eOpType.Undefined), X, Y, CF.BlackBrush.Value);
			} else {
				// NextX moves right past each piece in turn. The index is drawn in value mode to
				// match GetSize.
				float NextX = X;
				SizeF S = CF.MeasureText("[", F);
				Base.DrawBMP(G, F, Dosadit, NextX, Y, DrawStyle); NextX = NextX + Base.Form.Width;
				G.DrawStringCL("[", F, CF.BlackBrush.Value, NextX, Y, S); NextX = NextX + S.Width;
				Index.DrawBMP(G, F, true, NextX, Y, DrawStyle); NextX = NextX + Index.Subs.Width;
				G.DrawStringCL("]", F, CF.BlackBrush.Value, NextX, Y, S);
			}
		}

		/// <summary>
		/// Visits Index before Base, which is the reverse of the order GetField uses.
		/// </summary>
		public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, params object[] ActionParams) {
			Parents.Push(this);
			VisitorAction(this, Parents, ActionParams);
			Index.Visit(VisitorAction, Parents, Visited, ActionParams);
			Base.Visit(VisitorAction, Parents, Visited, ActionParams);
			Parents.Pop();
		}

		/// <summary>
		/// A null stored index prints as empty brackets, for example "A[]".
		/// </summary>
		public override string ToString() { return Base.ToString() + "[" + (Index.Result ?? "").ToString() + "]"; }

		#region Static...

		/// <summary>
		/// Tries IMyList, then the IList indexer. A TStructure at index 0 returns itself, so a
		/// single structure reads like a one-element list. Any other IEnumerable is stepped Index+1
		/// times: index 2 takes three MoveNext calls and returns the third element. Anything else
		/// gives null.
		/// </summary>
		internal static object GetResult(object Instance, int Index) {
			if(Instance is IMyList) return (Instance as IMyList).GetValue(Index);

			if(Instance is System.Collections.IList) return (Instance as System.Collections.IList)[Index];

			if(Instance is TStructure && Index == 0) return Instance;

			if(Instance is System.Collections.IEnumerable) {
				System.Collections.IEnumerator E = (Instance as System.Collections.IEnumerable).GetEnumerator();
				for(int i = 0; i <= Index; i++)
					E.MoveNext();
				return E.Current;
			}

			return null;
		}

		/// <summary>
		/// An IList grows by appending nulls until Index fits. With Count 2 and Index 4, nulls are
		/// added at 2, 3 and 4, then slot 4 is set. Arrays are fixed size, so writing past their
		/// end throws from Add.
		/// </summary>
		internal static void SetValue(object Instance, int Index, object NewValue) {
			if(Instance is IMyList) { (Instance as IMyList).SetValue(Index, NewValue); return; }

			if(Instance is System.Collections.IList) {
				System.Collections.IList L = Instance as System.Collections.IList;
				while(Index >= L.Count) L.Add(null);
				L[Index] = NewValue;
				return;
			}

			if(Instance is System.Collections.ICollection) {
				typeof(System.Collections.ICollection).GetProperty("Item").SetValue(Instance, NewValue, new object[] { Index });
				return;
			}

			throw new Exception("Can not set value of array member!");
		}

		#endregion
	}

	/// <summary>
	/// Calls TargetName on Base's value with the evaluated Params. Constant calls go through a
	/// compiled delegate; all others use IReflection or a cached MethodInfo.
	/// </summary>
	public class GetMethod : PrimaryExpression {
		public TSDFExpression Base;
		public ExpressionList Params;
		public string TargetName;
		bool IsConst; //if enabled, a cached compiled Func<object[], object> is invoked instead of reflection

		System.Reflection.MethodInfo MI; //for non-const functions
		Func<object[], object> Func; //for const functions, compiled from an expression tree
		/// <summary>
		/// Records the base type and argument types that MI was resolved for. MI is reused while
		/// the next call repeats the same signature.
		/// </summary>
		Type Prev_BaseResultType;
		Type[] Prev_ParamTypes;

		public override Type ReturnType {
			get { return typeof(object); }
		}

		public GetMethod(TSDFExpression _Base, string _TargetName, ExpressionList _Params, bool _IsConst) {
			this.Base = _Base; this.TargetName = _TargetName; this.Params = _Params; IsConst = _IsConst;
		}
		internal override void GetCode(TCSCompileContext Context) {
			// Calls on the built-in object named "LINQ" are emitted by TLinq instead of as a plain
			// member call.
			if(Base is BuiltInObjectPointer && (Base as BuiltInObjectPointer).TargetName == "LINQ") {
				TLinq.GetCode(Context, this);
				return;
			}
			Base.GetCode(Context);
			Context.SB.Append("." + this.TargetName + "(");
			Params.GetCode(Context);
			Context.SB.Append(")");
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext) {
			// IsConst is recomputed only when the save context asks for it; otherwise the flag
			// from the constructor is written.
			if(SaveContext.OptimiseMethodCall) IsConst = GetIsConst();
			BW.Write((int)Types.CallMethod);
			Base.SaveToStream(BW, SaveContext);
			BW.Write(this.TargetName);
			Params.SaveToStream(BW, SaveContext);
			BW.Write(IsConst);
		}

		private bool GetIsConst() {
			// Evaluation errors are swallowed here, so a Base that cannot evaluate without a
			// context simply yields false.
			if(Base.Result == null) try { Base.GetResult(null); } catch { }
			// True only when Base's value type has exactly one IsConstAttribute and exactly one
			// public method with this name and argument count. For example, overloads Foo(int) and
			// Foo(double) called with one argument give false.
			return Base.Result != null && Base.Result.GetType().GetCustomAttributes(typeof(IsConstAttribute), true).Length == 1 && Base.Result.GetType().GetMethods().Where(MI => MI.Name == TargetName && MI.GetParameters().Length == Params.Count).ToArray().Length == 1;
		}

		/// <summary>
		/// Builds (object[] a) =&gt; (object)instance.Method(converted a[0], a[1], ...), with each
		/// element passed through EAPI.Convert. Base.Result is captured as a constant, so the
		/// delegate stays bound to that instance. A void method is wrapped in a block that returns
		/// null.
		/// </summary>
		private Func<object[], object> GetFunc() {
			System.Reflection.MethodInfo MI = Base.Result.GetType().GetMethod(TargetName, Params.ResultTypes);
			var MParams = MI.GetParameters();
			System.Linq.Expressions.ParameterExpression PE = System.Linq.Expressions.Expression.Parameter(typeof(object[]));
			List<System.Linq.Expressions.Expression> PEs = new List<System.Linq.Expressions.Expression>();
			for(int i = 0; i < MParams.Length; i++)
				PEs.Add(EAPI.Convert(System.Linq.Expressions.Expression.ArrayAccess(PE, System.Linq.Expressions.Expression.Constant(i)), MParams[i].ParameterType));
			System.Linq.Expressions.Expression CallExp = System.Linq.Expressions.Expression.Call(System.Linq.Expressions.Expression.Constant(Base.Result), MI, PEs);
			if(MI.ReturnType == typeof(void)) CallExp = System.Linq.Expressions.Expression.Block(CallExp, System.Linq.Expressions.Expression.Constant(null));
			return System.Linq.Expressions.Expression.Lambda<Func<object[], object>>(System.Linq.Expressions.Expression.Convert(CallExp, typeof(object)), PE).Compile();
		}

		public override object GetResult(TContext Context) {
			// Params are evaluated on every call. Base is evaluated only once, when the delegate
			// is first built.
			if(IsConst) {
				Params.GetResult(Context);
				if(Func == null) {
					Base.GetResult(Context);
					Func = GetFunc();
				}
				Result = Func(Params.Results);
			} else {
				Base.GetResult(Context);
				Params.GetResult(Context);

				if(Base.Result is IReflection) {
					Result = (Base.Result as IReflection).CallMethod(Context, this.TargetName, this.Params);
				} else {
					Type BaseResultType = Base.Result.GetType();
					Type[] ParamTypes = Params.ResultTypes;
					object[] ParamResults = Params.Results;

					// Resolves MI again only when the signature changes. Foo(1) then Foo(2) reuse
					// the same MI; a later Foo(2.0) resolves it again.
					if(!IsSame(BaseResultType, ParamTypes)) {
						MI = Base.Result.GetType().GetMethod(TargetName, CF.BindingFlags, null, ParamTypes, null);
						if(MI == null) throw new Exception("No method '" + TargetName + "' accepts parameters (" + string.Join(", ", ParamTypes.Select(T => T.Name)) + ") !");
						Prev_BaseResultType = BaseResultType;
						Prev_ParamTypes = ParamTypes;
					}
					Result = MI.Invoke(Base.Result, ParamResults);
					// MethodInfo.Invoke writes out and ref results back into the ParamResults
					// array. This step copies them to the matching TOutParam expressions.
					if(Params.HasOutParam) SetOutParams(Context, ParamResults);
				}
			}
			return Result;
		}

		/// <summary>
		/// Base is always sized first. Width adds the size of ".TargetName(...)" to Base's width,
		/// and Up and Down take the larger of the two. A value-type Result in Dosadit mode is sized
		/// as its text instead.
		/// </summary>
		internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle) {
			Base.GetSize(F, Dosadit, DrawStyle);
			if(Dosadit) {
				if(CF.IsValueType(Result))
					Subs = CF.GetTextSize(F, CF.ObjectToCompString(Result, eOpType.Undefined));
				else {
					Params.GetSize(F, Dosadit, DrawStyle);
					VCSize S = Parentheses.GetSize("." + TargetName, Params, F, Dosadit, DrawStyle);
					Subs.Width = Base.Subs.Width + S.Width;
					Subs.Up = Math.Max(Base.Subs.Up, S.Up);
					Subs.Down = Math.Max(Base.Subs.Down, S.Down);
				}
			} else {
				VCSize S = Parentheses.GetSize("." + TargetName, Params, F, Dosadit, DrawStyle);
				Form.Width = Base.Form.Width + S.Width;
				Form.Up = Math.Max(Base.Form.Up, S.Up);
				Form.Down = Math.Max(Base.Form.Down, S.Down);
			}
		}

		/// <summary>
		/// Draws the name and parentheses at X plus Base's width, using Subs or Form to match the
		/// mode sized in GetSize.
		/// </summary>
		internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle) {
			if(Dosadit) {
				if(CF.IsValueType(Result))
					CF.DrawText(G, F, CF.ObjectToCompString(Result, eOpType.Undefined), X, Y, CF.BlackBrush.Value);
				else {
					Base.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);
					Parentheses.DrawBMP("." + TargetName, Params, G, F, Dosadit, X + Base.Subs.Width, Y, DrawStyle);
				}
			} else {
				Base.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);
				Parentheses.DrawBMP("." + TargetName, Params, G, F, Dosadit, X + Base.Form.Width, Y, DrawStyle);
			}
		}

		/// <summary>
		/// Visits the call node, then Base, then the parameter list.
		/// </summary>
		public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, params object[] ActionParams) {
			Parents.Push(this);
			VisitorAction(this, Parents, ActionParams);
			Base.Visit(VisitorAction, Parents, Visited, ActionParams);
			Params.Visit(VisitorAction, Parents, Visited, ActionParams);
			Parents.Pop();
		}

		/// <summary>
		/// Shows the name with the stored argument values. If formatting those throws, it falls
		/// back to the argument type names. Base is not included.
		/// </summary>
		public override string ToString() {
			try {
				return TargetName + "(" + string.Join(", ", Params.Expressions.Select(E => CF.ObjectToCompString(E.Result, eOpType.Undefined))) + ")";
			} catch {
				return TargetName + "(" + string.Join(", ", Params.ResultTypes.Select(T => T.Name)) + ")";
			}
		}

		#region Static...

		/// <summary>
		/// Expression i and ParamResults[i] refer to the same argument, so only positions holding a
		/// TOutParam are written back.
		/// </summary>
		private void SetOutParams(TContext Context, object[] ParamResults) {
			for(int i = 0; i < Params.Count; i++)
				if(Params.Expressions[i] is TOutParam)
					(Params.Expressions[i] as TOutParam).SetValue(Context, ParamResults[i]);
		}

		/// <summary>
		/// Gives false when no signature has been recorded yet, which forces the first resolve.
		/// Otherwise every parameter type must match in position.
		/// </summary>
		private bool IsSame(Type BaseResultType, Type[] ParamTypes) {
			bool Result = Prev_BaseResultType == BaseResultType && ParamTypes != null && Prev_ParamTypes != null && ParamTypes.Length == Prev_ParamTypes.Length;
			if(Result)
				for(int i = 0; i < ParamTypes.Length; i++)
					Result &= ParamTypes[i] == Prev_ParamTypes[i];
			return Result;
		}

		#endregion
	}

	/// <summary>
	/// Reads the built-in object named TargetName from the context's MasterCLC. With a null context
	/// it uses the one given to the constructor, which is what lets a null-context evaluation such
	/// as GetIsConst's succeed.
	/// </summary>
	public class BuiltInObjectPointer : PrimaryExpression {
		internal string TargetName;
		TMasterCLC MasterCLC;

		public override Type ReturnType {
			get { return typeof(object); }
		}

		public BuiltInObjectPointer(TMasterCLC _MasterCLC, string _TargetName) { this.MasterCLC = _MasterCLC; this.TargetName = _TargetName; }

		internal override void GetCode(TCSCompileContext Context) {
			Context.SB.Append("Context." + TargetName);
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext) {
			BW.Write((int)Types.BuiltInObjectPointer);
			BW.Write(TargetName);
		}

		public override object GetResult(TContext Context) {
			Result = (Context != null ? Context.MasterCLC : MasterCLC).BuiltInObjects[TargetName];
			return Result;
		}

		/// <summary>
		/// Up and Down are each half the text height. For example, a height of 14 gives Up 7 and
		/// Down 7.
		/// </summary>
		internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle) {
			SizeF S = CF.MeasureText(TargetName, F);
			if(Dosadit) {
				Subs.Width = S.Width;
				Subs.Up = Subs.Down = S.Height / 2;
			} else {
				Form.Width = S.Width;
				Form.Up = Form.Down = S.Height / 2;
			}
		}

		internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle) {
			if(Dosadit) {
				G.DrawStringCL(TargetName, F, CF.BlackBrush.Value, X, Y, Subs);
			} else {
				G.DrawStringCL(TargetName, F, CF.BlackBrush.Value, X, Y, Form);
			}
		}

		public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, params object[] ActionParams) {
			Parents.Push(this);
			VisitorAction(this, Parents, ActionParams);
			Parents.Pop();
		}

		public override string ToString() { return TargetName; }
	}

	/// <summary>
	/// Resolves one of IO, EWN or Dialog from the context on the first evaluation and keeps it.
	/// Later calls return the stored object even under another context, and an unknown name throws
	/// only on that first evaluation.
	/// </summary>
	public class CalculationPointer : PrimaryExpression {
		public string TargetName;

		public override Type ReturnType {
			get { return typeof(object); }
		}

		public CalculationPointer(string _TargetName) { this.TargetName = _TargetName; }

		internal override void GetCode(TCSCompileContext Context) {
			Context.SB.Append("Context." + TargetName);
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext) {
			BW.Write((int)Types.CalculationPointer);
			BW.Write(TargetName);
		}

		public override object GetResult(TContext Context) {
			if(Result == null)
				switch(TargetName) {
					case "IO": Result = Context.MasterCLC.IO; break;
					case "EWN": Result = Context.EWN; break;
					case "Dialog": Result = Context.MasterCLC.Dialog; break;
					default: throw new Exception("Unknown CalculationPointer.TargetName !");
				}
			return Result;
		}

		internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle) {
			SizeF S = CF.MeasureText(TargetName, F);
			if(Dosadit) {
				Subs.Width = S.Width;
				Subs.Up = Subs.Down = S.Height / 2;
			} else {
				Form.Width = S.Width;
				Form.Up = Form.Down = S.Height / 2;
			}
		}

		internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle) {
			if(Dosadit) {
				G.DrawStringCL(TargetName, F, CF.BlackBrush.Value, X, Y, Subs);
			} else {
				G.DrawStringCL(TargetName, F, CF.BlackBrush.Value, X, Y, Form);
			}
		}

		public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, params object[] ActionParams) {
			Parents.Push(this);
			VisitorAction(this, Parents, ActionParams);
			Parents.Pop();
		}

		public override string ToString() { return TargetName; }
	}

	/// <summary>
	/// Reads and writes MasterCLC.IO by Path, with false as the indexer's second argument. An empty
	/// Path means the IO root in both the generated code and ToString.
	/// </summary>
	public class IOPointer : Assignable {
		string Path;

		public override Type ReturnType {
			get { return typeof(object); }
		}
		public override string LeftSideString { get { return ToString(); } }

		public IOPointer(string _Path) { this.Path = _Path; }

		/// <summary>
		/// Appends a part and then drops a single leading '.'. An empty path plus ".A" gives "A",
		/// and "A" plus ".B" gives "A.B".
		/// </summary>
		public void AddPath(string NewPart) { 
			Path += NewPart;
			if(Path[0] == '.') Path = Path.Substring(1);
		}

		/// <summary>
		/// Path is placed inside a C# string literal exactly as stored.
		/// </summary>
		internal override void GetCode(TCSCompileContext Context) {
			if(string.IsNullOrEmpty(Path)) 
				Context.SB.Append("Context.IO");
			else 
				Context.SB.Append("Context.IO[\"" + Path + "\", false]");
		}

		internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext) {
			BW.Write((int)Types.IOPointer);
			BW.Write(Path);
		}

		/// <summary>
		/// Result takes the value of the indexer assignment, so the new value is kept for drawing.
		/// </summary>
		public override void SetValue(TContext Context, object NewValue) { Result = Context.MasterCLC.IO[Path, false] = NewValue; }
		/// <summary>
		/// IO slots take null as their error value.
		/// </summary>
		public override void SetErrorValue(TContext Context) { SetValue(Context, null); }

		public override object GetResult(TContext Context) {
			Result = Context.MasterCLC.IO[Path, false];
			return Result;
		}

		/// <summary>
		/// Value mode sizes the stored Result text; otherwise it sizes the "IO.Path" label.
		/// </summary>
		internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle) {
			if(Dosadit)
				Subs = CF.GetTextSize(F, ToString(true));
			else
				Form = CF.GetTextSize(F, ToString(false));
		}

		internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle) {
			if(Dosadit) {
				CF.DrawText(G, F, ToString(true), X, Y, CF.BlackBrush.Value);
			} else
				CF.DrawText(G, F, ToString(false), X, Y, CF.BlackBrush.Value);
		}

		public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, params object[] ActionParams) {
			Parents.Push(this);
			VisitorAction(this, Parents, ActionParams);
			Parents.Pop();
		}

		#region Static...

		private string ToString(bool Dosadit) {
			if(!Dosadit) return ToString();
			return CF.ObjectToCompString(Result, eOpType.Undefined);
		}

		public override string ToString() {
			if(!string.IsNullOrEmpty(Path))
				return "IO." + Path; else
				return "IO";
		}

		#endregion
	}
}
