/*
 * Draws a text expression chosen by language, with an optional normative reference. GetSize
 * evaluates and measures the chosen expression and clears ExceptionMessage. DrawBMP draws the
 * text, or the message in red when one is set, and then the reference positioned against this
 * component. Language indexes past the last expression fall back to the last one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Ralnotec
{
  public class TText : VisualComponent
  {
    /// <summary>
    /// One expression per language; Params[0] serves as the schema and trace label.
    /// </summary>
    public ExpressionList Params;

    public override string SchemaText
    {
      get
      {
        // Labels longer than 25 characters are cut to their first 25 followed by "...".
        return CodeLine.ToString() + ": " + ((Params[0].ToString() ?? "").Length > 25 ?
          (Params[0].ToString() ?? "").Substring(0, 25) + "..." : (Params[0].ToString() ?? ""));
      }
    }

    public override string TraceDescription
    {
      get { return "TEXT(" + Params[0].ToString() + ")"; }
    }

    /// <summary>
    /// When non-empty, DrawBMP shows this message in red instead of the text; GetSize clears it.
    /// </summary>
    private string ExceptionMessage = "";


    #region Create & Destroy

    //###########################################################################
    //  Text

    public TText(int _CodeLine, ExpressionList _Params, string _VC_ID, TVCSetting _Settings)
    {
      CodeLine = _CodeLine;
      Params = _Params;
      VC_ID = _VC_ID;
      Settings = _Settings;
    }

    //###########################################################################
    //  Text + Normative reference

    public TText(int _CodeLine, ExpressionList _Params, string _VC_ID, TVCSetting _Settings, string _NormReference, TCalculation Calculation)
    {
      CodeLine = _CodeLine;
      Params = _Params;
      VC_ID = _VC_ID;
      Settings = _Settings;
      // The reference takes its settings from the calculation.
      NormReference = new TNormReference(_NormReference, Calculation);
    }
    #endregion

    #region Save & Export

    //###########################################################################
    //  Ulozen do streamu
    
    internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
    {
      // The type tag tells whether a reference follows; its text is written last, and only in that
      // case.
      BW.Write(NormReference == null ? (int)eOperationType.otCommandTEXT : (int)eOperationType.otText);
      BW.Write(CodeLine);
      Params.SaveToStream(BW, SaveContext);
      BW.Write(VC_ID);
      Settings.SaveToStream(BW, SaveContext);
      if (NormReference != null) BW.Write(NormReference.Text);
    }
    #endregion

    #region Calculate
    public override void Calculate(TContext Context)
    {
      if (Context.ExtendedInfo) Params[0].GetResult(Context); //Pro Compiled export je treba vypocitat kvuli promennym
    }
    #endregion

    //###########################################################################

    public override void GetSize(TContext Context, int ActiveSet, int Language)
    {
      // Clamping: with 2 expressions and Language 3 the index becomes 1.
      Language = Math.Min(Language, Params.Count - 1);
      Params[Language].GetResult(Context);
      Params[Language].GetSize(Settings[ActiveSet].Style.Font2, true, Settings[ActiveSet].DrawStyle);
      // The component takes the size of the measured expression.
      Size = Params[Language].Subs;
      ExceptionMessage = "";
    }

    public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
    {
      if (ExceptionMessage == "")
      {
        Language = Math.Min(Language, Params.Count - 1);
        Params[Language].DrawBMP(Context.MF, Settings[ActiveSet].Style.Font2, true, X, Y, Settings[ActiveSet].DrawStyle);
      }
      else
      {
        Context.MF.DrawStringCL(ExceptionMessage, Settings[ActiveSet].Style.Font2, CF.RedBrush.Value, X, Y, Size);
      }
      if ((NormReference != null) && (Settings[ActiveSet].EqStyle.DrawNormRef))
        NormReference.DrawBMP(Context, ActiveSet, this);

      return this;
    }

    #region Export

    public override XmlElement ExportToXML(TContext Context, int ActiveSet, int Language, XmlNode ParentNode)
    {
      // The same clamping as GetSize, so the exported text matches what was drawn.
      Language = Math.Min(Language, Params.Count - 1);
      XmlElement Item = base.ExportToXML(Context, ActiveSet, Language, ParentNode);
      Item.InnerText = Params[Language].ToString();
      if ((NormReference != null) && (Settings[ActiveSet].EqStyle.DrawNormRef))
        NormReference.ExportToXML(Context, ActiveSet, Language, Item);
      return Item;
    }
    #endregion

    //###########################################################################

    public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
    {
      Parents.Push(this);
      if (VisitorAction(this, Parents, ActionParams)) 
        Params.Visit(VisitorAction, Parents, Visited, ActionParams);
      Parents.Pop();
    }
  }
}
