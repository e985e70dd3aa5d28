/*
 * Main solving screen. The constructor starts the session timer, scrambles the cube unless the
 * caller says it is already shuffled, and runs the full solver once. That run fills MoveLog and
 * marks the cube broken when no solution is found. A click on the solve-stage button asks a fresh
 * solver which of seven stages the cube is in and loads that stage's moves into MoveLog and
 * MoveList. Keys turn the view or the cube in steps of π/32 and trigger scramble, animation
 * toggle, undo and exit.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using RubixCube;
using RubixCube.Utils;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Font = Microsoft.DirectX.Direct3D.Font;

/// <summary>
/// A base class that handles rotation of the cube.
/// </summary>
internal partial class SolverForm : GameFormBase {
    /// <summary>
    /// True when the cube is shuffled already, so the constructor does not scramble it.
    /// </summary>
    private bool hasShuffled;
    /// <summary>
    /// Set once a stage's moves are loaded, and it blocks the solve-stage button until cleared;
    /// StepSolverForm clears it whenever it refreshes a step.
    /// </summary>
    protected bool IsStageStarted;

    private Rectangle upSide;
    private Rectangle rightSide;
    private Rectangle frontSide;
    private Rectangle backSide;
    private Rectangle leftSide;
    private Rectangle downSide;
    /// <summary>
    /// This screen's own buttons, hit-tested in both OnMouseClick and OnMouseMove.
    /// </summary>
    private Rectangle solveStageButton;
    private Rectangle scrambleButton;
    private Rectangle statusBounds;
    private Rectangle moveCountBounds;

    private bool mouseIsInStatusBounds;
    private bool mouseIsInMoveCountBounds;
    private bool mouseIsInSolveStageButton;
    private bool mouseIsInScrambleButton;

    private VertexBuffer verticesSmall;

    private Font largeFont;
    private Font smallFont;

    private SidePosition? rotatingSide = null;

    // Position of the cube.
    protected float ViewPitch = -(float)Math.PI / 8;
    protected float ViewYaw = (float)Math.PI / 4;

    /// <summary>
    /// The cube's own tilt, kept apart from the view angles. W and S change X, and A and D change
    /// Z. The start values match the view pitch and yaw.
    /// </summary>
    private float cubeRotationX = -(float)Math.PI / 8;
    private float cubeRotationZ = (float)Math.PI / 4;

    public SolverForm(CubeRenderer2 context, bool hasShuffled) : base(context) {
        this.Text = ResourceStrings.GetString(-98995988);

        SetupView();
        // The timer starts when the form is built, and any key press stops it in OnKeyDown.
        ActiveSession.GetTimer().Start();
        ActiveSession.SetNextForm(typeof(PauseMenuScreen));

        CurrentScreenType = typeof(SolverForm);
        this.hasShuffled = hasShuffled;

        verticesSmall = new VertexBuffer(
            typeof(CustomVertex.PositionColored),   // The type of custom vertex that we're going to use
            4,                                      // We are going to draw with 4 vertices
            Device,
            Usage.None,
            VertexFormats.Position |
            VertexFormats.Diffuse,      // Color
            Pool.Managed);

        largeFont = new Font(
            Device,                             // The Direct3D device
            15,                                 // Height of the font
            10,                                 // Width of the font
            FontWeight.Heavy,
            0,                                  // We don't need any mipmaps
            false,                              // No italics
            CharacterSet.Default,               // The characterset
            Precision.Default,                  // Precision
            FontQuality.Default,                // Quality
            PitchAndFamily.DefaultPitch,        // PitchAndFamily
            string.Empty);                      // Font facename

        smallFont = new Font(
            Device,                             // The Direct3D device
            7,                                  // Height of the font
            5,                                  // Width of the font
            FontWeight.Light,
            0,                                  // We don't need any mipmaps
            false,                              // No italics
            CharacterSet.Default,               // The characterset
            Precision.Default,                  // Precision
            FontQuality.Default,                // Quality
            PitchAndFamily.DefaultPitch,        // PitchAndFamily
            string.Empty);                      // Font facename

        this.SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);

        // Scramble it
        if (!hasShuffled)
            ScrambleCube(10);

        // The solver writes into the form's MoveLog, so the count read after Solve reflects this
        // run; the constructor scrambles with 10 and the scramble button with 20.
        Solver.Solver solver = new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), MoveLog);

        // The flag is set both ways, so a stale value is always overwritten. A broken cube
        // disables the solve-stage button, and CubeEditorForm shows a message for it.
        if (!solver.Solve(Context.GetCube(), ActiveSession.GetFrameRate())) {
            Context.GetCube().IsCubeBroken = true;
        } else {
            Context.GetCube().IsCubeBroken = false;
        }

        // The number of moves MoveLog holds after the full solve is stored as the phase.
        ActiveSession.SetPhase(MoveLog.GetMoveCount());
    }

    /// <summary>
    /// The toolbar is handled first; even if the base closes the form, the rest of this method
    /// still runs for the same click.
    /// </summary>
    protected override void OnMouseClick(MouseEventArgs e) {
        base.OnMouseClick(e);

        if (scrambleButton.Contains(e.Location) && !IsLocked) {
            ScrambleCube(20);
        } else if (solveStageButton.Contains(e.Location) && !IsLocked && !IsStageStarted && !Context.GetCube().IsCubeBroken) {
            // Unpausing happens before the mode check, so it takes effect even when no stage is
            // loaded.
            Context.GetSettings().SetPaused(false);

            Solver.Solver iSolver = new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), MoveLog);

            // Modes 1 to 7 each start a new move list, fill it with that stage's moves and copy
            // them into MoveList; mode 3, for example, loads the stage 3 moves. Any other value
            // loads nothing, and IsStageStarted stays false.
            switch (iSolver.GetCurrentMode(Context.GetCube())) {
            case 1:
                MoveLog.NewMoveList();
                iSolver.Stage1_PopulateMoveTracker(Context.GetCube());
                MoveList = GetStageMoves(1);
                IsStageStarted = true;
                break;
            case 2:
                MoveLog.NewMoveList();
                iSolver.Stage2_PopulateMoveTracker(Context.GetCube());
                MoveList = GetStageMoves(2);
                IsStageStarted = true;
                break;
            case 3:
                MoveLog.NewMoveList();
                iSolver.Stage3_PopulateMoveTracker(Context.GetCube());
                MoveList = GetStageMoves(3);
                IsStageStarted = true;
                break;
            case 4:
                MoveLog.NewMoveList();
                iSolver.Stage4_PopulateMoveTracker(Context.GetCube());
                MoveList = GetStageMoves(4);
                IsStageStarted = true;
                break;
            case 5:
                MoveLog.NewMoveList();
                iSolver.Stage5_PopulateMoveTracker(Context.GetCube());
                MoveList = GetStageMoves(5);
                IsStageStarted = true;
                break;
            case 6:
                MoveLog.NewMoveList();
                iSolver.Stage6_PopulateMoveTracker(Context.GetCube());
                MoveList = GetStageMoves(6);
                IsStageStarted = true;
                break;
            case 7:
                MoveLog.NewMoveList();
                iSolver.Stage7_PopulateMoveTracker(Context.GetCube());
                MoveList = GetStageMoves(7);
                IsStageStarted = true;
                break;
            }
        }

        // Clockwise buttons respond even while locked; counter-clockwise ones only when unlocked.
        ClickClockwiseButtons(e);

        if (!IsLocked)
            ClickCounterClockwiseButtons(e);
    }

    protected override void OnMouseMove(MouseEventArgs e) {
        base.OnMouseMove(e);

        // Both flags are cleared first, and solve-stage is tested before scramble, so if the
        // rectangles overlap only solve-stage shows as hovered.
        mouseIsInSolveStageButton = false;
        mouseIsInScrambleButton = false;

        if (solveStageButton.Contains(e.Location))
            mouseIsInSolveStageButton = true;
        else if (scrambleButton.Contains(e.Location))
            mouseIsInScrambleButton = true;

        // The same lock rule as clicks: clockwise hover always, counter-clockwise only when
        // unlocked.
        FindClockwiseButtonHits(e);

        if (!IsLocked)
            FindCounterClockwiseButtonHits(e);
    }

    protected override void OnKeyDown(KeyEventArgs e) {
        base.OnKeyDown(e);

        // Any key stops the timer, arrow keys included.
        ActiveSession.GetTimer().Stop();
            
        Solver.Solver iSolver = new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), MoveLog);
            
        // Each step is π/32, about 5.6 degrees, so 16 presses of Right turn the view yaw by a
        // quarter turn.
        switch (e.KeyCode) {
        case Keys.Left:
            ViewYaw -= (float)Math.PI / 32;
            break;
        case Keys.Right:
            ViewYaw += (float)Math.PI / 32;
            break;
        case Keys.Up:
            ViewPitch += (float)Math.PI / 32;
            break;
        case Keys.Down:
            ViewPitch -= (float)Math.PI / 32;
            break;
        case Keys.A:
            cubeRotationZ -= (float)Math.PI / 32;
            break;
        case Keys.D:
            cubeRotationZ += (float)Math.PI / 32;
            break;
        case Keys.W:
            cubeRotationX += (float)Math.PI / 32;
            break;
        case Keys.S:
            cubeRotationX -= (float)Math.PI / 32;
            break;
        case Keys.B:
            ScrambleOnce();
            break;
        case Keys.V:
            // V flips the session's animation setting on each press.
            ActiveSession.SetAnimated(!ActiveSession.GetAnimated());
            break;
        case Keys.O:
            // O undoes even while locked, unlike the undo button in the base form.
            UndoMove();
            break;
        case Keys.Escape:
            ExitScreen();
            break;
        }

        Context.GetRotatingSide();
    }

    /// <summary>
    /// No device check here, unlike CubeEditorForm; EndScene sits in finally, so it runs even if
    /// drawing throws.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e) {
        try {
            SetupPerspectiveProjection();
            DrawCubeScreen();
        } finally {
            EndScene();
        }
    }
}
