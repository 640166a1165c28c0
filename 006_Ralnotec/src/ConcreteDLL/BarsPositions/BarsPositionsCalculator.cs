using System;
using System.Collections.Generic;

namespace Ralnotec.ConcreteDLL.BarsPositions
{
  using EP_ConcreteToolboxLib = Interop.EP_ConcreteToolboxLib;
  using static Ralnotec.ConcreteDLL.BarsPositions.TBarsPositionsCalculator;

  /// <summary>
  /// A single placed bar as read back from the native calculator, with coordinates and type taken
  /// verbatim from its output.
  /// </summary>
  public class TBar
  {
    public double Diam { get; set; }
    public double Area { get; set; }
    public double X { get; set; }
    public double Y { get; set; }
    public eBarType Type { get; set; }
    /// <summary>
    /// Set only when the native flag equals 1; any other integer reads as false.
    /// </summary>
    public bool IsFromOtherEdge { get; set; }
    public int InLayer { get; set; }
  }

  public class TBasicEdgeData
  {
    public double Edge { get; set; }
    public eEdgeType EdgeType { get; set; }
    public eCornerType CornerType { get; set; }
    public bool IsOnlyDetailing { get; set; }
  }

  /// <summary>
  /// An edge result with its bars and warnings; both lists are created empty so readers never meet
  /// null.
  /// </summary>
  public class TEdgeData : TBasicEdgeData
  {
    public TEdgeData() : base()
    {
      this.Bars = new List<TBar>();
      this.EWN = new List<eEdgeWarnings>();
    }
    public double NumLinks { get; set; }
    public bool IsEdgeSymetrical { get; set; }
    public double MaxSpacing { get; set; }
    public double MinSpacing { get; set; }
    public List<eEdgeWarnings> EWN { get; set; }
    public List<TBar> Bars { get; set; }

    /// <summary>
    /// Copies only the four basic fields; the bars, warnings, spacings and link count are left out.
    /// </summary>
    public TBasicEdgeData ToBasicEdgeData()
    {
      return new TBasicEdgeData()
      {
        Edge = this.Edge,
        EdgeType = this.EdgeType,
        CornerType = this.CornerType,
        IsOnlyDetailing = this.IsOnlyDetailing
      };
    }
  }

  public class TEdgesForCssResult
  {
    public List<TBasicEdgeData> Edges;
    public TEdgesForCssResult()
    {
      this.Edges = new List<TBasicEdgeData>();
    }
  }

  public class TBarPosCalcResult
  {
    public List<eCalculationWarnings> EWN;
    public List<TEdgeData> Edges;
    public TBarPosCalcResult()
    {
      this.Edges = new List<TEdgeData>();
      this.EWN = new List<eCalculationWarnings>();
    }

    /// <summary>
    /// Keeps the edge order of the calculated result, one basic entry per edge.
    /// </summary>
    public TEdgesForCssResult ToEdgesForCssResult()
    {
      TEdgesForCssResult res = new TEdgesForCssResult();
      for (int i = 0; i < this.Edges.Count; i++)
        res.Edges.Add(this.Edges[i].ToBasicEdgeData());
      return res;
    }
  }

