using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Ralnotec
{
	#region TProgram
	/// <summary>
	/// An executable program, used by compiled formulas and macros
	/// </summary>
	public class TProgram
	{
		#region Fields
		public InstructionList IL;
		#endregion

		#region Construction
		/// <summary>
		/// Constructor
		/// </summary>
		public TProgram()
		{
			IL = new InstructionList();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="_IL">List of instruction comprising this program</param>
		public TProgram(InstructionList _IL)
		{
			IL = _IL;
		}
		#endregion

		#region Calculate
		/// <summary>
		/// Calculates all instructions of this program
		/// </summary>
		/// <param name="Context">Calculation context</param>
		/// <param name="CalcInstance">Calculation instance for calculation of this program (if applicable)</param>
		/// <param name="ClassInstance">Instance of TClass of which this program is a method (if applicable)</param>
		/// <param name="FunctionRun">FunctionRun of which this program is a method (if applicable)</param>
		public void Calculate(TContext Context, TCalcInstance CalcInstance, TClassInstance ClassInstance, TFunctionRun FunctionRun)
		{
			// The stack depths are recorded first so the finally block can pop back to exactly
			// this depth, also removing anything left pushed by instructions that threw.
			int OrigNumCLCs = Context.CLCs.Count, OrigNumFRs = Context.FunctionRuns.Count, OrigNumClassInsts = Context.ClassInstances.Count;
				
			try
			{
				// Set ClassInstance & FunctionRun
				if (CalcInstance != null)
					Context.CLCs.Push(CalcInstance);
				if (ClassInstance != null)
					Context.ClassInstances.Push(ClassInstance);
				if(FunctionRun != null)
					Context.FunctionRuns.Push(FunctionRun);

				// Push object info to context Trace
				if (Context.ExtendedInfo)
					Context.Trace.PushParent(IL, CalcInstance, ClassInstance, FunctionRun);

				// Calculate program
				IL.Calculate(Context);
			}
			finally
			{
				// Pop object info from context Trace
				if (Context.ExtendedInfo)
					Context.Trace.PopInst(IL, CalcInstance, ClassInstance, FunctionRun);

				// Reset ClassInstance & FunctionRun
				while(Context.CLCs.Count > OrigNumCLCs)
					Context.CLCs.Pop();
				while (Context.ClassInstances.Count > OrigNumClassInsts)
					Context.ClassInstances.Pop();
				while (Context.FunctionRuns.Count > OrigNumFRs)
					Context.FunctionRuns.Pop();

				// May be, we have been restarted... Restart program (in case we are not a macro)
				if (Context.Flag == eInstFlag.Restart)
				{
					Context.Flag = eInstFlag.Proceed;
					Calculate(Context, CalcInstance, ClassInstance, FunctionRun);
				}
				// We don't reset context flag in case the program is a method and Flag is eInstFlag.Exit - it might have effect to other programs
				else if (((ClassInstance == null) && (FunctionRun == null)) || (Context.Flag != eInstFlag.Exit))
					Context.Flag = eInstFlag.Proceed;

			}
		}
		#endregion
		
		#region DrawBMP
		/// <summary>
		/// Draws all instructions of this program
		/// </summary>
		/// <param name="Context">Calculation context</param>
		/// <param name="ActiveSet">Active template set</param>
		/// <param name="PrevVC">Previous visual component</param>
		/// <param name="CalcInstance">Calculation instance for calculation of this program (if applicable)</param>
		/// <param name="ClassInstance">Instance of Class of which this program is a method (if applicable)</param>
		/// <param name="FunctionRun">FunctionRun of which this program is a method (if applicable)</param>
		/// <returns>Last visual component drawn</returns>
		public VisualComponent DrawBMP(TContext Context, int ActiveSet, VisualComponent PrevVC, TCalcInstance CalcInstance, TClassInstance ClassInstance, TFunctionRun FunctionRun)
		{
			VisualComponent RetVal = PrevVC;

			// Same depth bookkeeping as Calculate so drawing leaves the context stacks as it found
			// them.
			int OrigNumCLCs = Context.CLCs.Count, OrigNumFRs = Context.FunctionRuns.Count, OrigNumClassInsts = Context.ClassInstances.Count;

			try
			{
				// Set ClassInstance & FunctionRun
				if (CalcInstance != null)
					Context.CLCs.Push(CalcInstance);
				if (ClassInstance != null)
					Context.ClassInstances.Push(ClassInstance);
				if (FunctionRun != null)
					Context.FunctionRuns.Push(FunctionRun);

				// Push object info to context Trace
				if (Context.ExtendedInfo)
					Context.Trace.PushParent(IL, CalcInstance, ClassInstance, FunctionRun);

				// Draw program
				RetVal = IL.DrawBMP(Context, ActiveSet, Context.LangIndex, PrevVC);
			}
			finally
			{
				// Pop object info from context Trace
				if (Context.ExtendedInfo)
					Context.Trace.PopInst(IL, CalcInstance, ClassInstance, FunctionRun);

				// Reset ClassInstance & FunctionRun
				while (Context.CLCs.Count > OrigNumCLCs)
					Context.CLCs.Pop();
				while (Context.ClassInstances.Count > OrigNumClassInsts)
					Context.ClassInstances.Pop();
				while (Context.FunctionRuns.Count > OrigNumFRs)
					Context.FunctionRuns.Pop();

				// May be, we have been restarted... Restart program (in case we are not a macro)
				if (Context.Flag == eInstFlag.Restart)
				{
					Context.Flag = eInstFlag.Proceed;
					// On restart the drawing continues from the last component drawn, not from the
					// caller's original PrevVC.
					RetVal = DrawBMP(Context, ActiveSet, RetVal, CalcInstance, ClassInstance, FunctionRun);
				}
				else if (((ClassInstance == null) && (FunctionRun == null)) || (Context.Flag != eInstFlag.Exit))
					Context.Flag = eInstFlag.Proceed;

			}

			return RetVal;

		}
		#endregion

		#region Visit
		public void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, object[] ActionParams)
		{	
			// Each visit starts with an empty parent stack and visited list, so repeated calls do
			// not share state.
			TStack<TOperation> Parents = new TStack<TOperation>();
			List<string> Visited = new List<string>();
		
			IL.Visit(VisitorAction, Parents, Visited, ActionParams);			
		}
		#endregion
	}
	#endregion TProgram
}
