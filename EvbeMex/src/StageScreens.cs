/*
 * Runs three guided stages, 7, 6 and 4, as step-by-step screens built on StepSolverForm, with the
 * current step in StepNumber. For each step, LoadStageFile loads a saved cube state and sets
 * animation and view yaw. PrepareStage has the solver fill a move tracker from the current cube
 * and takes the stage's move list for the solving steps. ConfigureStage sets the control mode,
 * input lock, autoplay flag and hint texts. IsStageStarted, set by PrepareStage, later forces the
 * first autoplay choice to false; near the end each stage records itself with CompleteStage, and
 * the following step calls CloseRequest.
 */
using System;
using RubixCube.Utils;

#region Stage7Screen
/// <summary>
/// Stage7Screen: guided steps for stage 7
/// </summary>
sealed class Stage7Screen : StepSolverForm
{
    /// <summary>
    /// The base receives 6 while ConfigureStage handles steps 1 to 7, the seventh only closing;
    /// Stage6Screen passes the same 6, and Stage4Screen passes 7 for its eight steps.
    /// </summary>
    public Stage7Screen(CubeRenderer2 r)
        : base(r, 6)
    {
        CurrentScreenType = typeof(Stage7Screen);
    }
    #region Methods
    /// <summary>
    /// Steps outside 3 to 5 fall to the default and leave MoveList and IsStageStarted unchanged.
    /// </summary>
    public override void PrepareStage()
    {
        switch (StepNumber)
        {
            case 3:
            case 4:
            case 5:
                //solve handler
                {
                    // A new solver is made on every call from the session's cache and data paths
                    // and the move log, and is held only in this local.
                    Solver.Solver s = new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), MoveLog);

                    // Steps 3 to 5 share one handler: the solver fills its move tracker from the
                    // cube as it is now, and the list is then built for stage 7.
                    s.Stage7_PopulateMoveTracker(Context.GetCube());
                    MoveList = GetStageMoves(7);
                    // Once true, the first check in LoadStageFile and ConfigureStage sets
                    // IsAutoPlaying to false whatever the solver mode.
                    IsStageStarted = true;
                    break;
                }
            default:
                break;
        }
    }

    public override void LoadStageFile()
    {
        string strPath = ActiveSession.GetResourcePath();                          // root folder path
        // State files for steps 2 to 4 come from a subfolder under the resource path; step 1 loads
        // from the root, with the same resource name in all three stages.
        string strGameStateFilesFolder = ActiveSession.GetResourcePath() + ResourceStrings.GetString(-98993462);

        Solver.Solver s = new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), MoveLog);
        // Autoplay is off when the stage is already started; otherwise it is on only if the
        // solver's mode for the current cube is above 7, so mode 8 gives true and mode 7 gives
        // false.
        if (IsStageStarted) IsAutoPlaying = false;
        else if (s.GetCurrentMode(Context.GetCube()) > 7)
            IsAutoPlaying = true;
        else
            IsAutoPlaying = false;

        switch (StepNumber)
        {

            case 1:
                Context.GetCube().Load(strPath + ResourceStrings.GetString(-98993445));
                Context.GetSettings().SetAnimated(false);
                // 5π/4 is about 3.93 radians, or 225 degrees.
                ViewYaw = (float)(5 * Math.PI / 4);
                break;
            case 2:
                // Step 2 loads a state but leaves the animation setting and yaw as the previous step set
                // them.
                Context.GetCube().Load(strGameStateFilesFolder + ResourceStrings.GetString(-98993626));
                break;
            case 3:
                Context.GetCube().Load(strGameStateFilesFolder + ResourceStrings.GetString(-98993655));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = (float)(5 * Math.PI / 4);
                break;
            case 4:
                Context.GetCube().Load(strGameStateFilesFolder + ResourceStrings.GetString(-98993562));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = (float)(5 * Math.PI / 4);
                break;
            // Steps 5 and up load no file, so the cube stays as the solving steps left it.
            default:
                break;
        }

    }
    /// <summary>
    /// override this function to initialize hints per current state.
    /// </summary>
    public override void ConfigureStage()
    {
        // The base setup runs first, so values set below override any the base sets for the same
        // members.
        base.ConfigureStage();

        string bodyString = string.Empty;
        string headString = string.Empty;
        string subheadString = string.Empty;
        Solver.Solver s = new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), MoveLog);
        // Same autoplay rule as in LoadStageFile. Steps 1, 2, 5 and 6 then force it on, while
        // steps 3 and 4 keep the computed value.
        if (IsStageStarted) IsAutoPlaying = false;
        else if (s.GetCurrentMode(Context.GetCube()) > 7)
            IsAutoPlaying = true;
        else
            IsAutoPlaying = false;


        switch (StepNumber)
        {

            case 1:
                IsAutoPlaying = true;
                // Step 1 uses FlipCubeMode with input locked, and step 2 switches to FlipMode;
                // steps 3 and 4 unlock input and leave the control mode as it was.
                Context.GetSettings().SetControlMode(ControlMode.FlipCubeMode);
                IsInputLocked = true;
                headString = ResourceStrings.GetString(-98993593);
                subheadString = ResourceStrings.GetString(-98993580);
                bodyString = ResourceStrings.GetString(-98993221);
                // Body texts are built by appending resource strings in order.
                bodyString += ResourceStrings.GetString(-98993369);
                bodyString += ResourceStrings.GetString(-98993327);
                bodyString += ResourceStrings.GetString(-98993736);
                bodyString += ResourceStrings.GetString(-98993870);
                break;
            case 2:
                IsAutoPlaying = true;
                IsInputLocked = false;
                Context.GetSettings().SetControlMode(ControlMode.FlipMode);
                headString = ResourceStrings.GetString(-98993836);

                bodyString = ResourceStrings.GetString(-98992470);
                break;
            case 3:
                IsInputLocked = false;
                headString = ResourceStrings.GetString(-98992491);
                bodyString = ResourceStrings.GetString(-98992409);
                bodyString += ResourceStrings.GetString(-98992606);
                bodyString += ResourceStrings.GetString(-98992523);
                bodyString += ResourceStrings.GetString(-98992253);
                break;
            case 4:
                IsInputLocked = false;
                headString = ResourceStrings.GetString(-98992382);
                bodyString = ResourceStrings.GetString(-98992364);
                break;
            case 5:
                IsAutoPlaying = true;
                IsInputLocked = true;
                headString = ResourceStrings.GetString(-98992945);
                bodyString = ResourceStrings.GetString(-98992959);
                break;
            case 6:
                IsAutoPlaying = true;
                // Stage 7 is recorded as completed before the input lock and the hint texts are
                // set.
                CompleteStage(7);
                IsInputLocked = true;
                headString = ResourceStrings.GetString(-98992681);
                subheadString = ResourceStrings.GetString(-98992860);
                bodyString = ResourceStrings.GetString(-98992879);
                break;
            case 7:
                // Step 7 only closes the screen; all three strings stay empty, so SetHints
                // below still runs with empty text.
                CloseRequest();
                break;
        }

        // A step with no matching case, such as 8, also arrives here with three empty strings.
        SetHints(headString, subheadString, bodyString);
    }
    #endregion
}