  /// <summary>
  /// Class performing the bars positions calculator results retrieval
  /// </summary>
  class BarsPositionsCalculatorResult
  {
    static public TBarPosCalcResult RetrieveResults(EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorResultsGet results)
    {
      // A null results object gives an empty result, with no warnings and no edges, rather than an
      // exception.
      if (results == null) return new TBarPosCalcResult();

      TBarPosCalcResult _results = new TBarPosCalcResult();
      int NumData;
      {
        // The count is read again on every pass, so the native object must not change during
        // retrieval.
        for (int i = 0; i < results.GetNumCalculationEWN(); i++)
          _results.EWN.Add((eCalculationWarnings)results.GetCalculationEWN(i));
      }
      {
        // Edges are fetched by position from 0 to the count minus one, and the output keeps that
        // order.
        NumData = results.GetNumCalculatedEdges();
        for (int inx = 0; inx < NumData; inx++)
        {
          int EWNCount, BarsCount;
          int IsDetailigFilter;
          int EdgeID;
          int edgeType; int cornerType; int isSymetrical;
          double maxSpacing; double minSpacing;
          int numLinks;
          // The EWN and bar counts returned here set the bounds for the per-edge loops below, so
          // this call must come first.
          results.GetParamsForEdge(inx, out EdgeID, out IsDetailigFilter, out isSymetrical, out edgeType, out cornerType,
                                            out numLinks, out maxSpacing, out minSpacing, out EWNCount, out BarsCount);
          TEdgeData edgeData = new TEdgeData() { 
            MaxSpacing = maxSpacing,
            MinSpacing = minSpacing, 
            Edge = EdgeID, 
            EdgeType = (eEdgeType)edgeType, 
            CornerType = (eCornerType)cornerType, 
            IsOnlyDetailing = (IsDetailigFilter == 1),
            NumLinks = numLinks, 
            IsEdgeSymetrical = (isSymetrical == 1) 
          };
          for (int i = 0; i < EWNCount; i++)
          {
            int _ewn;
            results.GetEWN(inx, i, out _ewn);
            // Casts are not range-checked; an unknown native code becomes an enum value with no
            // name.
            edgeData.EWN.Add((eEdgeWarnings)_ewn);
          }
          for (int i = 0; i < BarsCount; i++)
          {
            double diam, area, X, Y;
            int barType;
            int isFromOtherEdge;
            int InLayer;
            results.GetBarParams(inx, i, out diam, out area, out X, out Y, out barType, out isFromOtherEdge, out InLayer);
            TBar bar = new TBar() { Diam = diam, Area = area, X = X, Y = Y, Type = (eBarType)barType, IsFromOtherEdge = (isFromOtherEdge == 1), InLayer = InLayer };
            edgeData.Bars.Add(bar);
          }
          _results.Edges.Add(edgeData);
        }
      }
      return _results;
    }
  }

  /// <summary>
  /// Provided interface for calculation of bars positions -> used by CES
  /// </summary>
  [Ralnotec.BuiltInObjects.IDLSKey.RalnotecIDLSKey]
  public class TBarsPositionsCalculatorProvided
  {
    internal EP_ConcreteToolboxLib.EP_BarPositionsCalculatorProvided Calculator;
    
    /// <summary>
    /// A null calculators object throws at once, so the wrapped calculator is never null when it
    /// comes from here.
    /// </summary>
    public TBarsPositionsCalculatorProvided(EP_ConcreteToolboxLib.EP_EsaCalculators Calculators)
    {
      if (Calculators == null) throw new Exception();
      EP_ConcreteToolboxLib.IEP_EsaCalculators e = Calculators;
      this.Calculator = e.GetBarsPositionCalculatorProvided();
    }

    /// <summary>
    /// Clears all data
    /// </summary>
    public void Clear()
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorProvided c = this.Calculator;
      c.Clear();
    }

