/*
 * Builds and upgrades visual component IDs of the form author code, version digits, "_", six-digit
 * number. AuthorVersionID holds the prefix and is rebuilt from the executing assembly's version
 * whenever AuthorID is set. The Update methods rewrite IDs stored in older formats: bare numbers,
 * or prefixes with three version digits. They also handle IDs embedded in code text after a "→"
 * sign and in TEXT_ and BLOCK_ translation keys. The prefix currently set is the one inserted.
 */
using System;
using System.Text.RegularExpressions;
using System.Reflection;

namespace Ralnotec
{
  public static class VCID
  {
    public static string AuthorVersionID = "UNK00000_";

    public static string AuthorID
    {
      // The author code is the first three characters of the prefix.
      get { return AuthorVersionID.Substring(0, 3); }
      set
      {
        if (value.Length != 3) throw new Exception("AuthorID must consist of 3 characters!\r\n"
          + "Default ID = 'UNK' will be used now.\r\n\r\n" + "Go to program settings and set your AuthorID.");
        // With major version 99, the prefix is the minor version as five digits. Otherwise it is
        // major as two digits plus minor modulo 1000 as three. Example: "abc" with version 3.12
        // gives "ABC03012_".
        if (Assembly.GetExecutingAssembly().GetName().Version.Major == 99)
          AuthorVersionID = value.ToUpper() + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString("00000") + "_";
        else
          AuthorVersionID = value.ToUpper()
            + Assembly.GetExecutingAssembly().GetName().Version.Major.ToString("00") + (Assembly.GetExecutingAssembly()
            .GetName().Version.Minor % 1000).ToString("000") + "_";
      }
    }

    public static bool IsUnknownAuthor { get { return AuthorID == "UNK"; } }

    /// <summary>
    /// Prefix plus six ID digits; with a nine-character prefix this is 15.
    /// </summary>
    public static int IdLength { get { return AuthorVersionID.Length + 6; } }

    #region Methods

    public static string GetVCID(int ID)
    {
      // Example: prefix "ABC03012_" and ID 42 give "ABC03012_000042".
      return AuthorVersionID + ID.ToString("000000");
    }

    public static string UpdatePreviousID(string PreviousID)
    {
      if (string.IsNullOrEmpty(PreviousID)) return "";

      int ID;
      // A bare number gets the current prefix; zero or negative numbers yield "".
      if (int.TryParse(PreviousID, out ID))
      {
        if (ID > 0) return AuthorVersionID + ID.ToString("000000");
        else return "";
      }

      Regex rx = new Regex(@"^\w{3}\d{3}_\d{6}", RegexOptions.Compiled);
      if (rx.IsMatch(PreviousID))
      {
        // A three-digit version gets "00" after the author code: "ABC123_000042" becomes
        // "ABC00123_000042".
        return PreviousID.Insert(3, "00");
      }

      return PreviousID;
    }

    public static string UpdateCodeIDs(string Text)
    {
      Regex rxold = new Regex(@"→\d{6}", RegexOptions.Compiled);
      MatchCollection omc = rxold.Matches(Text);
      // Walking matches from the end keeps the indexes of earlier matches valid after each insert;
      // the prefix goes right after the arrow.
      for (int i = omc.Count - 1; i >= 0; i--) Text = Text.Insert(omc[i].Index + 1, AuthorVersionID);

      Regex rxnew = new Regex(@"→\w{3}\d{3}_\d{6}", RegexOptions.Compiled);
      MatchCollection nmc = rxnew.Matches(Text);
      // Index + 4 is after the arrow and the three-character author code. IDs upgraded by the
      // first pass carry five version digits, so this pattern does not match them again.
      for (int i = nmc.Count - 1; i >= 0; i--) Text = Text.Insert(nmc[i].Index + 4, "00");

      return Text;
    }

    public static string UpdateTranslationID(string ID)
    {
      // The insert offsets assume the ID starts with the prefix: 5 is after "TEXT_" and 8 after
      // "TEXT_" plus the author code; BLOCK_ uses 6 and 9 the same way.
      if (Regex_TextTranslation.IsMatch(ID))
        ID = ID.Insert(5, AuthorVersionID);
      if (Regex_TextTranslationNew.IsMatch(ID))
        ID = ID.Insert(8, "00");
      if (Regex_BlockTranslation.IsMatch(ID))
        ID = ID.Insert(6, AuthorVersionID);
      if (Regex_BlockTranslationNew.IsMatch(ID))
        ID = ID.Insert(9, "00");

      return ID;
    }
    #endregion

    #region RegEx
    public static Regex Regex_OldIDs = new Regex(@"→\d{6}", RegexOptions.Compiled);
    private static Regex Regex_NewIDs = new Regex(@"→\w{3}\d{3}_\d{6}", RegexOptions.Compiled);
    /// <summary>
    /// Accepts both three- and five-digit version parts.
    /// </summary>
    public static Regex Regex_GITIDs = new Regex(@"→\w{3}(\d{3}|\d{5})_\d{6}", RegexOptions.Compiled);
    private static Regex Regex_TextTranslation = new Regex(@"TEXT_\d{6}", RegexOptions.Compiled);
    private static Regex Regex_TextTranslationNew = new Regex(@"TEXT_\w{3}\d{3}_\d{6}", RegexOptions.Compiled);
    private static Regex Regex_BlockTranslation = new Regex(@"BLOCK_\d{6}", RegexOptions.Compiled);
    private static Regex Regex_BlockTranslationNew = new Regex(@"BLOCK_\w{3}\d{3}_\d{6}", RegexOptions.Compiled);
    #endregion
  }
}
