/*
 * Top-level calculation instance wrapping a TCalculation, loaded from a file or a base64 string
 * whose first Int32 is the format version. Variable values are read and set through indexers, or
 * by other calculations through IReflection, which also exposes properties, user classes and
 * public functions. Calculate and Draw set the IO flags, load values from IO and run the
 * interpreted program between Context's begin and end calls, tracing errors instead of throwing
 * them. RunCompiled copies the values into a lazily built compiled class and runs that instead,
 * and DetectCollisions draws a layout and reports overlaps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Linq;
using Ralnotec.Table;

namespace Ralnotec
{
	public class TMasterCLC : TCalcInstance, IReflection
	{
		public TContext Context;
		public BuiltInObjectsCollection BuiltInObjects;
		public object Dialog;
		TCompiledCLC _CompiledCLC;
		
		public TStructure IO = new TStructure("IO");
		
		/// <summary>
		/// Calculations keyed by upper-cased file name; the file constructor registers its own
		/// calculation here.
		/// </summary>
		public Dictionary<string, TCalculation> CLCs = new Dictionary<string, TCalculation>();
		
        public TMasterCLC():base(new TCalculation())
        {
            Context = new TContext(this);
            BuiltInObjects = new BuiltInObjectsCollection(Context);
        }    
        
        /// <summary>
        /// The version is read from the first four bytes before LoadFromStream. Context and
        /// BuiltInObjects are created only after loading, as in the default constructor.
        /// </summary>
        public TMasterCLC(String Filename):base(new TCalculation())
        {
        	ParentCalc.Header.FileName = Filename;
        	CLCs[Filename.ToUpper()] = ParentCalc;
        	
        	TLoadContext LoadContext = new TLoadContext(this);
        	LoadContext.BR = new BinaryReader(File.OpenRead(Filename));
        	LoadContext.Version = LoadContext.BR.ReadInt32();
        	ParentCalc.LoadFromStream(LoadContext);
            LoadContext.BR.Close();
            
            Context = new TContext(this);
            BuiltInObjects = new BuiltInObjectsCollection(Context);
        }

        /// <summary>
        /// The setter stores the value in both Values and DefaultValues, while the getter reads
        /// only Values. No conversion is applied, unlike IReflection.SetProperty.
        /// </summary>
        public object this[TVariable V]
        {
            get
            {
                return Values[V.Index];
            }
            set
            {
        		Values[V.Index] = DefaultValues[V.Index] = value;
            }
        }
        
        /// <summary>
        /// Same as the TVariable indexer, with the index found by GetIndex.
        /// </summary>
        public object this[String VarName]
        {
            get
            {
            	return Values[GetIndex(VarName)];
            }
            set
            {
            	var Index = GetIndex(VarName);
        		Values[Index] = DefaultValues[Index] = value;
            }
        }

        /// <summary>
        /// True once a compiled assembly is stored on ParentCalc; ClearCompiled makes it false
        /// again.
        /// </summary>
        public bool IsCompiled
        {
            get
            {
            	return ParentCalc.CompiledAssembly != null; 	
            }
        }
        
        /// <summary>
        /// Built on the first read through ParentCalc.GetCompiledCLC and reused until ClearCompiled
        /// sets it back to null.
        /// </summary>
        public TCompiledCLC CompiledCLC
        {
            get
            {
                if (_CompiledCLC == null)
                {
                    _CompiledCLC = ParentCalc.GetCompiledCLC(new TCompiledContext(this));
                }
                return _CompiledCLC;
            }
            internal set
            {
            	_CompiledCLC = value;	
            }
        }

        /// <summary>
        /// Variables are checked before properties. A variable's value is converted by ConvertValue
        /// and stored only in Values, leaving DefaultValues untouched. An unknown name throws.
        /// </summary>
        void IReflection.SetProperty(TContext Context, string PropName, object value) 
        {
            TVariable Variable;
            if (ParentCalc.Variables.TryGetValue(PropName, out Variable) == true)
            {
                Values[Variable.Index] = Variable.ConvertValue(value);
            }
            else
            {
            	TProperty Property;
                if (ParentCalc.Properties.TryGetValue(PropName, out Property) == true)
                {
                    Property.SetValue(Context, this, null, value);
                }
                else
                {
                    throw new Exception("ExternCLC doesn't contain any field or property '" + PropName + "' !");
                }
            }
        }

        /// <summary>
        /// Checks variables, then properties, then user classes; a user class name returns the
        /// TUserClass itself, not an instance of it.
        /// </summary>
        object IReflection.GetProperty(TContext Context, string PropName)
        {
        	TVariable Variable;
            if (ParentCalc.Variables.TryGetValue(PropName, out Variable) == true)
            {
                return Values[Variable.Index];
            }
            else
            {
            	TProperty Property;
                if (ParentCalc.Properties.TryGetValue(PropName, out Property) == true)
                {
                    return Property.GetValue(Context, this, null);
                }
            	else
            	{
                	TUserClass Class;
                    if (ParentCalc.UserClasses.TryGetValue(PropName, out Class) == true)
                    {
                    	return Class;
                    }	
                    else
                    {
                        throw new Exception("ExternCLC doesn't contain any field or property '" + PropName + "' !");
                    }
            	}
            }
        }

        /// <summary>
        /// User functions are keyed by name and argument count, so a call Area(a, b) looks up
        /// "Area|2". Only public functions are called here; a private match or no match goes to
        /// CF.CallMethod. For calls from a container, a CallFunction object is returned instead of
        /// the function being evaluated here.
        /// </summary>
        object IReflection.CallMethod(TContext Context, string MethodName, ExpressionList Params)
        {
            string Key = MethodName + "|" + Params.Count.ToString();
            var Func = ParentCalc.UserFunctions;
            
            TFunction TheFunction;
            if (Func.TryGetValue(Key, out TheFunction) == true && TheFunction.Modifier == eModifier.Public)
            {
                if (Params.CallFromContainer == false)
                {
                    return TheFunction.GetResult(Context, Params, this, null);
                }
                else
                {
                    return new CallFunction(Key, Params, TheFunction, this, null);
                }
            }
            else
            {
            	return CF.CallMethod(Context, MethodName, this, Params);
            }
        }
	  
		/// <summary>
		/// Clears first, then releases ParentCalc and the trace. Context is null afterwards, so
		/// Calculate and Draw can no longer be used on this instance.
		/// </summary>
		public void Dispose()
		{
			this.Clear();
			ParentCalc.Dispose();
			Context.Trace.Dispose();
			Context = null;
		}
		
        /// <summary>
        /// ClearCompiled runs first, so the cached compiled class is dropped along with the loaded
        /// data.
        /// </summary>
        public void Clear()
        {
            ClearCompiled();
            IO.Clear();
            CLCs.Clear();
            BuiltInObjects.Clear();
            ParentCalc.Clear();
        }

        /// <summary>
        /// Invalid base64 throws FormatException before anything is read, and the first Int32
        /// becomes the version for LoadFromStream. The local Context is a load context and hides
        /// the field.
        /// </summary>
        public void LoadFromString(String Data)
        {
            TLoadContext Context = new TLoadContext(this);
            
            using (var MemStream = new MemoryStream(Convert.FromBase64String(Data)))
            using(Context.BR = new BinaryReader(MemStream))
            {
            	Context.Version = Context.BR.ReadInt32();
                ParentCalc.LoadFromStream(Context);
            }
        }

        /// <summary>
        /// Uses language 0 and resets values.
        /// </summary>
        public void Calculate()
        {
            Calculate(0);
        }

        public void Calculate(int Language)
        {
            Calculate(Language, true);
        }

        /// <summary>
        /// With ResetValues false the values set before (e.g. through the indexer) are kept and only
        /// the IO values are loaded over them, as in TCompiledCLC.Calculate(IO, bool).
        /// </summary>
        public void Calculate(int Language, bool ResetValues)
        {
            // Any exception inside the try is traced and not rethrown, so EndCalculating follows
            // BeginCalculating even when the program fails.
            this.Context.BeginCalculating(GetLanguageCode(Language));

            try
            {
                IO["IsDrawing"] = false;
               	// A master run is never nested, whereas TCompiledCLC.Execute derives this flag
               	// from the stack depth.
               	IO["IsExternCLC"] = false;
                IO["LayoutIndex"] = -1;
                
                if (ResetValues) this.ResetValues();
                // IO values are loaded after the optional reset, so they override both defaults
                // and kept values.
                LoadValuesFromIO(Context, IO);

                foreach (var V in ParentCalc.Variables.Values)
                {
                    V.IsInput = true;
                }
                
                ParentCalc.Program.Calculate(Context, this, null, null);
            }
            catch (Exception e)
            {
                Context.Trace.TraceError(e.Message);
            }

            Context.EndCalculating();
        }
        
        
        public void Draw(int ActiveSet, int Language)
        {
            Context.BeginDrawing(GetLanguageCode(Language));

            try
            {
                IO["IsDrawing"] = true;
                IO["IsExternCLC"] = false;
                IO["LayoutIndex"] = ActiveSet;
                
                // Drawing always calls ResetValues before loading IO; unlike Calculate, it has no
                // flag to keep values set earlier.
                ResetValues();
                LoadValuesFromIO(Context, IO);

                foreach (var V in ParentCalc.Variables.Values)
                {
                    V.IsInput = true;
                    V.DrawName = V.Name;
                }
                
                // With XML output active, the user styles are written to the current node, which
                // is then moved to a new "Output" child, so whatever DrawBMP writes goes under
                // that child.
                if (Context.XmlOutputNode != null)
                {
                	// UserStyles into XML-File speichern
                	ParentCalc.UserStyles.SaveToXml(Context.XmlOutputNode);
                	
	                // Knoten für Rechenregeln erstellen
            		Context.XmlOutputNode = Context.XmlOutputNode.AppendChild(Context.XmlOutputNode.OwnerDocument.CreateElement("Output"));
                }
                
                ParentCalc.Program.DrawBMP(Context, ActiveSet, null, this, null, null);
            }
            catch (Exception e)
            {
                // The message box appears only when a form is open and nothing is being exported,
                // so runs without a UI and exports (the server is a form too) do not block; the
                // error always goes to the trace.
                if (Application.OpenForms.Count > 0 && !Context.IsExporting)
                {
                    MessageBox.Show(e.Message);
                }
                Context.Trace.TraceError(e.Message);
            }

            Context.EndDrawing();
        }

        public void CancelDrawing()
        {
            Context.CancelDrawing = true;
        }

        /// <summary>
        /// The next read of CompiledCLC builds the compiled class again.
        /// </summary>
        public void ClearCompiled()
        {
            ParentCalc.CompiledAssembly = null;
            CompiledCLC = null;
        }

        /// <summary>
        /// Copies each variable's current value into the compiled class by name through its string
        /// indexer, then runs with ResetValues false so those copies are not overwritten. A
        /// variable without a matching field throws KeyNotFoundException, and the first call also
        /// builds the compiled class.
        /// </summary>
        public object[] RunCompiled()
        {
            foreach (var V in Variables.Values)
            {
                CompiledCLC[V.Name] = Values[V.Index];
            }

            return CompiledCLC.Calculate(IO, false);
        }
        
        /// <summary>
        /// Returns one list for each layout index from 0 to 5, each produced by drawing that
        /// layout.
        /// </summary>
        public List<RectangleF>[] DetectCollisions(int Language)
        {
        	var Result = new List<RectangleF>[6];
        	
        	for(int i = 0; i <= 5; i++)
        	{
        		Result[i] = DetectCollisions(i, Language);
        	}
        	
        	return Result;
        }
        
        /// <summary>
        /// Only components visible in Layout are checked, and their positions come from the Draw
        /// call made first.
        /// </summary>
        public List<RectangleF> DetectCollisions(int Layout, int Language)
        {
        	// Rectangles treat Y as a baseline, with the top at Y minus Size.Up and the height Up
        	// plus Down: X 10, Y 50, Up 8, Down 3, Width 40 gives a box at (10, 42) of size 40 by
        	// 11.
        	int Layout2 = Layout;
        	// Grafiken zeichnen
            Draw(Layout, Language);
            
            // Rechteckkollektionen der sichtbaren Texte und Gleichungen erstellen
            var Rects = ParentCalc.VisualComponents.Values.Where(VC => VC.Settings[Layout2].Visible && (VC is TText || VC is TAssignment))
            					 .Select(VC => new RectangleF(VC.X, VC.Y - VC.Size.Up, VC.Size.Width, VC.Size.Up + VC.Size.Down)).ToArray();
            
            // Rechteckskollektion der überschreitenden Tabellenzellen erstellen
            var Cells = ParentCalc.VisualComponents.Values.Where(VC => VC.Settings[Layout2].Visible && (VC is TContainer) &&
            					 ((VC as TContainer).Content.Result is TTable)).Select(VC => ((VC as TContainer).Content.Result as TTable));
            
            var Collisions = new List<RectangleF>();
            
            // Kreuzungstest der Rechtecke von den Texten und Gleichungen
            for (int i = 0; i < Rects.Length; i++)
            {
            	// Starting j at i + 1 tests each pair once and never tests a box against itself.
            	for (int j = i + 1; j < Rects.Length; j++)
            	{
            		if (Rects[i].IntersectsWith(Rects[j]))
            		{
            			var R = new RectangleF(Rects[i].Location, Rects[i].Size);
            			R.Intersect(Rects[j]);
            			// An overlap counts when either side exceeds 2, so a 1 by 5 sliver is
            			// reported and a 2 by 2 touch is ignored.
            			if (R.Width > 2 || R.Height > 2)
            			{
            				Collisions.Add(R);
            			}
            		}
            	}
            }
            
            // Cells is a deferred query, so the tables are read here, after drawing. A cell is
            // reported by its own rectangle when its content is wider or taller than the cell.
            foreach(var Table in Cells)
            {
            	foreach (var Row in Table.Rows)
            	{
            		foreach (var Cell in Row.Cells)
            		{
            			if (Cell.ContentRectangle.Width > Cell.CellRectangle.Width || Cell.ContentRectangle.Height > Cell.CellRectangle.Height)
            			{
            				Collisions.Add(Cell.CellRectangle);
            			}
            		}
            	}
            }
            
            // Text and equation overlaps come first, followed by overflowing cells.
            return Collisions;
        }
	}
}