    /// <summary>
    /// Stores cross-section ID
    /// </summary>
    /// <param name="cssID">Cross-section ID</param>
    public void SetCssID(double cssID)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorProvided c = this.Calculator;
      // Convert.ToInt32 rounds to even, so 2.5 becomes 2 and 3.5 becomes 4; values outside the
      // Int32 range throw OverflowException.
      c.SetCssID(Convert.ToInt32(cssID));
    }

    /// <summary>
    /// Stores basic info about reinforcement
    /// </summary>
    /// <param name="memberType">Member type - general or transverse</param>
    /// <param name="cssType">Cross-section type - SLS/ULS</param>
    /// <param name="layout">Layout of reinforcement - straight/staggered</param>
    /// <param name="diamDetailing">Detailing diameter</param>
    /// <param name="isDetSpacing">Use detailing spacing</param>
    /// <param name="isDetCorner">Use detailing corner</param>
    /// <param name="isRecalcToCorner">Recalculate bars to corners</param>
    public void SetBasicReinfParams(double memberType, double cssType, double layout,
                                    double diamDetailing, bool isDetSpacing, bool isDetCorner, bool isRecalcToCorner)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorProvided c = this.Calculator;
      c.SetBasicReinfParams(Convert.ToInt32(memberType), Convert.ToInt32(cssType), Convert.ToInt32(layout),
                            diamDetailing, Convert.ToInt32(isDetSpacing), Convert.ToInt32(isDetCorner), Convert.ToInt32(isRecalcToCorner));
    }

    /// <summary>
    /// Stores param if main direction of cross-section is Y
    /// </summary>
    /// <param name="isMainDirectionY">Is main direction Y</param>
    public void SetMainDirectionY(bool isMainDirectionY)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorProvided c = this.Calculator;
      c.SetMainDirectionY(Convert.ToInt32(isMainDirectionY));
    }

    /// <summary>
    /// Stores info about stirrup
    /// </summary>
    /// <param name="diam">Diameter</param>
    /// <param name="stirrupLayout">One closed/straight two rows</param>
    public void SetStirrupParams(double diam, double stirrupLayout)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorProvided c = this.Calculator;
      c.SetStirrupParams(diam, Convert.ToInt32(stirrupLayout));
    }
    /// <summary>
    /// Stores cover data
    /// </summary>
    /// <param name="cUp">Upper cover</param>
    /// <param name="cLo">Lower cover</param>
    /// <param name="cSide">Side covers</param>
    /// <param name="cMain">Input cover for main edge</param>
    public void SetCover(double cUp, double cLo, double cSide, double cMain)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorProvided c = this.Calculator;
      c.SetCover(cUp, cLo, cSide, cMain);
    }

    /// <summary>
    /// Stores max and min spacing
    /// </summary>
    /// <param name="sMax">Max spacing</param>
    /// <param name="sMin">Min spacing</param>
    public void SetSMaxSmin(double sMax, double sMin)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorProvided c = this.Calculator;
      c.SetSMaxSmin(sMax, sMin);
    }

    /// <summary>
    /// Stores info about basic overall reinforcing bars for one edge
    /// </summary>
    /// <param name="edgeID">Edge ID</param>
    /// <param name="cornerState">NoCorner, Begin, End, BothCorners</param>
    /// <param name="numBasic">Number of reinf basic bars</param>
    /// <param name="diamBasic">Diameter of reinf basic bars</param>
    /// <param name="numAdd">Number of reinf additional bars</param>
    /// <param name="diamAdd">Diameter of reinf additional bars</param>
    public void AddBasicReinfEdge(double edgeID, double cornerState,
                                  double numBasic, double diamBasic,
                                  double numAdd, double diamAdd)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorProvided c = this.Calculator;
      c.AddBasicReinfEdge(Convert.ToInt32(edgeID), Convert.ToInt32(cornerState),
                          Convert.ToInt32(numBasic), diamBasic,
                          Convert.ToInt32(numAdd), diamAdd);
    }

    /// <summary>
    /// Stores info about basic overall reinforcing bars for one edge
    /// </summary>
    /// <param name="edgeID">Edge ID</param>
    /// <param name="cornerState">NoCorner, Begin, End, BothCorners</param>
    /// <param name="numLayers">Num raws</param>
    /// <param name="numBasicFirstLayer">Num basic first raw</param>
    /// <param name="numBasicOtherLayers">Num basic other raws</param>
    /// <param name="diamBasic">Diameter of reinf basic bars</param>
    public void AddBasicReinfEdgeWithLayers(double edgeID, double cornerState, double numLayers,
                                            double numBasicFirstLayer,
                                            double numBasicOtherLayers,
                                            double diamBasic)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorProvided c = this.Calculator;
      c.AddBasicReinfEdgeWithLayers(Convert.ToInt32(edgeID), Convert.ToInt32(cornerState), Convert.ToInt32(numLayers),
                                    Convert.ToInt32(numBasicFirstLayer),
                                    Convert.ToInt32(numBasicOtherLayers), diamBasic);
    }


    /// <summary>
    /// Stores info about additional reinforcing bars for one edge (raws edge)
    /// </summary>
    /// <param name="edgeID">Edge ID</param>
    /// <param name="numAdd">Number of reinf additional bars</param>
    /// <param name="diamAdd">Diameter of reinf additional bars</param>
    public void AddAdditionalReinfEdge(double edgeID, double numAdd, double diamAdd)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorProvided c = this.Calculator;
      c.AddAdditionalReinfEdge(Convert.ToInt32(edgeID), Convert.ToInt32(numAdd), diamAdd);
    }

    /// <summary>
    /// Adds additional index in array of additional reinforcing bars for one edge (for raws edge)
    /// </summary>
    /// <param name="edgeID">Edge ID</param>
    /// <param name="aditionalInx">Position in array of additional reinf bars</param>
    public void AddAdditionalIndexForEdge(double edgeID, double aditionalInx)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorProvided c = this.Calculator;
      c.AddAdditionalIndexForEdge(Convert.ToInt32(edgeID), Convert.ToInt32(aditionalInx));
    }
    /// <summary>
    /// Function storing required area of reinforcement at one edge
    /// </summary>
    /// <param name="edgeID">Edge ID</param>
    /// <param name="requiredArea">Area of required reinforcement</param>
    public void AddRequiredAreaForEdge(double edgeID, double requiredArea)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorProvided c = this.Calculator;
      c.AddRequiredAreaForEdge(Convert.ToInt32(edgeID), requiredArea);
    }

    /// <summary>
    /// Function adding reinforcements for Post-processing
    /// </summary>
    /// <param name="edgeID">Edge ID</param>
    /// <param name="layerCount">Number of layers</param>
    /// <param name="additionalCount">Maximum number of additional bars in layers</param>
    /// <param name="additionalDiameter">Diameter of additional bars</param>
    public void AddPostProcessedAdditionalForEdge(double edgeID, double layerCount, double additionalCount, double additionalDiameter)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorProvided c = this.Calculator;
      c.AddPostProcessedAdditionalForEdge(Convert.ToInt32(edgeID), Convert.ToInt32(layerCount), Convert.ToInt32(additionalCount), additionalDiameter);
    }

    /// <summary>
    /// Calculates bars positions for all edges and
    /// distributes bars for calculated edges
    /// </summary>
    public TBarPosCalcResult CalculateBarsPosOnEdges()
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorProvided c = this.Calculator;
      c.Calculate();
      // The same native object also serves as the results reader; the cast fails at run time if it
      // does not implement that interface.
      return BarsPositionsCalculatorResult.RetrieveResults((EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorResultsGet)this.Calculator);
    }

    /// <summary>
    /// Creates edges for css
    /// </summary>
    public TEdgesForCssResult CreateEdgesForCss()
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorProvided c = this.Calculator;
      c.CalculateEdgesForCss();
      // Runs the edge-only calculation and then drops the bar data, keeping only the basic edge
      // fields.
      return BarsPositionsCalculatorResult.RetrieveResults((EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorResultsGet)this.Calculator).ToEdgesForCssResult();
    }
  }

  /// <summary>
  /// Groups the required and provided calculators, which are both built from the same calculators
  /// object.
  /// </summary>
  [Ralnotec.BuiltInObjects.IDLSKey.RalnotecIDLSKey]
  public class TBarsPositionsCalculator
  {
    public TBarsPositionsCalculator(EP_ConcreteToolboxLib.EP_EsaCalculators Calculators)
    {
      // This check runs before either sub-calculator is created, so a null argument builds
      // nothing.
      if (Calculators == null) throw new Exception();
      this.CalculatorRequired = new TBarsPositionsCalculatorRequired(Calculators);
      this.CalculatorProvided = new TBarsPositionsCalculatorProvided(Calculators);
    }
    public TBarsPositionsCalculatorRequired CalculatorRequired { get; private set; }
    public TBarsPositionsCalculatorProvided CalculatorProvided { get; private set; }
    public void Clear()
    {
      this.CalculatorRequired.Clear();
      this.CalculatorProvided.Clear();
    }
    /// <summary>
    /// Numeric values match the integer codes returned by the native calculator and must not be
    /// renumbered.
    /// </summary>
    public enum eBarType
    {
      eBasic = 0,           // basic bar
      eAdditional = 1,      // additional bar
      eDetailingSpacing = 2,  // bar describes detailing spacing zone
      eDetailingCorner = 3    // bar describes detailing corner zone
    }

    public enum eCalculationWarnings
    {
      eErrUnableToCreateOffset = 0,               // it was impossible to create offset for some detailed corner under concrete lines
      eReqCornerCorrectionIncorrectBarTypes = 1   // Connot correct the required area at corners because cannot find any additional bar to remove
    }

    public enum eCornerType
    {
      eNoCorner = 0,    // no corner is desired at this edge
      eBeginCorner = 1, // beginning corner desired at this edge
      eEndCorner = 2,   // end corner desired at this edge
      eBothCorners = 3  // begin and end corners desired at this edge
    }

    public enum eEdgeType
    {
      /// <summary>
      /// The comment gives the normalised coordinate of the edge and the dimension it runs along.
      /// </summary>
      eLower = 0,       // X = -1.0, dim Z
      eUpper = 1,       // X = 1.0, dim Z
      eSideLeft = 2,    // Z = -1.0, dim X
      eSideRight = 3,   // Z = 1.0, dim X
      eEdgeY = 4,       // edge that go along y dim
      eEdgeZ = 5,       // edge that go along z dim
      eEdgeMain = 6,    // edge located in direction x with bigger dimension between Y and Z-> old main edge
      eEdgeWeak = 7,    // edge lccated in direction x with smaller dimension between Y and Z -> old weak edge
      eEdgeIdCorner = 8,// edge at which only corner will be idenntified (only detailing edge could be created)
      eEdgeIdAll = 9    // edge at which sapcing and corner will be identified
    }

    public enum eEdgeWarnings
    {
      eNonSymmetricalBasic = 0,                   // Because of geometry of the cross-section Basic bars were not placed symmetrically
      eNonSymmetricalAdditional = 1,              // Because of geometry of the cross-section Additional bars were not placed symmetrically
      eNonSymmetricalDetailingCorner = 2,         // because not enough area for bars to be placed Detailing Corner bars were not placed symmetrically
      eNonSymmetricalDetailingSpacing = 3,        // because not enough area for bars to be placed Detailing Spacing bars were not placed symmetrically
      eNotPossibleInputReinf = 4,                 // it was not possible to place the bars in accordance to desired reinforcement (but still some bars were placed)
      eMinSpacingNotFulfilled = 5,                // the bars are closer than minimum spacing
      eMaxSpacingNotFulfilled = 6,                // the bars are farer than maximum spacing
      eSymmetricalGeneral = 7,                    // the bars are placed symmetrically
      eLayersCOGExceeded = 8,                     // center of gravity exceeds allowed value
      eLayersMaxOffsetExceeded = 9,               // maximum offset between layers is exceeded
    }
  }
  [Ralnotec.BuiltInObjects.IDLSKey.RalnotecIDLSKey]
  public class TBarsPositionsCalculatorRequired
  {
    
    internal EP_ConcreteToolboxLib.EP_BarPositionsCalculatorRequired Calculator;

    public TBarsPositionsCalculatorRequired(EP_ConcreteToolboxLib.EP_EsaCalculators Calculators)
    {
      // A null calculators object throws at once, before any native access.
      if (Calculators == null) throw new Exception();
      EP_ConcreteToolboxLib.IEP_EsaCalculators e = Calculators;
      this.Calculator = e.GetBarsPositionCalculatorRequired();
    }
    /// <summary>
    /// Clears all data
    /// </summary>
    public void Clear()
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorRequired c = this.Calculator;
      c.Clear();
    }

    /// <summary>
    /// Stores cross-section ID
    /// </summary>
    /// <param name="cssID">Cross-section ID</param>
    public void SetCssID(double cssID)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorRequired c = this.Calculator;
      c.SetCssID(Convert.ToInt32(cssID));
    }

    /// <summary>
    /// Stores basic info about reinforcement
    /// </summary>
    /// <param name="memberType">Member type - general or transverse</param>
    /// <param name="cssType">Cross-section type - SLS/ULS</param>
    /// <param name="layout">Layout of reinforcement - straight/staggered</param>
    /// <param name="diamDetailing">Detailing diameter</param>
    /// <param name="isDetSpacing">Use detailing spacing</param>
    /// <param name="isDetCorner">Use detailing corner</param>
    /// <param name="isRecalcToCorner">Recalculate bars to corners</param>
    public void SetBasicReinfParams(double memberType, double cssType, double layout,
                                    double diamDetailing, bool isDetSpacing, bool isDetCorner, bool isRecalcToCorner)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorRequired c = this.Calculator;
      c.SetBasicReinfParams(Convert.ToInt32(memberType), Convert.ToInt32(cssType), Convert.ToInt32(layout),
                            diamDetailing, Convert.ToInt32(isDetSpacing), Convert.ToInt32(isDetCorner), Convert.ToInt32(isRecalcToCorner));
    }

    /// <summary>
    /// Stores param if main direction of cross-section is Y
    /// </summary>
    /// <param name="isMainDirectionY">Is main direction Y</param>
    public void SetMainDirectionY(bool isMainDirectionY)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorRequired c = this.Calculator;
      c.SetMainDirectionY(Convert.ToInt32(isMainDirectionY));
    }

    /// <summary>
    /// Stores info about stirrup
    /// </summary>
    /// <param name="diam">Diameter</param>
    /// <param name="stirrupLayout">One closed/straight two rows</param>
    public void SetStirrupParams(double diam, double stirrupLayout)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorRequired c = this.Calculator;
      c.SetStirrupParams(diam, Convert.ToInt32(stirrupLayout));
    }
    /// <summary>
    /// Stores cover data
    /// </summary>
    /// <param name="cUp">Upper cover</param>
    /// <param name="cLo">Lower cover</param>
    /// <param name="cSide">Side covers</param>
    /// <param name="cMain">Input cover for main edge</param>
    public void SetCover(double cUp, double cLo, double cSide, double cMain)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorRequired c = this.Calculator;
      c.SetCover(cUp, cLo, cSide, cMain);
    }

    /// <summary>
    /// Stores max and min spacing
    /// </summary>
    /// <param name="sMax">Max spacing</param>
    /// <param name="sMin">Min spacing</param>
    public void SetSMaxSmin(double sMax, double sMin)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorRequired c = this.Calculator;
      c.SetSMaxSmin(sMax, sMin);
    }

    /// <summary>
    /// Stores info about basic overall reinforcing bars for one edge
    /// </summary>
    /// <param name="edgeID">Edge ID</param>
    /// <param name="cornerState">NoCorner, Begin, End, BothCorners</param>
    /// <param name="numBasic">Number of reinf basic bars</param>
    /// <param name="diamBasic">Diameter of reinf basic bars</param>
    /// <param name="numAdd">Number of reinf additional bars</param>
    /// <param name="diamAdd">Diameter of reinf additional bars</param>
    public void AddBasicReinfEdge(double edgeID, double cornerState,
                                  double numBasic, double diamBasic,
                                  double numAdd, double diamAdd)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorRequired c = this.Calculator;
      c.AddBasicReinfEdge(Convert.ToInt32(edgeID), Convert.ToInt32(cornerState),
                          Convert.ToInt32(numBasic), diamBasic,
                          Convert.ToInt32(numAdd), diamAdd);
    }

    /// <summary>
    /// Adds bars for edges
    /// </summary>
    /// <param name="edgeID">Edge id</param>
    /// <param name="numBars">Bars count</param>
    /// <param name="diam">Bar diameter</param>
    /// <param name="diamRequired">Required value of diameter for RC check, 0.0 if not applicable</param>
    public void AddNumberOfBarsForEdge(double edgeID, double numBars, double diam, double diamRequired)
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorRequired c = this.Calculator;
      // diamRequired is 0.0 when the RC check does not apply.
      c.AddNumberOfBarsForEdge(Convert.ToInt32(edgeID), Convert.ToInt32(numBars), diam, diamRequired);
    }

    /// <summary>
    /// Calculates bars positions for all edges and
    /// distributes bars for calculated edges
    /// </summary>
    public TBarPosCalcResult CalculateBarsPosOnEdges()
    {
      EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorRequired c = this.Calculator;

      // Calculate must run before results are read, or the reader returns whatever state the
      // native object holds.
      c.Calculate();

      return BarsPositionsCalculatorResult.RetrieveResults((EP_ConcreteToolboxLib.IEP_BarPositionsCalculatorResultsGet)this.Calculator);
    }

  }
}