#endregion

#region Stage6Screen
/// <summary>
/// Stage6Screen: guided steps for stage 6
/// </summary>
sealed class Stage6Screen : StepSolverForm
{
    /// <summary>
    /// As in stage 7, the base gets 6 and step 7 closes the screen.
    /// </summary>
    public Stage6Screen(CubeRenderer2 r)
        : base(r, 6)
    {
        CurrentScreenType = typeof(Stage6Screen);
    }


    public override void PrepareStage()
    {
        switch (StepNumber)
        {
            case 3:
            case 4:
            case 5:
                //solve handler
                {
                    Solver.Solver s = new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), MoveLog);

                    // Steps 3 to 5 fill the stage 6 move tracker from the current cube and mark
                    // the stage as started.
                    s.Stage6_PopulateMoveTracker(Context.GetCube());

                    // Takes the stage 6 list that the tracker call above has just filled.
                    MoveList = GetStageMoves(6);
                    IsStageStarted = true;
                    break;
                }
            default:
                break;
        }
    }

    public override void LoadStageFile()
    {
        string strPath = ActiveSession.GetResourcePath();                          // root folder path
        // Stage 6 uses its own subfolder for steps 2 to 4, while step 1 loads the same root file
        // as the other stages.
        string strGameStateFilesFolder = ActiveSession.GetResourcePath() + ResourceStrings.GetString(-98999526);
        // Unlike stage 7's loader, this one leaves IsAutoPlaying alone and only picks the file,
        // animation and yaw.
        switch (StepNumber)
        {

            case 1:
                Context.GetCube().Load(strPath + ResourceStrings.GetString(-98993445));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = (float)(5 * Math.PI / 4);
                break;
            case 2:
                Context.GetCube().Load(strGameStateFilesFolder + ResourceStrings.GetString(-98999445));
                break;
            case 3:
                Context.GetCube().Load(strGameStateFilesFolder + ResourceStrings.GetString(-98999478));
                Context.GetSettings().SetAnimated(false);
                // (float)Math.PI / 4 is about 0.785 radians, or 45 degrees, so steps 3 and 4 view
                // the cube from the side opposite the 225 degrees used in steps 1 and 3 of the
                // other stages.
                ViewYaw = (float)Math.PI / 4;
                break;
            case 4:
                Context.GetCube().Load(strGameStateFilesFolder + ResourceStrings.GetString(-99000149));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = (float)Math.PI / 4;
                break;

            default:
                break;
        }

    }
    /// <summary>
    /// override this function to initialize hints per current state.
    /// </summary>
    public override void ConfigureStage()
    {
        base.ConfigureStage();

        string bodyString = string.Empty;
        string headString = string.Empty;
        string subheadString = string.Empty;

        Solver.Solver s = new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), MoveLog);
        // Autoplay is on only for an unstarted stage whose solver mode is above 6, so mode 7 gives
        // true. Steps 1, 2, 5 and 6 then force it on, while steps 3 and 4 keep the computed value.
        if (IsStageStarted) IsAutoPlaying = false;
        else if (s.GetCurrentMode(Context.GetCube()) > 6)
            IsAutoPlaying = true;
        else
            IsAutoPlaying = false;

        switch (StepNumber)
        {

            case 1:
                IsAutoPlaying = true;
                // Stage 6 starts in FlipMode at step 1, where stages 7 and 4 use FlipCubeMode, and
                // its step 2 does not change the mode.
                Context.GetSettings().SetControlMode(ControlMode.FlipMode);
                IsInputLocked = true;
                headString = ResourceStrings.GetString(-99000184);
                subheadString = ResourceStrings.GetString(-99000167);

                bodyString = ResourceStrings.GetString(-99000075);

                bodyString += ResourceStrings.GetString(-99000210);

                bodyString += ResourceStrings.GetString(-98999815);

                bodyString += ResourceStrings.GetString(-98999950);

                bodyString += ResourceStrings.GetString(-98998564);

                break;
            case 2:
                IsAutoPlaying = true;
                IsInputLocked = false;
                headString = ResourceStrings.GetString(-98993836);

                bodyString = ResourceStrings.GetString(-98998354);
                bodyString += ResourceStrings.GetString(-98998276);
                bodyString += ResourceStrings.GetString(-98998423);
                break;
            case 3:
                IsInputLocked = false;
                headString = ResourceStrings.GetString(-98992491);
                bodyString = ResourceStrings.GetString(-98999113);
                bodyString += ResourceStrings.GetString(-98999045);
                bodyString += ResourceStrings.GetString(-98999288);
                break;
            case 4:
                IsInputLocked = false;
                headString = ResourceStrings.GetString(-98992382);
                bodyString = ResourceStrings.GetString(-98998897);
                bodyString += ResourceStrings.GetString(-98998842);
                break;
            case 5:
                IsAutoPlaying = true;
                IsInputLocked = true;
                headString = ResourceStrings.GetString(-98992945);
                bodyString = ResourceStrings.GetString(-98998917);
                break;
            case 6:
                // The stage is recorded as completed before the flags are set, which is the reverse
                // of the order in stage 7's step 6.
                CompleteStage(6);
                IsAutoPlaying = true;
                IsInputLocked = true;
                headString = ResourceStrings.GetString(-98992681);
                subheadString = ResourceStrings.GetString(-98997268);
                bodyString = ResourceStrings.GetString(-98997308);
                break;
            case 7:
                CloseRequest();
                break;
        }


        // Steps outside 1 to 7 reach this with empty strings.
        SetHints(headString, subheadString, bodyString);

    }
}
#endregion

