using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using RubixCube.Utils;
using Font = Microsoft.DirectX.Direct3D.Font;

internal partial class StepSolverForm : SolverForm
{
    private Rectangle movesPanelBounds;
    private Rectangle allMovesBounds;
    private Rectangle nextMoveBounds;

    private bool hasStarted;
    private bool hasFinished;

    protected bool IsAutoPlaying;
    protected int StepLimit;
    protected bool IsInputLocked;

    private Rectangle nextStepBounds;
    private Rectangle prevStepBounds;

    bool mouseIsInNextStepBounds = false;
    bool mouseIsInPrevStepBounds = false;

    protected Font StepFont;
    protected Font DetailFont;

    protected Rectangle StepCounterBounds;

    private Stopwatch watch = new Stopwatch();

    protected int StepNumber = 1;
    protected bool IsRefreshPending = true;

    /// <summary>
    /// Passes true to the base, so this form counts as shuffled.
    /// </summary>
    public StepSolverForm(CubeRenderer2 context, int stepLimit)
        : base(context, true)
    {
        HeadingFont = new Font(
            Device,                             // The Direct3D device
            45,                                 // Height of the font (in this case 45 pixels)
            32,                                 // Width of the font (in this case, 32)
            FontWeight.Heavy,                   // Heavy weight
            0,                                  // We don't need any mipmaps
            false,                              // No italics
            CharacterSet.Default,               // The characterset
            Precision.Default,                  // Precision
            FontQuality.Default,                // Quality
            PitchAndFamily.DefaultPitch,        // PitchAndFamily
            string.Empty);                      // Font facename

        StepFont = new Font(
            Device,                             // The Direct3D device
            20,                                 // Height of the font (in this case 20 pixels)
            10,                                 // Width of the font (in this case, 10)
            FontWeight.Heavy,                   // Heavy weight
            0,                                  // We don't need any mipmaps
            false,                              // No italics
            CharacterSet.Default,               // The characterset
            Precision.Default,                  // Precision
            FontQuality.Default,                // Quality
            PitchAndFamily.DefaultPitch,        // PitchAndFamily
            string.Empty);                      // Font facename

        DetailFont = new Font(
            Device,                             // The Direct3D device
            10,                                 // Height of the font (in this case 10 pixels)
            7,                                  // Width of the font (in this case, 7)
            FontWeight.Light,                   // Light weight
            0,                                  // We don't need any mipmaps
            false,                              // No italics
            CharacterSet.Default,               // The characterset
            Precision.String,                   // Precision
            FontQuality.AntiAliased,            // Antialiased text
            PitchAndFamily.DefaultPitch,        // PitchAndFamily
            string.Empty);                      // Font facename

        StepNumber = 1;            

        StepLimit = stepLimit;

        // Each move button is 35 pixels tall: all moves at the bottom of the 120x80 box at (70,150),
        // spanning y 195 to 230, next move at the top, spanning y 150 to 185.
        int offset = 35;

        movesPanelBounds = new Rectangle(new Point(70, 150), new Size(120, 80));
        allMovesBounds = new Rectangle(new Point(movesPanelBounds.X, movesPanelBounds.Bottom - offset), new Size(movesPanelBounds.Width, offset));
        nextMoveBounds = new Rectangle(new Point(movesPanelBounds.X, movesPanelBounds.Top), new Size(movesPanelBounds.Width, offset));
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        // Projection and the cube screen are set up before the device null check, so they run even
        // with no device.
        SetupPerspectiveProjection();
        DrawCubeScreen();
            
        if (Device == null)
            return;

        // A pending refresh clears hover, empties the move log and ends any running stage before
        // the new step is built.
        if (IsRefreshPending)
        {
            mouseIsInNextStepBounds = false;
            mouseIsInPrevStepBounds = false;

            MoveLog.NewMoveList();
            IsStageStarted = false;

            PrepareStep();
        }

        DrawStep();

        EndScene();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        switch (e.KeyCode)
        {
        case Keys.Escape:
            ExitScreen();
            break;
        case Keys.S:
            // Only Shift+Alt+S skips a step; plain S falls through to the base and tilts the cube.
            if (e.Modifiers == (Keys.Shift | Keys.Alt))
            {
                IsRefreshPending = true;
                StepNumber++;
            }
            break;
        }

        // The base handler runs after this switch, so Escape calls ExitScreen twice.
        base.OnKeyDown(e);
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
        // All three layer positions are cleared on every click, before any button test.
        Context.SetLayerPositions(1, null, null);
        Context.SetLayerPositions(2, null, null);
        Context.SetLayerPositions(3, null, null);

        if (!IsInputLocked)
        {
            ClickCounterClockwiseButtons(e);
            ClickClockwiseButtons(e);
            ClickStepCounter(e);
            ClickMoveButtons(e);
        }

        if (nextStepBounds.Contains(e.Location))
        {
            IsRefreshPending = true;
            StepNumber++;
        }
        else if (prevStepBounds.Contains(e.Location))
        {
            // Going back from step 1 exits; the count then falls to 0 and is clamped to 1 below.
            if (StepNumber == 1)
                ExitScreen();

            IsRefreshPending = true;
            StepNumber--;
        }

        if (StepNumber < 1)
            StepNumber = 1;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        // Hover is cleared for next and previous only after the input-locked hit tests, so those
        // two work even when locked.
        if (!IsInputLocked)
        {
            FindStepButtonHits(e);
            FindCounterClockwiseButtonHits(e);
            FindClockwiseButtonHits(e);
            FindMoveButtonHits(e);
        }

        mouseIsInNextStepBounds = false;
        mouseIsInPrevStepBounds = false;

        if (nextStepBounds.Contains(e.Location))
        {
            mouseIsInNextStepBounds = true;
            return;
        }
        else if (prevStepBounds.Contains(e.Location))
        {
            mouseIsInPrevStepBounds = true;
        }
    }
}
