/*
 * Runs the numbered steps of stage 3 of a guided solve, choosing what to do by StepNumber.
 * LoadStageFile loads a saved cube position from the session's resource folder and sets the view
 * yaw and animation. PrepareStage runs the solver's stage 3 tracker on the current cube and takes
 * the resulting move list. ConfigureStage sets auto-play, input lock and control mode, then passes
 * tab header, info and instruction text to SetHints. These methods share state through the base
 * form: the context cube and settings, IsStageStarted, IsAutoPlaying, IsInputLocked and MoveList.
 * Step 7 marks stage 3 complete and step 8 asks for the form to close.
 */
using RubixCube.Utils;
using System.Text;
using System.Windows.Forms;

namespace EvbeMex
{
    sealed class Stage3Step : StepSolverForm
    {
        #region Fields
        #endregion

        #region Constructor
        /// <summary>
        /// Passes the owner and 7 to the base form and records this type as the current screen
        /// type.
        /// </summary>
        public Stage3Step(CubeRenderer2 owner)
            : base(owner, 7)
        {
            CurrentScreenType = typeof(Stage3Step);
        }
        #endregion

        #region Methods
        #region Override Methods
        /// <summary>
        /// Steps 3 to 6 rebuild the move tracker from the current cube and run stage 3. They then
        /// set IsStageStarted, so ConfigureStage starts these steps with auto-play off. Step 6
        /// then turns auto-play back on and locks input.
        /// </summary>
        public override void PrepareStage()
        {
            switch (StepNumber)
            {
                case 3:
                case 4:
                case 5:
                case 6:
                    // Cases 3 to 6 share this body by falling through. A new Solver is built on
                    // each call from the session's cache and data paths and the shared MoveLog.
                    Solver.Solver solver = new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), MoveLog);
                    solver.Stage3_PopulateMoveTracker(Context.GetCube());
                    // The move list is read only after the tracker has been filled from the cube,
                    // so it matches the position currently loaded.
                    MoveList = GetStageMoves(3);

                    IsStageStarted = true;
                    break;

                default:
                    // Steps 1, 2 and 7 onward leave MoveList and IsStageStarted as they were.
                    break;
            }
        }

        public override void LoadStageFile()
        {
            string solutionsLocation = ActiveSession.GetResourcePath();
            // Step 1 loads from the resource path itself. Steps 2 to 5 load from a sub-location
            // built by appending a resource string to that same path.
            string subSolutionsLocation = ActiveSession.GetResourcePath() + ResourceStrings.GetString(-99000363);

            switch (StepNumber)
            {
                case 1:
                    Context.GetCube().Load(solutionsLocation + ResourceStrings.GetString(-98993445));
                    Context.GetSettings().SetAnimated(false);
                    // Step 1 uses a yaw of 0.7853982, while steps 3 to 5 use 3.9269907, which is
                    // five times that value.
                    ViewYaw = 0.7853982f;
                    break;

                // Step 2 keeps the animation setting and view angle left by the previous step.
                // Steps after 5 load no position, so the cube stays as it is.
                case 2:
                    Context.GetCube().Load(subSolutionsLocation + ResourceStrings.GetString(-99000542));
                    break;
                case 3:
                    Context.GetCube().Load(subSolutionsLocation + ResourceStrings.GetString(-99000571));
                    Context.GetSettings().SetAnimated(false);
                    ViewYaw = 3.9269907f;
                    break;
                case 4:
                    Context.GetCube().Load(subSolutionsLocation + ResourceStrings.GetString(-99000474));
                    Context.GetSettings().SetAnimated(false);
                    ViewYaw = 3.9269907f;
                    break;
                case 5:
                    Context.GetCube().Load(subSolutionsLocation + ResourceStrings.GetString(-99000501));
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
            // A set IsStageStarted takes priority over the cube's state. Otherwise the solver's
            // mode decides, and any mode above 3 turns auto-play on. Steps 1, 2, 6 and 7 overwrite
            // this below, so the result only stands for steps 3, 4, 5, 8 and any unlisted number.
            if (IsStageStarted)
            {
                IsAutoPlaying = false;
            }
            else if (s.GetCurrentMode(Context.GetCube()) > 3)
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
                    // Only step 1 sets the control mode; later steps keep whatever mode is in
                    // force.
                    Context.GetSettings().SetControlMode(ControlMode.FixedTurns);
                    IsInputLocked = true;
                    
                    tabHeader = ResourceStrings.GetString(-99001172);
                    info = ResourceStrings.GetString(-99001155);
                    instruction = ResourceStrings.GetString(-99001187);
                    break;
                case 2:
                    IsAutoPlaying = true;
                    IsInputLocked = false;

                    tabHeader = ResourceStrings.GetString(-98993836);
                    instruction = ResourceStrings.GetString(-99000857);
                    // Instruction text is built by appending resource strings end to end, with no
                    // separator added here.
                    instruction += ResourceStrings.GetString(-99001027);
                    break;

                case 3:
                    IsInputLocked = false;

                    tabHeader = ResourceStrings.GetString(-98992491);
                    instruction = ResourceStrings.GetString(-99000999);
                    instruction += ResourceStrings.GetString(-99007864);
                    instruction += ResourceStrings.GetString(-99007748);
                    instruction += ResourceStrings.GetString(-99007990);
                    instruction += ResourceStrings.GetString(-99007922);
                    break;
                case 4:
                    IsInputLocked = false;
                    tabHeader = ResourceStrings.GetString(-98992382);
                    instruction = ResourceStrings.GetString(-99007581);
                    instruction += ResourceStrings.GetString(-99007534);
                    break;
                case 5:
                    IsInputLocked = false;
                    
                    tabHeader = ResourceStrings.GetString(-99007626);
                    instruction = ResourceStrings.GetString(-99007672);
                    break;
                case 6:
                    IsAutoPlaying = true;
                    IsInputLocked = true;

                    tabHeader = ResourceStrings.GetString(-98992945);
                    instruction = ResourceStrings.GetString(-99008120);
                    break;
                case 7:
                    // CompleteStage(3) runs before the flags are set, and it runs on every
                    // ConfigureStage call at step 7.
                    CompleteStage(3);
                    IsAutoPlaying = true;
                    IsInputLocked = true;

                    tabHeader = ResourceStrings.GetString(-98992681);
                    info = ResourceStrings.GetString(-99003838);
                    instruction = ResourceStrings.GetString(-99006542);
                    break;
                case 8:
                    // SetHints still runs after this, with all three strings empty.
                    CloseRequest();
                    break;

                default:
                    break;
            }

            // Runs for every step, including numbers outside the switch, which pass three empty
            // strings.
            SetHints(tabHeader, info, instruction);
        }

        #endregion //Override Methods
        #endregion //Methods
    }
}