#region Stage4Screen
/// <summary>
/// Stage4Screen: guided steps for stage 4
/// </summary>
sealed class Stage4Screen : StepSolverForm
{
    /// <summary>
    /// The base gets 7 here; ConfigureStage runs to step 8, which closes the screen.
    /// </summary>
    public Stage4Screen(CubeRenderer2 r)
        : base(r, 7)
    {
        CurrentScreenType = typeof(Stage4Screen);
    }

    public override void PrepareStage()
    {
        switch (StepNumber)
        {
            // Steps 3 to 6 rebuild the stage 4 move tracker from the cube as it stands.
            case 3:
            case 4:
            case 5:
            case 6:
                //solve handler
                {
                    Solver.Solver s = new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), MoveLog);

                    s.Stage4_PopulateMoveTracker(Context.GetCube());
                    // Takes the stage 4 list that the tracker call above has just filled.
                    MoveList = GetStageMoves(4);
                    IsStageStarted = true;
                    break;
                }
            default:
                break;
        }
    }

    public override void LoadStageFile()
    {
        string strPath = ActiveSession.GetResourcePath();                          // root folder path
        // State files for steps 2 to 5 come from stage 4's subfolder; step 6 and later load
        // nothing.
        string strGameStateFilesFolder = ActiveSession.GetResourcePath() + ResourceStrings.GetString(-99004392);
        switch (StepNumber)
        {

            case 1:
                Context.GetCube().Load(strPath + ResourceStrings.GetString(-98993445));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = (float)(5 * Math.PI / 4);
                break;
            case 2:
                Context.GetCube().Load(strGameStateFilesFolder + ResourceStrings.GetString(-99004311));
                break;
            case 3:
                Context.GetCube().Load(strGameStateFilesFolder + ResourceStrings.GetString(-99004344));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = (float)(5 * Math.PI / 4);
                break;
            case 4:
                Context.GetCube().Load(strGameStateFilesFolder + ResourceStrings.GetString(-99003987));
                Context.GetSettings().SetAnimated(false);
                // Step 4 faces yaw 0, while steps 1, 3 and 5 use 225 degrees.
                ViewYaw = 0f;
                break;
            case 5:
                Context.GetCube().Load(strGameStateFilesFolder + ResourceStrings.GetString(-99004017));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = (float)(5 * Math.PI / 4);
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// override this function to initialize hints per current state.
    /// </summary>
    public override void ConfigureStage()
    {
        base.ConfigureStage();

        string bodyString = string.Empty;
        string headString = string.Empty;
        string subheadString = string.Empty;
        Solver.Solver s = new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), MoveLog);
        // For stage 4 the threshold is a mode above 4, so an unstarted stage with mode 5 plays
        // automatically. Steps 1, 2, 6 and 7 then force it on; steps 3, 4 and 5 keep the computed
        // value.
        if (IsStageStarted) IsAutoPlaying = false;
        else if (s.GetCurrentMode(Context.GetCube()) > 4)
            IsAutoPlaying = true;
        else
            IsAutoPlaying = false;

        switch (StepNumber)
        {

            case 1:
                IsAutoPlaying = true;
                Context.GetSettings().SetControlMode(ControlMode.FlipCubeMode);
                IsInputLocked = true;
                headString = ResourceStrings.GetString(-99004013);
                subheadString = ResourceStrings.GetString(-99003936);

                bodyString = ResourceStrings.GetString(-99003967);
                bodyString += ResourceStrings.GetString(-99004036);
                bodyString += ResourceStrings.GetString(-99002666);
                bodyString += ResourceStrings.GetString(-99002806);
                bodyString += ResourceStrings.GetString(-99002393);
                bodyString += ResourceStrings.GetString(-99002509);
                break;
            case 2:
                IsAutoPlaying = true;
                IsInputLocked = false;
                headString = ResourceStrings.GetString(-98993836);

                bodyString = ResourceStrings.GetString(-99003247);
                bodyString += ResourceStrings.GetString(-99003358);
                bodyString += ResourceStrings.GetString(-99003274);
                break;
            case 3:
                IsInputLocked = false;
                // Step 3 has its own heading here, where stages 7 and 6 share one resource for
                // their step 3.
                headString = ResourceStrings.GetString(-99002983);
                bodyString = ResourceStrings.GetString(-99002910);
                break;
            case 4:
                IsInputLocked = false;
                headString = ResourceStrings.GetString(-99001658);
                // bodyString is still empty at this point, so starting with += gives the same text
                // as an assignment would.
                bodyString += ResourceStrings.GetString(-99001639);
                bodyString += ResourceStrings.GetString(-99001730);
                bodyString += ResourceStrings.GetString(-99001448);
                bodyString += ResourceStrings.GetString(-99001591);
                break;
            case 5:
                // Step 5 is the last step with input open before the locked step 6.
                IsInputLocked = false;
                headString = ResourceStrings.GetString(-99001508);
                bodyString = ResourceStrings.GetString(-99002199);
                bodyString += ResourceStrings.GetString(-99002153);
                bodyString += ResourceStrings.GetString(-99001952);
                break;
            case 6:
                IsAutoPlaying = true;
                IsInputLocked = true;
                headString = ResourceStrings.GetString(-98992945);
                bodyString = ResourceStrings.GetString(-99001894);
                break;
            case 7:
                // At step 7 stage 4 is recorded as completed with input locked; step 8 closes the screen.
                CompleteStage(4);
                IsAutoPlaying = true;
                IsInputLocked = true;
                headString = ResourceStrings.GetString(-98992681);
                subheadString = ResourceStrings.GetString(-99003838);
                bodyString = ResourceStrings.GetString(-99000420);
                break;
            case 8:
                CloseRequest();
                break;
        }


        // A step with no matching case passes three empty strings.
        SetHints(headString, subheadString, bodyString);
    }
}
#endregion
