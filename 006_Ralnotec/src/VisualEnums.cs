using System;

namespace Ralnotec
{
  public enum eDebugStep : int
  {
    None,
    Raise,
    BreakPoint,
    Over,
    Into
  }


  /// <summary>
  /// This enum is serialized, so renaming or reordering its members breaks stored data.
  /// </summary>
  [Serializable]
    public enum eDrawStyle : byte
    {
        SI,
        User,
        UserWithDim,
        Dosadit
    }

    public enum eDrawDirection : int
    {
        X,
        Y,
        Z
    }

    public enum eApplication
    {
        Other,
        Builder,
        User
    }

    public enum eDrawBracket
    {
        Always,
        Yes,
        No
    }


  public enum eESADrawStyle : byte
  {
    /// <summary>
    /// Explicit numbering starts at 0, and the members after it follow as 1, 2 and 3.
    /// </summary>
    LabelAndLine = 0,
    Label,
    Line,
    Nothing
  }

  public enum eBlockStatus : byte
  {
    Unused = 0,
    Calculated,
    Drawn
  }

  public enum eESAColorSchema : byte
  {
    /// <summary>
    /// The numbering starts at 1, so the default value 0 is not a named member.
    /// </summary>
    Check = 1,
    Result
  }

    /// <summary>
    /// Determines the information we want when a check deals with steel profile and reinforcement in the same time 
    /// </summary>
    public enum eCheckType
    {
        SDF_check,
        Internal_check,
        External_application,
        Check,
        Ultimate_check
    }
}
