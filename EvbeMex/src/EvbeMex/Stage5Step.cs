/*
 * Runs the numbered steps of stage 5 of a guided solve, using the same pattern as the other step
 * forms and switching on StepNumber. LoadStageFile puts a saved position from the resource folder
 * into the context cube and sets yaw and animation. PrepareStage fills the solver's stage 5
 * tracker from that cube and stores the resulting move list. ConfigureStage decides auto-play,
 * input lock and control mode, then sends the step's header, info and instruction strings to
 * SetHints. State passes between the methods through the base form's flags and MoveList. Step 6
 * completes stage 5 and step 7 requests closing.
 */
using RubixCube.Utils;
using System.Text;
using System.Windows.Forms;

namespace EvbeMex
{
    sealed class Stage5Step : StepSolverForm
    {
        #region Fields
        #endregion

        #region Constructor
        /// <summary>
        /// Passes the owner and 6 to the base form and records this type as the current screen
        /// type.
        /// </summary>
        public Stage5Step(CubeRenderer2 owner)
            : base(owner, 6)
        {
            CurrentScreenType = typeof(Stage5Step);
        }
        #endregion

        #region Methods
        #region Override Methods
        /// <summary>
        /// Steps 3 to 5 rebuild the move tracker from the cube as it stands and run stage 5.
        /// They then set IsStageStarted, so ConfigureStage starts these steps with auto-play
        /// off.
        /// </summary>
        public override void PrepareStage()
        {
            switch (StepNumber)
            {
                case 3:
                case 4:
                case 5:
                    // Cases 3 to 5 fall through to one body. A new Solver, built from the session
                    // paths and the shared MoveLog, fills its stage 5 tracker from the cube before
                    // GetStageMoves(5) is read.
                    Solver.Solver solver = new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), MoveLog);
                    solver.Stage5_PopulateMoveTracker(Context.GetCube());
                    MoveList = GetStageMoves(5);

                    IsStageStarted = true;
                    break;

                default:
                    break;
            }
        }

        public override void LoadStageFile()
        {
            string solutionsLocation = ActiveSession.GetResourcePath();
            // Step 1 loads from the resource path itself, and steps 2 to 4 from that path plus a
            // resource-string sub-location. Step 5 loads nothing, so PrepareStage at step 5 works
            // on the cube as earlier steps left it.
            string subSolutionsLocation = ActiveSession.GetResourcePath() + ResourceStrings.GetString(-98997451);

            switch (StepNumber)
            {
                case 1:
                    Context.GetCube().Load(solutionsLocation + ResourceStrings.GetString(-98993445));
                    Context.GetSettings().SetAnimated(false);
                    // Step 1 already uses yaw 3.9269907, the same value that steps 3 and 4 set.
                    ViewYaw = 3.9269907f;
                    break;

                case 2:
                    // Step 2 keeps the animation setting and view angle left by the previous
                    // step.
                    Context.GetCube().Load(subSolutionsLocation + ResourceStrings.GetString(-98997502));
                    break;
                case 3:
                    Context.GetCube().Load(subSolutionsLocation + ResourceStrings.GetString(-98997403));
                    Context.GetSettings().SetAnimated(false);
                    ViewYaw = 3.9269907f;
                    break;
                case 4:
                    Context.GetCube().Load(subSolutionsLocation + ResourceStrings.GetString(-98997434));
                    Context.GetSettings().SetAnimated(false);
                    ViewYaw = 3.9269907f;
                    break;
                default:
                    break;
            }
        }

        public override void ConfigureStage()
        {
            base.ConfigureStage();

            string tabHeader = string.Empty;
            string instruction = string.Empty;
            string info = string.Empty;

            // Work out Solved State
            Solver.Solver s = new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), MoveLog);
            // IsStageStarted overrides the cube's mode, and GetCurrentMode is only called when
            // the flag is clear. Steps 3 and 4 keep the result. Every other step overwrites
            // IsAutoPlaying below.
            if (IsStageStarted)
            {
                IsAutoPlaying = false;
            }
            else if (s.GetCurrentMode(Context.GetCube()) > 5)
            {
                IsAutoPlaying = true;
            }
            else
            {
                IsAutoPlaying = false;
            }

            switch (StepNumber)
            {
                case 1:
                    IsAutoPlaying = true;
                    // Step 1 switches to fixed turns and locks input while it auto-plays.
                    Context.GetSettings().SetControlMode(ControlMode.FixedTurns);

                    IsInputLocked = true;

                    tabHeader = ResourceStrings.GetString(-98998101);
                    info = ResourceStrings.GetString(-98998088);
                    instruction = ResourceStrings.GetString(-98998122);
                    instruction += ResourceStrings.GetString(-98998234);
                    instruction += ResourceStrings.GetString(-98997853);
                    instruction += ResourceStrings.GetString(-98997799);
                    break;
                case 2:
                    // Step 2 also sets fixed turns but leaves input unlocked.
                    Context.GetSettings().SetControlMode(ControlMode.FixedTurns);
                    IsAutoPlaying = true;
                    IsInputLocked = false;

                    tabHeader = ResourceStrings.GetString(-98993836);
                    instruction = ResourceStrings.GetString(-98997948);
                    break;
                case 3:
                    IsInputLocked = false;

                    tabHeader = ResourceStrings.GetString(-98992491);
                    instruction = ResourceStrings.GetString(-98996524);
                    instruction += ResourceStrings.GetString(-98996627);
                    instruction += ResourceStrings.GetString(-98996328);
                    instruction += ResourceStrings.GetString(-98996426);
                    break;
                case 4:
                    IsInputLocked = false;
                    tabHeader = ResourceStrings.GetString(-98992382);
                    instruction = ResourceStrings.GetString(-98996414);
                    instruction += ResourceStrings.GetString(-98997039);
                    break;
                case 5:
                    // Step 5 plays with input locked. It is the last step PrepareStage handles,
                    // and the one step that does so without loading a position first.
                    IsAutoPlaying = true;
                    IsInputLocked = true;
                    tabHeader = ResourceStrings.GetString(-98992945);
                    instruction = ResourceStrings.GetString(-98996755);
                    break;
                case 6:
                    // CompleteStage(5) runs on each ConfigureStage call at step 6, before the
                    // flags are set.
                    CompleteStage(5);
                    IsAutoPlaying = true;
                    IsInputLocked = true;

                    tabHeader = ResourceStrings.GetString(-98992681);
                    info = ResourceStrings.GetString(-99003838);
                    instruction = ResourceStrings.GetString(-99003464);
                    instruction += ResourceStrings.GetString(-99003409);
                    break;
                case 7:
                    // SetHints still runs after this, with all three strings empty.
                    CloseRequest();
                    break;
                default:
                    break;
            }

            // Runs for every step, including unlisted numbers, which pass three empty strings.
            SetHints(tabHeader, info, instruction);
        }

        #endregion //Override Methods
        #endregion //Methods
    }
}
