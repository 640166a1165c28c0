/*
 * Wraps the toolbox's cross-section creator and modification calculator so a cross-section can be
 * copied, or have its reinforcement replaced by a caller-supplied list of bars. RegenerateMembers
 * fetches both interop objects from the context's 1D calculator, and the constructor calls it
 * first, so the fields are set before any public method runs. ModifyCssWithArrayOfReinforcement
 * selects the cross-section and checks its inputs. It then feeds optional stress-strain points and
 * each bar into the modificator, runs the modification and turns the returned result code into a
 * message string.
 */
using Ralnotec.ConcreteDLL.Utils;
using Interop.EP_ConcreteToolboxLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Ralnotec.ConcreteDLL
{
    [IsConstAttribute]
    public class TModfiAndCreate : TInterfaceObjectBase
    {
        internal EP_CSECreator CseCreator;
        internal EP_ModificationCalcAndRes Modificator;
        protected override void RegenerateMembers()
        {
            try
            {
                // Both objects come from the same 1D calculator, so they work against the
                // cross-section currently selected in the context.
                CseCreator = ToolBoxContext.Calculator1D.GetCSECreator();
                Modificator = ToolBoxContext.Calculator1D.GetModificationCalcAndRes();
            }
            catch
            {
                // Whatever exception the two calls throw is replaced by this one, which names the
                // current CssId and this type.
                throw new Exception($"Attempt to work with cross section that was not created ! CssID: {CssId}, Interface: {nameof(TModfiAndCreate)}");
            }
        }

        /// <summary>
        /// Left empty because nothing in this type reads a load force.
        /// </summary>
        protected override void SetLoadForce()
        {
            return;
        }
        public TModfiAndCreate(TInterfaceObjectBaseContext _context) : base(_context)
        {
            RegenerateMembers();

            // Starts as an empty list so the field is non-null before the first modification
            // replaces it.
            ReinfBars = new List<TReinfBar>();
        }

        public long CopyCrossSection(double CssSourceID, double CssID)
        {
            // A return value of 1 from CopyCSE counts as success and gives back the target id; any
            // other value gives 0.
            if(CseCreator.CopyCSE(Convert.ToInt32(CssSourceID), Convert.ToInt32(CssID)) == 1)
            {
                return (long)CssID;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// ModifyCssWithArrayOfReinforcement
        /// Provides modification of Cross Section based on Array of reinforcement
        /// </summary>
        /// <param name="CSIndex"> Index of Cross Section that should be modified </param>
        /// <param name="ArrayOfReinforcement"> Input of new Array of Reinforecment object (List of reinforcement values) that should be placed in Cross Section</param>
        /// <param name="ModifType">[ eEP_ArrayOfReinfModificationType ] Type of modification done on Array of reinforcement</param>
        /// <param name="ReinfStressStrainDiagram"> User input of Stress-Strain diagram, optional. If not provided - Stress-Strain diagram of 1st Array Item will be used. </param>
        public string ModifyCssWithArrayOfReinforcement(double CSIndex, IList ArrayOfReinforcement, double ModifType, IList ReinfStressStrainDiagram = null)
        {
            // The cross-section is selected before any check, so it stays selected even when the
            // method returns early below.
            SetCssIdAndLoadForceId(Convert.ToInt32(CSIndex), -1, false);

            if (ArrayOfReinforcement == null)
            {
                ToolBoxContext.Trace.TraceError("Modification not provided !");
                return $"Param {nameof(ArrayOfReinforcement)} is null !";
            }

            if (ReinfStressStrainDiagram != null)
            {
                // A user diagram needs at least two points; with 0 or 1 point the method returns a
                // message and never reaches the modificator.
                if (ReinfStressStrainDiagram.Count <= 1)
                {
                    ToolBoxContext.Trace.TraceError("Inputed diagram with less than 2 points !");
                    return "There are less than 2 points in diagram";
                }
            }

            // Stays at the enum's zero value unless a user diagram is given, and that value is
            // what the modification call receives.
            eEP_ArrayOfReinfWDType stressStrainType = 0;

            if (ReinfStressStrainDiagram != null)
            {
                List<PointD> Temp = CF.ToPointD(ReinfStressStrainDiagram);
                foreach (var temp in Temp)
                {
                    // Points are added in list order, X then Y from each converted pair.
                    Modificator.AddReinfMaterialDiagramPoint4ModficationWithArrayOfReinf(temp.X, temp.Y);
                }

                stressStrainType = eEP_ArrayOfReinfWDType.eEP_ArrayOfReinfWDType_UserInputed;
            }


            // Replaces the field, so after the call it holds only the bars from this call.
            ReinfBars = CF.ToReinfBar(ArrayOfReinforcement);

            foreach (TReinfBar Bar in ReinfBars)
            {
                TArrayOfReinforcementItem Array = new TArrayOfReinforcementItem(Bar);
                // Every bar must be added here before the modification call below, which consumes
                // the accumulated array.
                Modificator.AddArrayOfReinforcement(Array.GetArrayOfReinf());
            }

            // ModifType arrives as a double and is converted to the modification-type enum.
            eEP_ModificationResult Result = Modificator.ModifyCssWithArrayOfReinforcement(Convert.ToInt32(CSIndex), EnumEx.ConvertDouble<eEP_ArrayOfReinfModificationType>(ModifType), stressStrainType);

            switch (Result)
            {
                case eEP_ModificationResult.eEP_ModificationResult_Successfull:
                    return "Modification was successful";
                case eEP_ModificationResult.eEP_ModificationResult_StressStrain_UserInputed_LessThan_2Points:
                    return "Modification was not provided, because: you selected your own reinforcement diagrams point, but inputed less than 2 !!";
                case eEP_ModificationResult.eEP_ModificationResult_StressStrain_FirstItemFromCSS_ButCssHasnotReinf:
                    return "Modification was not provided, because: you selected that reinforcement diagram points should be taken from first bar in cross-section, but there are no bars !!";
                case eEP_ModificationResult.eEP_ModificationResult_CssID_NotFound:
                    return "Modification was not provided, because: cross-section with this ID-was not crated !!";
                case eEP_ModificationResult.eEP_ModificationResult_ArrayOfReinf_NotDefined:
                    return "Modification was not provided, because: no array of reinforcement was inputed !!";
                case eEP_ModificationResult.eEP_ModificationResult_MoreOrLess_than_one_ConcComp:
                    return "Modification was not provided, because: function is implemented for CssId with one concrete componenet. Your CssId has more or less !!";
                case eEP_ModificationResult.eEP_ModificationResult_NotPossibleDiamAndArea:
                    return "Modification was not provided, because: value of reinforcement diameters and ares can not be negative !!";
                // Any result code not listed above falls through to this generic message.
                default:
                    return "Unrecognized modification result !";
            }
        }
    }
}
