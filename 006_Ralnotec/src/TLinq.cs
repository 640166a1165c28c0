/*
 * Offers LINQ-style operations over untyped collections for scripts, plus the code generation step
 * that turns a call to one of them into C# text. GetCode writes the first argument as the source
 * sequence and the rest as call arguments, adding a double cast to a lambda when the named method
 * returns a number. The runtime methods accept any IEnumerable and treat elements as object. They
 * convert numbers and predicate results with Convert under the invariant culture, so numeric
 * strings with a dot and non-bool predicate results are accepted.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Ralnotec
{
    [IsConst]
    public class TLinq
	{
        //=========================================================================
        //CODE
        //=========================================================================

        internal static void GetCode(TCSCompileContext Context, GetMethod GM)
        {
            // Picks the first public method with the target name; every overload here that shares
            // a name also shares its return type, so which overload is found does not change the
            // double check.
            var _Method = typeof(TLinq).GetMethods().First(mi => mi.Name == GM.TargetName);
            if (_Method != null && _Method.ReturnType == typeof(double))
            {
                var _LambdaExpr = GM.Params.Expressions.FirstOrDefault(e => e is OE_LambdaExpression) as OE_LambdaExpression;
                if (_LambdaExpr != null)
                {
                    // Only the first lambda argument gets the cast.
                    _LambdaExpr.CS_Cast = "(double)";
                }
            }

            // ToList is emitted as a TList built around the first argument instead of as a method
            // call.
            if (GM.TargetName == nameof(ToList))
            {
                Context.SB.Append("new TList(");
                GM.Params[0].GetCode(Context);
                Context.SB.Append(")");
                return;
            }

            // Other calls become '(arg0 as IEnumerable<dynamic>).Name(arg1, arg2)': Sum with a
            // list and a lambda gives '(list as IEnumerable<dynamic>).Sum(lambda)', with a comma
            // before every argument after the first.
            Context.SB.Append("(");
            GM.Params[0].GetCode(Context);
            Context.SB.Append(" as IEnumerable<dynamic>).");
            Context.SB.Append(GM.TargetName);
            Context.SB.Append("(");
            for (int i = 1; i < GM.Params.Count; i++)
            {
                if (i > 1)
                {
                    Context.SB.Append(", ");
                }
                GM.Params[i].GetCode(Context);
            }
            Context.SB.Append(")");
        }

        //=========================================================================
        //PUBLIC
        //=========================================================================
        public double Max(IEnumerable List)
		{
			return Convert.ToDouble(List.Cast<object>().Max(), CultureInfo.InvariantCulture);
		}
		public double Max(IEnumerable List, Func<object, object> selector)
		{
			return Convert.ToDouble(List.Cast<object>().Max(selector), CultureInfo.InvariantCulture);
		}
		public object MaxMember(IEnumerable List, Func<object, object> selector)
        {
            // Converts the selector results to double and returns the first element whose key
            // equals the maximum, so for keys 3, 7, 7 the first 7 wins; an empty list makes First
            // throw.
            IEnumerable<object> _List = List.Cast<object>();
            double _Max = Convert.ToDouble(_List.Max(selector), CultureInfo.InvariantCulture);
            return _List.First(O => Convert.ToDouble(selector(O), CultureInfo.InvariantCulture) == _Max);
        }


        public double Min(IEnumerable List)
		{
			return Convert.ToDouble(List.Cast<object>().Min(), CultureInfo.InvariantCulture);
		}
		public double Min(IEnumerable List, Func<object, object> selector)
		{
			return Convert.ToDouble(List.Cast<object>().Min(selector), CultureInfo.InvariantCulture);
		}
        public object MinMember(IEnumerable List, Func<object, object> selector)
        {
            IEnumerable<object> _List = List.Cast<object>();
            double _Min = Convert.ToDouble(_List.Min(selector), CultureInfo.InvariantCulture);
            return _List.First(O => Convert.ToDouble(selector(O), CultureInfo.InvariantCulture) == _Min);
        }

        public double Sum(IEnumerable List)
		{
			// Empty input sums to 0; every element must convert to double.
			double _Sum = 0;
			foreach (object Obj in List)
				_Sum += Convert.ToDouble(Obj, CultureInfo.InvariantCulture);

			return _Sum;
		}
		public double Sum(IEnumerable List, Func<object, object> selector)
		{
			double _Sum = 0;
			foreach (object Obj in List)
				_Sum += Convert.ToDouble(selector(Obj), CultureInfo.InvariantCulture);

			return _Sum;
		}

		public double Average(IEnumerable List)
		{
			double _Sum = 0;
			int _Count = 0;
			foreach (object Obj in List)
			{
				_Sum += Convert.ToDouble(Obj, CultureInfo.InvariantCulture);
				_Count++;
			}

			// With no elements this is 0.0 / 0, which gives NaN rather than throwing.
			return _Sum / _Count;
		}
		public double Average(IEnumerable List, Func<object, object> selector)
		{
			double _Sum = 0;
			int _Count = 0;
			foreach (object Obj in List)
			{
				_Sum += Convert.ToDouble(selector(Obj), CultureInfo.InvariantCulture);
				_Count++;
			}

			return _Sum / _Count;
		}

		public IEnumerable<object> Select(IEnumerable List, Func<object, object> selector)
		{
			// Lazy: the selector runs only as the result is enumerated, and runs again on each
			// enumeration.
			foreach (object Obj in List)
				yield return selector(Obj);
		}

		public IEnumerable<object> Where(IEnumerable List, Func<object, object> predicate)
		{
			// Convert.ToBoolean treats null as false and any nonzero number as true.
			foreach (object Obj in List)
				if (Convert.ToBoolean(predicate(Obj), CultureInfo.InvariantCulture))
					yield return Obj;
		}
		
		public bool Contains(IEnumerable List, Func<object, object> comparer)
		{
			// Stops at the first element the comparer accepts.
			foreach (object Obj in List)
				if (Convert.ToBoolean(comparer(Obj), CultureInfo.InvariantCulture))
					return true;

			return false;
		}

		public object First(IEnumerable List)
		{
			return List.Cast<object>().First();
		}
		/// <summary>
		/// Unlike FirstOrDefault, a miss throws instead of returning null.
		/// </summary>
		public object First(IEnumerable List, Func<object, object> predicate)
		{
			foreach (object Obj in List)
				if (Convert.ToBoolean(predicate(Obj), CultureInfo.InvariantCulture))
					return Obj;

			throw new InvalidOperationException("No element is matching selector criteria.");
		}
		public object FirstOrDefault(IEnumerable List, Func<object, object> predicate)
		{
			foreach (object Obj in List)
				if (Convert.ToBoolean(predicate(Obj), CultureInfo.InvariantCulture))
					return Obj;

			return null;
		}

		public object Last(IEnumerable List)
		{
			return List.Cast<object>().Last();
		}
		public object Last(IEnumerable List, Func<object, object> predicate)
		{
			// Reverse buffers the whole sequence before scanning it from the end.
			foreach (object Obj in List.Cast<object>().Reverse())
				if (Convert.ToBoolean(predicate(Obj), CultureInfo.InvariantCulture))
					return Obj;

			throw new InvalidOperationException("No element is matching selector criteria.");
		}
		public object LastOrDefault(IEnumerable List, Func<object, object> predicate)
		{
			foreach (object Obj in List.Cast<object>().Reverse())
				if (Convert.ToBoolean(predicate(Obj), CultureInfo.InvariantCulture))
					return Obj;

			return null;
		}

		public IEnumerable<object> OrderBy(IEnumerable List, Func<object, object> selector)
		{
			return List.Cast<object>().OrderBy(selector);
		}
		public IEnumerable<object> OrderByDescending(IEnumerable List, Func<object, object> selector)
		{
			return List.Cast<object>().OrderByDescending(selector);
		}
		public IEnumerable<object> OrderByThenBy(IEnumerable List, Func<object, object> selectorForOrderBy, Func<object, object> selectorForThenBy)
		{
			return List.Cast<object>().OrderBy(selectorForOrderBy).ThenBy(selectorForThenBy);
		}
		public IEnumerable<object> OrderByDescendingThenBy(IEnumerable List, Func<object, object> selectorForOrderBy, Func<object, object> selectorForThenBy)
		{
			// The secondary key sorts ascending even though the primary one is descending.
			return List.Cast<object>().OrderByDescending(selectorForOrderBy).ThenBy(selectorForThenBy);
		}

		public IEnumerable<object> Skip(IEnumerable List, double Count)
		{
			// Convert.ToInt32 rounds to nearest with ties to even, so 2.5 skips 2 items and 3.5
			// skips 4.
			return List.Cast<object>().Skip(Convert.ToInt32(Count));
		}

		public IEnumerable<object> Distinct(IEnumerable List)
		{
			// Uses default equality, so a boxed 1 and 1.0 count as different values.
			return List.Cast<object>().Distinct();
		}

		public IEnumerable<object> ConcatLists(IEnumerable Lists, Func<object, object> selector)
		{
			foreach (IEnumerable List in Lists)
			{
				// Every element of Lists must be enumerable and the selector must return an
				// enumerable; the results are flattened lazily, in order.
				IEnumerable _List = selector(List) as IEnumerable;
				foreach (object O in _List)
				{
					yield return O;
				}
			}
		}

		public List<object> ToList(IEnumerable List)
		{
			// Copies eagerly; generated script code builds a TList for ToList instead of calling
			// this method.
			return List.Cast<object>().ToList();
		}


	}
}
