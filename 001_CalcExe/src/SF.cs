/*
 * Builds the IO structure handed to a member calculation. For a member, a place on it and a load
 * combination, it clears IO and fills it with order flags, global cache values, member and place
 * data, internal forces and deformations. The ID-based GenerateIO looks up the member, place and
 * combination, then dispatches by member type with both orders set to First; the type-specific
 * builders take other orders as arguments. Missing combinations and deformations are replaced by
 * zero-valued placeholders, and reinforcement from member and place is merged into one REINF
 * structure. The class also holds shared delimiters, the Win32 ShowWindow import, and the disk
 * cache folder derived from Program.TempDir.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Ralnotec;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;

namespace CalcExe
{
    public static class SF
    {
        #region Const strings
        public static String ParamsDelimiter = "║";
        public static String CmdDelimiter = "╢\r\n";

        /// <summary>
        /// Matches whitespace at the start of a string, or any double quote anywhere in it.
        /// </summary>
        public static Regex ParamRegex = new Regex("^\\s+|\"", RegexOptions.Compiled);

        #endregion

        #region Win32 - ShowWindow
        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);

        /// <summary>
        /// Value passed as nCmdShow to ShowWindow to hide the window.
        /// </summary>
        public static int SW_HIDE = 0;
        #endregion


        #region CalcExeDiskCache
        private static String _CalcExeDiskCache;
        /// <summary>
        /// Computed on first read and cached, so a later change of Program.TempDir is ignored.
        /// Example: TempDir D:\Work\ gives D:\Work\CalcExeDiskCache\; without TempDir it is the
        /// executable's folder plus \Temp\CalcExeDiskCache\. This relies on TempDir ending in a
        /// backslash, which ReadParams ensures.
        /// </summary>
        public static String CalcExeDiskCache
        {
            get
            {
                if (String.IsNullOrEmpty(_CalcExeDiskCache))
                {
                    if (String.IsNullOrEmpty(Program.TempDir))
                    {
                        _CalcExeDiskCache = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Temp\\CalcExeDiskCache\\";
                    }
                    else
                    {
                        _CalcExeDiskCache = Program.TempDir + "CalcExeDiskCache\\";
                    }
                }
                return _CalcExeDiskCache;
            }
        }
        #endregion


        #region GenerateIO

        public static void GenerateIO(TStructure IO, TDataCache DC, String MemberID, int PlaceID, int CombiID)
        {
            // An unknown member leaves IO empty instead of throwing.
            if(!DC.Members.ContainsKey(MemberID))
            {
                IO.Clear();
                return;
            }
            TMember Member = DC.Members[MemberID];

            TPlace Place = Member.Places[PlaceID];
            

            // A combination absent at this place yields a zero-force placeholder rather than an
            // error.
            TInternalForces Combi = GetCombi(CombiID, Place);

            // Both orders are First, so IsNewMember, IsFirstPlace and IsFirstCombi are true, and
            // IsLastPlace and IsLastCombi are false.
            GenerateIO(IO, DC, Member, Place, Combi);
        }

        public static void GenerateIO(TStructure IO, TDataCache DC, TMember Member, TPlace Place, TInternalForces Combi)
        {
            switch (Member.MemberType)
            {
                case eMemberType.Member0D: GenerateIO_Member0D(IO, DC, Member, Place, Combi, eOrder.First, eOrder.First); break;
                case eMemberType.Member1D: GenerateIO_Member1D(IO, DC, Member, Place, Combi, eOrder.First, eOrder.First); break;
                case eMemberType.Member2D: GenerateIO_Member2D(IO, DC, Member, Place, Combi, eOrder.First, eOrder.First); break;
                default: throw new Exception("Unknown member type '" + Member.MemberType.ToString() + "' !");
            }
        }

        #region v170
        /// <summary>
        /// Fills IO for a point-like member; the order arguments only set the flag keys. Later
        /// assignments win, so a DataCache key named Load, MemberData, LinkedMembers, Member0D,
        /// Point or InternalForces is overwritten by the member-specific value.
        /// </summary>
        internal static void GenerateIO_Member0D(TStructure IO, TDataCache DataCache, TMember Member, TPlace Place, TInternalForces Combi, eOrder PlaceOrder, eOrder CombiOrder)
        {
            IO.Clear();


            IO["IsStandalone"] = false;

            IO["IsNewMember"] = (PlaceOrder == eOrder.First && CombiOrder == eOrder.First);

            IO["IsFirstPlace"] = (PlaceOrder == eOrder.First);
            IO["IsLastPlace"] = (PlaceOrder == eOrder.Last);

            IO["IsFirstCombi"] = (CombiOrder == eOrder.First);
            IO["IsLastCombi"] = (CombiOrder == eOrder.Last);

            // Global input
            foreach (var Value in DataCache)
            {
                IO[Value.Key] = Value.Value;
            }

            if (Member.ContainsKey("Load"))
            {
                // Picks the Load entry whose ID equals the combination ID; when none matches,
                // IO["Load"] is set to null rather than left absent.
                IO["Load"] = GetValueByID(Member, "Load", Combi.ID);
            }

            if (Member.ContainsKey("MemberData"))
            {
                IO["MemberData"] = Member["MemberData"];
            }
            if (Member.ContainsKey("LinkedMembers"))
            {
                IO["LinkedMembers"] = Member["LinkedMembers"];
            }


            // Beam specific IO
            IO["Member0D"] = Member;

            // Place in cycle input
            IO["Point"] = Place;

            // Iterator at deepest level
            IO["InternalForces"] = Combi;

        }
        #endregion

        #region v160
        
        /// <summary>
        /// Sets the same base keys as Member0D, plus cross-section, LCS, deformations, buckling end
        /// forces, REINF and material aliases. Statements that read IO keys must stay after the
        /// lines that set those keys.
        /// </summary>
        internal static void GenerateIO_Member1D(TStructure IO, TDataCache DataCache, TMember Member, TPlace Place, TInternalForces Combi, eOrder PlaceOrder, eOrder CombiOrder)
        {
            IO.Clear();


            IO["IsStandalone"] = false;

            IO["IsNewMember"] = (PlaceOrder == eOrder.First && CombiOrder == eOrder.First);

            IO["IsFirstPlace"] = (PlaceOrder == eOrder.First);
            IO["IsLastPlace"] = (PlaceOrder == eOrder.Last);

            IO["IsFirstCombi"] = (CombiOrder == eOrder.First);
            IO["IsLastCombi"] = (CombiOrder == eOrder.Last);

            // Global input
            foreach (var Value in DataCache)
            {
                IO[Value.Key] = Value.Value;
            }

            if (Member.ContainsKey("Load"))
            {
                IO["Load"] = GetValueByID(Member, "Load", Combi.ID);
            }

            if (Member.ContainsKey("MemberData"))
            {
                IO["MemberData"] = Member["MemberData"];
            }

            // Beam specific IO
            IO["Beam"] = Member;

            // Section in cycle input
            IO["Section"] = Place;

            // CrossSection input
            IO["CS"] = Place.ContainsKey("CrossSection") ? Place["CrossSection"] : Member["CrossSection"];

            // LCS input
            IO["LCS"] = Place.ContainsKey("LCS") ? Place["LCS"] : Member.ContainsKey("LCS") ? Member["LCS"] : null;

            // Iterator at deepest level
            IO["InternalForces"] = Combi;

            // Deeformations
            IO["Deformations"] = GetDeformation(Combi.ID, Place);

            // Create joined BucklingData
            if (Place.ContainsKey("BucklingData"))
            {
                // This writes into the shared Place, not IO, so the stored EndForces changes with
                // each combination processed. It holds the EndForcesArray entry whose ID equals
                // the combination ID, or null.
                Place["BucklingData.EndForces", true] = GetValueByID(Place["BucklingData"] as TStructure, "EndForcesArray", Combi.ID);  // Silent - Handle sitiuation when the BucklingData is 'undefined'
            }

            CreateREINF(IO, Member, Place);


            // Needs IO["CS"] set above; all three keys get the material reached through the
            // cross-section path.
            IO["Material"] = IO["Concrete"] = IO["CONCRETE"] = IO["CS.Material", false];

            if (Member.ContainsPath("Reinforcement.Bar"))
            {
                // Takes the first bar's material from the member's own reinforcement; bars that
                // REINF takes from the place do not change this key.
                IO["Reinf"] = Member["Reinforcement.Bar[0].Material", false]; // .Bars [0] .Material
            }
        }
        #endregion

        #region v160
        /// <summary>
        /// Works like Member1D without cross-section, buckling or material keys. The place goes
        /// under Point, and a missing deformation still yields the zero TDeformation1D from
        /// GetDeformation.
        /// </summary>
        internal static void GenerateIO_Member2D(TStructure IO, TDataCache DataCache, TMember Member, TPlace Place, TInternalForces Combi, eOrder PlaceOrder, eOrder CombiOrder)
        {
            IO.Clear();


            IO["IsStandalone"] = false;

            IO["IsNewMember"] = (PlaceOrder == eOrder.First && CombiOrder == eOrder.First);

            IO["IsFirstPlace"] = (PlaceOrder == eOrder.First);
            IO["IsLastPlace"] = (PlaceOrder == eOrder.Last);

            IO["IsFirstCombi"] = (CombiOrder == eOrder.First);
            IO["IsLastCombi"] = (CombiOrder == eOrder.Last);

            // Global input
            foreach (var Value in DataCache)
            {
                IO[Value.Key] = Value.Value;
            }

            if (Member.ContainsKey("Load"))
            {
                IO["Load"] = GetValueByID(Member, "Load", Combi.ID);
            }

            if (Member.ContainsKey("MemberData"))
            {
                IO["MemberData"] = Member["MemberData"];
            }

            // Beam specific IO
            IO["Member2D"] = Member;

            // Section in cycle input
            IO["Point"] = Place;

            // LCS input
            IO["LCS"] = Place.ContainsKey("LCS") ? Place["LCS"] : Member.ContainsKey("LCS") ? Member["LCS"] : null;

            // Iterator at deepest level
            IO["InternalForces"] = Combi;

            // Deformations
            IO["Deformations"] = GetDeformation(Combi.ID, Place);

            CreateREINF(IO, Member, Place);
        }
        #endregion

        /// <summary>
        /// Lets callers iterate a child the same way whether it holds one structure or a list. A
        /// single child that is not a TStructure yields one null; a list element that is not a
        /// TStructure throws InvalidCastException at the foreach cast.
        /// </summary>
        public static IEnumerable<TStructure> GetItems(this TMember Member, String ChildName)
        {
            if (Member[ChildName] is IList)
            {
                foreach (TStructure Item in Member[ChildName] as IList) yield return Item;
            }
            else
            {
                yield return Member[ChildName] as TStructure;
            }
        }

        /// <summary>
        /// Stored forces win. Otherwise a zero-valued placeholder is built, two-dimensional when
        /// the place carries MeshElemID. It is not stored back, so each call creates a new one.
        /// </summary>
        public static TInternalForces GetCombi(int CombiID, TPlace Place)
        {
            TInternalForces InternalForces;

            if (Place.InternalForces.TryGetValue(CombiID, out InternalForces)) return InternalForces;

            TInternalForces Combi;
            
            if(Place.Contains("MeshElemID")) // Place is from Member2D
            {
                Combi = new TInternalForces2D(CombiID, 0, 0, 0, 0, 0, 0, 0, 0);
            }
            else // Place is from Member0D or Member1D
            {
                Combi = new TInternalForces1D(CombiID, 0, 0, 0, 0, 0, 0);
            }

            Combi.IsCritical = false;

            return Combi;
        }

        /// <summary>
        /// Example with Length 3: index 0 gives First, 1 gives Mid, 2 gives Last. With Length 1,
        /// index 0 gives First, never Last, because the first test wins.
        /// </summary>
        public static eOrder IndexToOrder(int Index, int Length)
        {
            if (Index == 0) return eOrder.First;

            if (Index == Length - 1) return eOrder.Last;

            return eOrder.Mid;
        }
        #endregion


        /// <summary>
        /// Log prefix in 24-hour time with a trailing colon and space, for example "14:05:09: ".
        /// </summary>
        public static String TimeStamp
        {
            get
            {
                return (DateTime.Now.ToString("HH:mm:ss") + ": ");
            }
        }


        #region Private auxiliary methods

        /// <summary>
        /// Builds REINF only when the member or the place has Reinforcement. Member properties are
        /// copied first, then the place's bars replace Bar. Then the first bar's material, or the
        /// first stirrup zone's when there is no Bar, is flattened into REINF, overwriting
        /// same-named keys. Example: member Bar [b1] and place Bar [p1] give REINF.Bar = [p1] and
        /// p1's material keys at the top level.
        /// </summary>
        private static void CreateREINF(TStructure IO, TStructure Member, TStructure Place)
        {
            if (Member.Contains("Reinforcement") || Place.Contains("Reinforcement"))
            {
                TStructure REINF = new TStructure("REINF");

                // Attached to IO before it is filled; the writes below land in the same object
                // that IO already holds.
                IO["REINF"] = REINF;

                if (Member.Contains("Reinforcement"))
                {
                    foreach (KeyValuePair<String, Object> RebarProp in Member["Reinforcement"] as TStructure)
                    {
                        REINF[RebarProp.Key] = RebarProp.Value;
                    }
                }

                if (Place.ContainsPath("Reinforcement.Bar"))
                {
                    REINF["Bar"] = Place["Reinforcement.Bar", false];
                }

                if (REINF.Contains("Bar"))
                {
                    foreach (KeyValuePair<String, Object> RebarProp in REINF["Bar[0].Material", false] as TStructure)
                    {
                        REINF[RebarProp.Key] = RebarProp.Value;
                    }
                }
                else if (REINF.Contains("StirrupZone"))
                {
                    foreach (KeyValuePair<String, Object> RebarProp in REINF["StirrupZone[0].Material", false] as TStructure)
                    {
                        REINF[RebarProp.Key] = RebarProp.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the stored deformation for the combination, or a new zero TDeformation1D
        /// whatever the member type.
        /// </summary>
        private static TDeformation GetDeformation(int CombiID, TPlace Place)
        {
            TDeformation Deformation;

            if (Place.Deformations.TryGetValue(CombiID, out Deformation)) return Deformation;

            return new TDeformation1D(CombiID, 0, 0, 0, 0, 0, 0);
        }

        /// <summary>
        /// Accepts a child that is a single structure or a list. IDs are compared after
        /// Convert.ToInt32, so an ID stored as "2" or 2.0 matches 2. Example: a Load list with IDs
        /// 1, 2 and 3 and ID 2 returns the second entry. No match, a missing child or a null parent
        /// returns null.
        /// </summary>
        private static TStructure GetValueByID(TStructure Parent, String ChildName, int ID)
        {
            if (Parent == null || !Parent.ContainsKey(ChildName)) return null;

            if (Parent[ChildName] is TStructure)
            {
                TStructure st = Parent[ChildName] as TStructure;
                if (st.ContainsKey("ID") && Convert.ToInt32(st["ID"]) == ID) return st;
            }

            if (Parent[ChildName] is IList)
            {
                foreach (TStructure st in Parent[ChildName] as IList)
                {
                    if (st.ContainsKey("ID") && Convert.ToInt32(st["ID"]) == ID) return st;
                }
            }

            return null;
        }

        #endregion
    }
}
