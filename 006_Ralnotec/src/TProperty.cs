/*
 * Describes named properties with optional setter and getter functions: they are written to and
 * read from a binary stream, emitted as C# source text, evaluated at runtime, and walked with a
 * visitor. A property is stored as modifier, type and name, then a presence flag followed by the
 * function, first for the setter and then for the getter. Saving and loading use the same order,
 * so the two must change together. The collection writes the count, then every key, then each
 * property's body, and loading rebuilds the entries in that same layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.CodeDom;
using System.Windows.Forms;
using System.IO;
using System.Numerics;

namespace Ralnotec
{
  public class TProperty
  {
    public eModifier Modifier;
    public eFunctionReturnType Type;
    public string Name;
    public TFunction Setter;
    public TFunction Getter;

    /// <summary>
    /// Static, so one list is shared by every property's getter calls; nothing is added to it here.
    /// </summary>
    private static ExpressionList GetterParam = new ExpressionList();
    /// <summary>
    /// One slot per instance, added by the three-argument constructor or by LoadFromStream;
    /// SetValue needs that slot to exist.
    /// </summary>
    private ExpressionList SetterParam = new ExpressionList();

    public TProperty()
    {
    }

    public TProperty(eModifier _Modifier, eFunctionReturnType _Type, string _Name)
    {
      Modifier = _Modifier;
      Type = _Type;
      Name = _Name;
      SetterParam.AddExpression(new ObjectLiteral(null));
    }

    internal void LoadFromStream(TLoadContext LoadContext)
    {
      // Reads fields in the exact order SaveToStream writes them: a byte for the modifier, a byte
      // for the type, then the name string.
      Modifier = (eModifier)LoadContext.BR.ReadByte();
      Type = (eFunctionReturnType)LoadContext.BR.ReadByte();
      Name = LoadContext.BR.ReadString();

      // The flag written by SaveToStream says whether a setter body follows; the setter always
      // comes before the getter.
      if (LoadContext.BR.ReadBoolean())
      {
        Setter = new TFunction(LoadContext);
      }

      if (LoadContext.BR.ReadBoolean())
      {
        Getter = new TFunction(LoadContext);
      }
      SetterParam.AddExpression(new ObjectLiteral(null));
    }

    internal void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write((byte)Modifier);
      BW.Write((byte)Type);
      BW.Write(Name);
      BW.Write(Setter != null);
      if (Setter != null)
      {
        Setter.SaveToStream(BW, SaveContext);
      }

      BW.Write(Getter != null);
      if (Getter != null)
      {
        Getter.SaveToStream(BW, SaveContext);
      }
    }

    internal void GetCode(TCSCompileContext Context)
    {
      Context.SB.Append(Modifier.ToString().ToLower());
      // Any type other than Double, String or Bool becomes dynamic; for example, modifier Public
      // with type String yields "public string Name {".
      switch (Type)
      {
        case eFunctionReturnType.Double: Context.SB.Append(" double "); break;
        case eFunctionReturnType.String: Context.SB.Append(" string "); break;
        case eFunctionReturnType.Bool: Context.SB.Append(" bool "); break;
        default: Context.SB.Append(" dynamic "); break;
      }
      Context.SB.AppendLine(Name + " {");

      if (Setter != null)
      {
        Context.SB.AppendLine("set { ");
        Setter.GetCode(Context, false);
        Context.SB.AppendLine("}");
      }

      if (Getter != null)
      {
        Context.SB.AppendLine("get { ");
        Getter.GetCode(Context, false);
        Context.SB.AppendLine("}");
      }

      Context.SB.AppendLine("}");
    }

    public void SetValue(TContext Context, TCalcInstance CalcInstance, TClassInstance ClassInstance, object NewValue)
    {
      if (Setter == null) 
      {
        throw new Exception("Property '" + Name + "' is readonly!");
      }
      // Slot 0 is reused on every call, so each call overwrites the previous value before the
      // setter runs.
      SetterParam[0].Result = NewValue;
      Setter.GetResult(Context, SetterParam, CalcInstance, ClassInstance);
    }

    public object GetValue(TContext Context, TCalcInstance CalcInstance, TClassInstance ClassInstance)
    {
      if (Getter == null)
      {
        throw new Exception("Get accessor is not defined for property '" + Name + "'!");
      }
      return Getter.GetResult(Context, GetterParam, CalcInstance, ClassInstance);
    }
    
    public void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, object[] ActionParams)
    {
      // Starts a fresh traversal with an empty parent stack and an empty visited list.
      Visit(VisitorAction, new TStack<TOperation>(), new List<string>(), ActionParams);
    }

    //action, need return true/false: visited/not
    public void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents,
      List<string> Visited, object[] ActionParams)
    {
      // The setter and getter programs share the same Parents and Visited, so entries recorded
      // while visiting the setter carry over to the getter.
      if (Setter != null)
      {
        Setter.Program.IL.Visit(VisitorAction, Parents, Visited, ActionParams);
      }
      if (Getter != null)
      {
        Getter.Program.IL.Visit(VisitorAction, Parents, Visited, ActionParams);
      }
    }
  }

  public class TPropertyCollection : Dictionary<string, TProperty>
  {
    public TPropertyCollection() : base()
    {
    }

    public void LoadFromStream(TLoadContext LoadContext)
    {
      // Clear drops existing entries. All keys are read and given empty properties before any
      // property body is loaded.
      Clear();
      int Count = LoadContext.BR.ReadInt32();
      string[] Keys = new string[Count];
      for (int i = 0; i < Count; i++)
      {
        Keys[i] = LoadContext.BR.ReadString();
        this[Keys[i]] = new TProperty();
      }
      for (int i = 0; i < Count; i++)
      {
        this[Keys[i]].LoadFromStream(LoadContext);
      }
    }

    public void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      BW.Write(this.Count);
      // Takes a snapshot of the keys so both loops use one order; LoadFromStream pairs bodies with
      // keys by position.
      string[] Keys = this.Keys.ToArray();
      foreach (string Key in Keys)
      {
        BW.Write(Key);
      }

      foreach (string Key in Keys)
      {
        this[Key].SaveToStream(BW, SaveContext);
      }
    }

    internal void GetCode(TCSCompileContext Context)
    {
      foreach (var item in this.Values)
      {
        item.GetCode(Context);
      }
    }
  }
}
