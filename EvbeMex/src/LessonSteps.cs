/*
 * Lesson screens built on StepSolverForm: a ten-step first solving stage, an eight-step second
 * stage, a twenty-step tutorial, and two one-step screens with no overrides. For the current
 * StepNumber, LoadStageFile loads a saved cube state and sets ViewYaw. PrepareStage may run the
 * solver on that cube and copy the stage's moves into MoveList. ConfigureStage sets auto-play and
 * input locking and hands right, left and main hints to SetHints. Each lesson records progress on
 * its last counted step and calls CloseRequest on the step after it.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using RubixCube.Utils;

/// <summary>
/// First solving stage with ten steps. Step 10 calls CompleteStage(1), and step 11, one past the
/// count, closes the screen.
/// </summary>
internal sealed class SolveStage1Step : StepSolverForm
{
    public SolveStage1Step(CubeRenderer2 core) : base(core, 10)
    {
        // Each screen records its own type in CurrentScreenType.
        CurrentScreenType = typeof(SolveStage1Step);
    }
    /// <summary>
    /// Steps 2 to 8 build a move list, and step 9 lists the moves from the cube as it stands. Once
    /// one has run, IsStageStarted stays set, and ConfigureStage then keeps auto-play off.
    /// </summary>
    public override void PrepareStage()
    {
        // Steps 1 and 10 match no case, so they run no solver and leave MoveList as it was.
        switch (StepNumber)
        {
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                // A new solver is built on each call from the session's cache and data paths and
                // the shared MoveLog. GetStageMoves(1) is read only after
                // Stage1_PopulateMoveTracker has run on the cube that is currently loaded.
                Solver.Solver s = new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), MoveLog);
                s.Stage1_PopulateMoveTracker(Context.GetCube());
                MoveList = GetStageMoves(1);
                IsStageStarted = true;
                break;
        }
    }
    public override void LoadStageFile()
    {
        // Step 1 loads from the resource root and steps 2 to 8 from the solve-save subfolder under
        // it. Steps 9 and 10 load nothing and keep the cube as it is.
        string resource_path = ActiveSession.GetResourcePath();
        string solve_save = ActiveSession.GetResourcePath() + ResourceStrings.GetString(-99005303);
        switch (StepNumber)
        {
            case 1:
                Context.GetCube().Load(resource_path + ResourceStrings.GetString(-98993445));
                // Animation is switched off through the shared settings object, and nothing in
                // this class switches it back on.
                Context.GetSettings().SetAnimated(false);
                // The yaws here equal π/4 (0.7853982), 3π/4 (2.3561945) and 7π/4 (5.497787) to
                // float precision. Steps 1, 5 and 6 use π/4, steps 3 and 4 use 3π/4, and steps 7
                // and 8 use 7π/4.
                ViewYaw = 0.7853982f;
                break;
            case 2:
                // Step 2 changes only the cube, so animation and ViewYaw keep their earlier
                // values.
                Context.GetCube().Load(solve_save + ResourceStrings.GetString(-99005290));
                break;
            case 3:
                Context.GetCube().Load(solve_save + ResourceStrings.GetString(-99005191));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 2.3561945f;
                break;
            case 4:
                Context.GetCube().Load(solve_save + ResourceStrings.GetString(-99005222));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 2.3561945f;
                break;
            case 5:
                Context.GetCube().Load(solve_save + ResourceStrings.GetString(-99005377));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 0.7853982f;
                break;
            case 6:
                Context.GetCube().Load(solve_save + ResourceStrings.GetString(-99005440));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 0.7853982f;
                break;
            case 7:
                Context.GetCube().Load(solve_save + ResourceStrings.GetString(-99005339));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 5.497787f;
                break;
            case 8:
                Context.GetCube().Load(solve_save + ResourceStrings.GetString(-99005370));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 5.497787f;
                break;
        }
    }
    public override void ConfigureStage()
    {
        // The base call runs first. Every path below then assigns IsAutoPlaying, so the base value
        // for that flag never survives this method.
        base.ConfigureStage();
        string msgL = string.Empty;
        string msgR = string.Empty;
        string msg  = string.Empty;
        // The solver is built here only to read GetCurrentMode for the current cube.
        Solver.Solver s = new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), MoveLog);
        // Once IsStageStarted is true, auto-play is off. Before that, it is on only when
        // GetCurrentMode is above 1, this stage's number. Example: mode 3 before the stage starts
        // turns auto-play on, and mode 1 leaves it off. Steps 1, 9 and 10 then force it on
        // regardless.
        if(IsStageStarted)
        {
            IsAutoPlaying = false;
        }
        else if(s.GetCurrentMode(Context.GetCube()) > 1)
        {
            IsAutoPlaying = true;
        }
        else
        {
            IsAutoPlaying = false;
        }
        switch (StepNumber)
        {
            // Step 1 locks input and selects AccordingToISTL. Steps 2 to 8 unlock input so the
            // user can turn the cube.
            case 1:
                IsAutoPlaying = true;
                Context.GetSettings().SetControlMode(ControlMode.AccordingToISTL);
                IsInputLocked = true;
                msg = ResourceStrings.GetString(-99005013);
                msgR = ResourceStrings.GetString(-99011745);
                // Apart from step 10, this is the only step of the stage with left-hand text. The
                // other steps pass an empty left string.
                msgL = ResourceStrings.GetString(-99012436);
                break;
            case 2:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-98993836);
                msg = ResourceStrings.GetString(-99012431);
                break;
            case 3:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-98992491);
                msg = ResourceStrings.GetString(-99012129);
                break;
            case 4:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-98992382);
                msg = ResourceStrings.GetString(-99010975);
                break;
            case 5:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-99007626);
                msg = ResourceStrings.GetString(-99011406);
                break;
            case 6:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-99006425);
                msg += ResourceStrings.GetString(-99011494);
                break;
            case 7:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-99009800);
                msg = ResourceStrings.GetString(-99009846);
                msg += ResourceStrings.GetString(-99009924);
                msg += ResourceStrings.GetString(-99009537);
                break;
            case 8:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-99009788);
                msg = ResourceStrings.GetString(-99009770);
                msg += ResourceStrings.GetString(-99009706);
                break;
            case 9:
                // Step 9 locks input again while forcing auto-play on.
                IsAutoPlaying = true;
                IsInputLocked = true;
                msgR = ResourceStrings.GetString(-98992945);
                msg = ResourceStrings.GetString(-99010407);
                break;
            case 10:
                // CompleteStage(1) runs each time step 10 is configured, before its hints are set.
                CompleteStage(1);
                IsAutoPlaying = true;
                IsInputLocked = true;
                msgR = ResourceStrings.GetString(-98992681);
                msgL = ResourceStrings.GetString(-98997268);
                msg = ResourceStrings.GetString(-99010207);
                msg += ResourceStrings.GetString(-99008843);
                msg += ResourceStrings.GetString(-99008928);
                break;
            // Step 11 only calls CloseRequest. The message below is then built from empty strings.
            case 11:
                CloseRequest();
                break;
        }
        // SetHints takes the right, left and main text in that order.
        SetHints(msgR, msgL, msg);
    }
}
/// <summary>
/// Lesson screen for the second solving stage. Steps 3 to 7 run the stage-2 solver.
/// </summary>
internal sealed class SolveStage2Step : StepSolverForm
{
    public SolveStage2Step(CubeRenderer2 core) : base(core, 8)
    {
        CurrentScreenType = typeof(SolveStage2Step);
    }
    /// <summary>
    /// Steps 1, 2 and 8 run no solver. Steps 3 to 7 follow stage 1's pattern with
    /// Stage2_PopulateMoveTracker and GetStageMoves(2).
    /// </summary>
    public override void PrepareStage()
    {
        switch (StepNumber)
        {
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
                Solver.Solver s = new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), MoveLog);
                s.Stage2_PopulateMoveTracker(Context.GetCube());
                MoveList = GetStageMoves(2);
                IsStageStarted = true;
                break;
        }
    }
    public override void LoadStageFile()
    {
        string resource_path = ActiveSession.GetResourcePath();
        // Step 1 loads from the resource root, and steps 2 to 6 load from the stage-2 save
        // subfolder. Steps 7 and 8 load nothing.
        string save_folder = ActiveSession.GetResourcePath() + ResourceStrings.GetString(-99006485);
        switch (StepNumber)
        {
            case 1:
                Context.GetCube().Load(resource_path + ResourceStrings.GetString(-98993445));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 2.3561945f;
                break;
            case 2:
                // Step 2 changes only the cube, leaving animation and yaw as they were.
                Context.GetCube().Load(save_folder + ResourceStrings.GetString(-99006472));
                break;
            case 3:
                Context.GetCube().Load(save_folder + ResourceStrings.GetString(-99006501));
                Context.GetSettings().SetAnimated(false);
                // 3.5342917 equals 9π/8 to float precision. The other yaws in this method are
                // 3π/4.
                ViewYaw = 3.5342917f;
                break;
            case 4:
                Context.GetCube().Load(save_folder + ResourceStrings.GetString(-99006660));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 2.3561945f;
                break;
            case 5:
                Context.GetCube().Load(save_folder + ResourceStrings.GetString(-99006719));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 2.3561945f;
                break;
            case 6:
                Context.GetCube().Load(save_folder + ResourceStrings.GetString(-99006622));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 2.3561945f;
                break;
        }
    }
    public override void ConfigureStage()
    {
        base.ConfigureStage();
        string msgL = string.Empty;
        string msgR = string.Empty;
        string msg  = string.Empty;
        Solver.Solver s = new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), MoveLog);
        
        if(IsStageStarted)
        {
            IsAutoPlaying = false;
        }
        else if (s.GetCurrentMode(Context.GetCube()) > 2)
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
                {
                    IsAutoPlaying = true;
                    IsInputLocked = true;
                    Context.GetSettings().SetControlMode(ControlMode.AccordingToISTL);
                    msgR = ResourceStrings.GetString(-99006649);
                    msgL = ResourceStrings.GetString(-99006636);
                    msg = ResourceStrings.GetString(-99007305);
                    break;
                }
            case 2:
                // Unlike step 2 of stage 1, this step forces auto-play on while still unlocking
                // input.
                IsAutoPlaying = true;
                IsInputLocked = false;
                // Steps 2 to 6 reuse stage 1's right-hand text ids for the same step numbers.
                msgR = ResourceStrings.GetString(-98993836);
                msg = ResourceStrings.GetString(-99007089);
                break;
            case 3:
                {
                    IsInputLocked = false;
                    msgR = ResourceStrings.GetString(-98992491);
                    msg = ResourceStrings.GetString(-99007194);
                    msg += ResourceStrings.GetString(-99007106);
                    msg += ResourceStrings.GetString(-99005697);
                    break;
                }
            case 4:
                {
                    IsInputLocked = false;
                    msgR = ResourceStrings.GetString(-98992382);
                    msg = ResourceStrings.GetString(-99005944);
                    msg += ResourceStrings.GetString(-99005882);
                    break;
                }
            case 5:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-99007626);
                msg = ResourceStrings.GetString(-99005469);
                msg += ResourceStrings.GetString(-99005481);
                msg += ResourceStrings.GetString(-99005583);
                msg += ResourceStrings.GetString(-99006326);
                break;
            case 6:
                {
                    IsInputLocked = false;
                    msgR = ResourceStrings.GetString(-99006425);
                    msg = ResourceStrings.GetString(-99006407);
                    msg += ResourceStrings.GetString(-99006399);
                    break;
                }
            case 7:
                {
                    // Like step 9 of stage 1, the last solver step locks input and uses the same
                    // right-hand text id.
                    IsAutoPlaying = true;
                    IsInputLocked = true;
                    msgR = ResourceStrings.GetString(-98992945);
                    msg = ResourceStrings.GetString(-99006014);
                    break;
                }
            case 8:
                // Marks stage 2 as finished on its summary step, before the lesson closes at step 9.
                CompleteStage(2);
                IsAutoPlaying = true;
                IsInputLocked = true;
                msgR = ResourceStrings.GetString(-98992681);
                msgL = ResourceStrings.GetString(-99004571);
                msg = ResourceStrings.GetString(-99004584);
                break;
            case 9:
                CloseRequest();
                break;
        }
        SetHints(msgR, msgL, msg);
    }
}
/// <summary>
/// Twenty-step tutorial. Step 20 calls CompleteTutorial, step 21 closes, and no step runs the
/// solver.
/// </summary>
internal sealed class TutorialStep : StepSolverForm
{
    public TutorialStep(CubeRenderer2 core) : base(core, 20)
    {
        CurrentScreenType = typeof(TutorialStep);
    }
    public override void LoadStageFile()
    {
        // file_name holds only the resource root, and each step appends its own name. Steps 2 to
        // 10 load one root file, steps 13 to 15 another, and steps 11, 12 and 16 a file from the
        // save subfolder. Steps 17 to 20 load nothing.
        string file_name = ActiveSession.GetResourcePath();
        string save_folder = ActiveSession.GetResourcePath() + ResourceStrings.GetString(-99008635);
        switch (StepNumber)
        {
            case 1:
                Context.GetCube().Load(file_name + ResourceStrings.GetString(-98993445));
                Context.GetSettings().SetAnimated(false);
                // Steps 1 to 4 use a straight-on view (yaw 0), and ConfigureStage resets the yaw to 0
                // again for these steps.
                ViewYaw = 0f;
                break;
            case 2:
                Context.GetCube().Load(file_name + ResourceStrings.GetString(-99008622));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 0f;
                break;
            case 3:
                Context.GetCube().Load(file_name + ResourceStrings.GetString(-99008622));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 0f;
                break;
            case 4:
                Context.GetCube().Load(file_name + ResourceStrings.GetString(-99008622));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 0f;
                break;
            case 5:
                Context.GetCube().Load(file_name + ResourceStrings.GetString(-99008622));
                // Steps 5 to 11 each pick a control mode as the file loads: AccordingToISTL,
                // AccordingToCube, AccordingToISTL1, VirtualCorners, Free twice, then
                // AccordingToISTL again. Later steps keep whatever mode is in effect. Steps 5 and
                // 6 leave the animation flag unchanged.
                Context.GetSettings().SetControlMode(ControlMode.AccordingToISTL);
                ViewYaw = 2.3561945f;
                break;
            case 6:
                Context.GetCube().Load(file_name + ResourceStrings.GetString(-99008622));
                Context.GetSettings().SetControlMode(ControlMode.AccordingToCube);
                ViewYaw = 2.3561945f;
                break;
            case 7:
                Context.GetCube().Load(file_name + ResourceStrings.GetString(-99008622));
                Context.GetSettings().SetAnimated(false);
                Context.GetSettings().SetControlMode(ControlMode.AccordingToISTL1);
                ViewYaw = 2.3561945f;
                break;
            case 8:
                Context.GetCube().Load(file_name + ResourceStrings.GetString(-99008622));
                Context.GetSettings().SetAnimated(false);
                Context.GetSettings().SetControlMode(ControlMode.VirtualCorners);
                ViewYaw = 2.3561945f;
                break;   
            case 9:
                Context.GetCube().Load(file_name + ResourceStrings.GetString(-99008622));
                Context.GetSettings().SetAnimated(false);
                Context.GetSettings().SetControlMode(ControlMode.Free);
                ViewYaw = 2.3561945f;
                break; 
            case 10:
                Context.GetCube().Load(file_name + ResourceStrings.GetString(-99008622));
                // Step 10 is the only place in this file that turns animation on, and step 11
                // turns it off again.
                Context.GetSettings().SetAnimated(true);
                Context.GetSettings().SetControlMode(ControlMode.Free);
                ViewYaw = 2.3561945f;
                break;
            case 11:
                Context.GetCube().Load(save_folder + ResourceStrings.GetString(-99008513));
                Context.GetSettings().SetControlMode(ControlMode.AccordingToISTL);
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 2.3561945f;
                break;
            case 12:
                Context.GetCube().Load(save_folder + ResourceStrings.GetString(-99008513));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 2.3561945f;
                break;
            case 13:
                Context.GetCube().Load(file_name + ResourceStrings.GetString(-99008527));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 2.3561945f;
                break;
            case 14:
                Context.GetCube().Load(file_name + ResourceStrings.GetString(-99008527));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 2.3561945f;
                break;
            case 15:
                Context.GetCube().Load(file_name + ResourceStrings.GetString(-99008527));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 2.3561945f;
                break;
            case 16:
                Context.GetCube().Load(save_folder + ResourceStrings.GetString(-99008513));
                Context.GetSettings().SetAnimated(false);
                ViewYaw = 2.3561945f;
                break;
        }
    }
    /// <summary>
    /// Left empty, so the tutorial never fills MoveList through this hook.
    /// </summary>
    public override void PrepareStage()
    {
    }
    public override void ConfigureStage()
    {
        // Auto-play is requested before the base call, and no step here sets it false. The stage
        // screens instead decide it after the base call.
        IsAutoPlaying = true;
        base.ConfigureStage();
        // Only steps 2 to 4 assign bm.
        Bitmap bm = null;
        string msg = string.Empty;
        string msgR = string.Empty;
        string msgL = string.Empty;

        switch (StepNumber)
        {
            case 1:
                {
                    // Step 1 locks input, selects AccordingToISTL and sets yaw 0.
                    Context.GetSettings().SetControlMode(ControlMode.AccordingToISTL);
                    IsInputLocked = true;
                    msgR = ResourceStrings.GetString(-98993482);
                    msgL = ResourceStrings.GetString(-99008548);
                    msgL += ResourceStrings.GetString(-99008711);
                    msg = ResourceStrings.GetString(-99008641);
                    ViewYaw = 0f;
                    break;
                }
            case 2:
                {
                    IsInputLocked = false;
                    msgR = ResourceStrings.GetString(-99016022);
                    msg = ResourceStrings.GetString(-99016003);
                    msg += ResourceStrings.GetString(-99015937);
                    msg += ResourceStrings.GetString(-99016143);
                    msg += ResourceStrings.GetString(-99016109);
                    // The picture is drawn straight onto the back buffer at the origin, then the
                    // bitmap is disposed.
                    bm = new Bitmap(Application.StartupPath + ResourceStrings.GetString(-99015707));
                    // The using blocks release the Graphics before the surface, and both before bm
                    // is disposed.
                    using (Surface s1 = Device.GetBackBuffer(0, 0, BackBufferType.Mono))
                    {
                        using (Graphics g = s1.GetGraphics())
                        {
                            g.DrawImage(bm, new Point(0, 0));
                        }
                    }
                    bm.Dispose();
                    // After each picture is drawn, the rotating side is set to null.
                    Context.SetRotatingSide(null);
                    ViewYaw = 0f;
                    break;
                }
            case 3:
                {
                    IsInputLocked = false;
                    msgR = ResourceStrings.GetString(-99015742);
                    msg = ResourceStrings.GetString(-99015892);
                    msg += ResourceStrings.GetString(-99016553);
                    // Steps 3 and 4 repeat step 2's drawing sequence with their own pictures and
                    // texts. The picture paths start from Application.StartupPath, not from the
                    // session resource path used for cube files.
                    bm = new Bitmap(Application.StartupPath + ResourceStrings.GetString(-99016672));
                    using (Surface s2 = Device.GetBackBuffer(0, 0, BackBufferType.Mono))
                    {
                        using (Graphics g = s2.GetGraphics())
                        {
                            g.DrawImage(bm, new Point(0, 0));
                        }
                    }
                    bm.Dispose();
                    Context.SetRotatingSide(null);
                    ViewYaw = 0f;
                    break;
                }
            case 4:
                {
                    IsInputLocked = false;
                    msgR = ResourceStrings.GetString(-99016704);
                    msg = ResourceStrings.GetString(-99016684);
                    msg += ResourceStrings.GetString(-99016272);
                    msg += ResourceStrings.GetString(-99016404);
                    bm = new Bitmap(Application.StartupPath + ResourceStrings.GetString(-99016366));
                    using (Surface s1 = Device.GetBackBuffer(0, 0, BackBufferType.Mono))
                    {
                        using (Graphics g = s1.GetGraphics())
                        {
                            g.DrawImage(bm, new Point(0, 0));
                        }
                    }
                    bm.Dispose();
                    Context.SetRotatingSide(null);
                    ViewYaw = 0f;
                    break;
                }
            case 5:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-99014987);
                msg = ResourceStrings.GetString(-99015037);
                msg += ResourceStrings.GetString(-99014957);
                msg += ResourceStrings.GetString(-99015071);
                msg += ResourceStrings.GetString(-99014749);
                break;
            case 6:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-99014766);
                msg = ResourceStrings.GetString(-99014660);
                msg += ResourceStrings.GetString(-99014910);
                break;
            case 7:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-99014818);
                msg = ResourceStrings.GetString(-99015506);
                msg += ResourceStrings.GetString(-99015450);
                break;
            case 8:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-99015620);
                msg = ResourceStrings.GetString(-99015669);
                msg += ResourceStrings.GetString(-99015554);
                break;
            case 9:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-99015171);
                msg = ResourceStrings.GetString(-99015226);
                msg += ResourceStrings.GetString(-99015321);
                break;
            case 10:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-99013972);
                msg = ResourceStrings.GetString(-99013953);
                msg += ResourceStrings.GetString(-99013939);
                break;
            case 11:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-99014041);
                msg = ResourceStrings.GetString(-99014030);
                // Steps 11 to 15 place numbered layers with SetLayerPositions. Steps 11 and 14 use
                // the same pair of placements, and step 15 places three layers.
                Context.SetLayerPositions(1, SidePosition.Right, FacePosition.TopCenter);
                Context.SetLayerPositions(2, SidePosition.Left, FacePosition.BottomCenter);
                break;
            case 12:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-99013687);
                msg = ResourceStrings.GetString(-99013676);
                msg += ResourceStrings.GetString(-99013766);
                Context.SetLayerPositions(1, SidePosition.Right, FacePosition.MiddleLeft);
                Context.SetLayerPositions(2, SidePosition.Middle, FacePosition.MiddleRight);
                break;
            case 13:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-99014473);
                msg = ResourceStrings.GetString(-99014527);
                Context.SetLayerPositions(1, SidePosition.Right, FacePosition.Center);
                break;
            case 14:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-99014631);
                msg = ResourceStrings.GetString(-99014555);
                Context.SetLayerPositions(1, SidePosition.Right, FacePosition.TopCenter);
                Context.SetLayerPositions(2, SidePosition.Left, FacePosition.BottomCenter);
                break;
            case 15:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-99014221);
                msg = ResourceStrings.GetString(-99014242);
                Context.SetLayerPositions(1, SidePosition.Right, FacePosition.TopLeft);
                Context.SetLayerPositions(2, SidePosition.Middle, FacePosition.TopRight);
                Context.SetLayerPositions(3, SidePosition.Left, FacePosition.BottomLeft);
                break;
            case 16:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-99014351);
                msg = ResourceStrings.GetString(-99014370);
                break;
            case 17:
                IsInputLocked = false;
                // Steps 16 to 18 keep input unlocked and only change the texts.
                msgR = ResourceStrings.GetString(-99013081);
                msg = ResourceStrings.GetString(-99013106);
                break;
            case 18:
                IsInputLocked = false;
                msgR = ResourceStrings.GetString(-99012665);
                msg = ResourceStrings.GetString(-99012654);
                break;
            case 19:
                // Step 19 locks input again and shares its right-hand text id with the final
                // solver steps of both stages.
                IsInputLocked = true;
                msgR = ResourceStrings.GetString(-98992945);
                msg = ResourceStrings.GetString(-99012738);
                break;
            case 20:
                // Ends the tutorial with CompleteTutorial instead of CompleteStage. No stage is marked
                // as done.
                CompleteTutorial();
                IsInputLocked = true;
                // These right and left text ids are the same ones used on stage 1's completion
                // step.
                msgR = ResourceStrings.GetString(-98992681);
                msgL = ResourceStrings.GetString(-98997268);
                msg = ResourceStrings.GetString(-99020105);
                break;
            case 21:
                // Step 21, one past the step count of 20, only closes.
                CloseRequest();
                break;
        }
        SetHints(msgR, msgL, msg);
    }
}
/// <summary>
/// One-step screen with no overrides, so its behaviour comes entirely from StepSolverForm.
/// </summary>
internal sealed class CompletionStep : StepSolverForm
{
    public CompletionStep(CubeRenderer2 core) : base(core, 1)
    {
        CurrentScreenType = typeof(CompletionStep);
    }
}
/// <summary>
/// Same shape as CompletionStep, differing only in the type it records in CurrentScreenType.
/// </summary>
internal sealed class ExitStep : StepSolverForm
{
    public ExitStep(CubeRenderer2 core) : base(core, 1)
    {
        CurrentScreenType = typeof(ExitStep);
    }
}
