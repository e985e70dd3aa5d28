/*
 * Shared base for the cube screens: it starts Direct3D from the session settings and builds the
 * common fonts, buttons and the renderer's vertex buffer. It then handles a toolbar of register,
 * setup, pause, exit, reset, help, solve and undo buttons. Clicks are dispatched by testing the
 * button rectangles in a fixed order, and the first hit wins. A mouse move clears every hover flag
 * and then sets at most one. To leave a screen, the form stores the next screen type in the
 * settings and closes, and whatever opens forms reads that value afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Font = Microsoft.DirectX.Direct3D.Font;

/// <summary>
/// The base form shared by the cube screens.
/// </summary>
internal partial class GameFormBase : Form {
    /// <summary>
    /// Created fresh for each form; derived screens hand it to their solvers, so solution and stage
    /// moves collect in this one log.
    /// </summary>
    protected Solver.MoveTracker MoveLog;
    protected List<Solver.Move> MoveList;
    protected bool IsReady;

    protected Font TitleFont;
    protected Font SmallBoldFont;
    protected Font HeadingFont;
    protected Font SubtitleFont;
    protected Font CaptionFont;

    /// <summary>
    /// Renderer passed in by the caller; it is also where the settings, the cube and the vertex
    /// buffer are reached.
    /// </summary>
    protected CubeRenderer2 Context;
    /// <summary>
    /// While set, clicks and hover on reset, solve and undo are ignored; register, setup, pause, help
    /// and exit still respond.
    /// </summary>
    protected bool IsLocked;

    protected Rectangle PauseButtonBounds;
    /// <summary>
    /// Private, unlike the other hover flags, so derived forms cannot read it.
    /// </summary>
    private bool isPauseHovered;
    /// <summary>
    /// The same settings object as Context.GetSettings(), cached once in the constructor.
    /// </summary>
    protected AppSettings ActiveSession;

    protected Rectangle SolveButtonBounds;
    protected Rectangle ResetButtonBounds;
    protected Rectangle HelpButtonBounds;
    protected Rectangle UndoButtonBounds;
    protected Rectangle ExitButtonBounds;
    protected Rectangle RegisterButtonBounds;
    protected Rectangle SetupButtonBounds;

    protected bool IsRegisterHovered;
    protected bool IsSetupHovered;
    protected bool IsSolveHovered;
    protected bool IsResetHovered;
    protected bool IsHelpHovered;
    protected bool IsUndoHovered;
    protected bool IsExitHovered;

    protected Device Device;

    /// <summary>
    /// Default screen type; each derived constructor overwrites it with its own type.
    /// </summary>
    protected Type CurrentScreenType = typeof(PauseMenuScreen);
    /// <summary>
    /// Default view size of 800 by 600.
    /// </summary>
    protected int ViewWidth = 800;
    protected int ViewHeight = 600;

    /// <summary>
    /// Leaves every field at its default, with no device, fonts, buttons or settings; the working
    /// path is the constructor that takes a renderer.
    /// </summary>
    public GameFormBase() {
    }

    protected GameFormBase(CubeRenderer2 context) {
        // If graphics start-up fails, the constructor stops here, and Context, ActiveSession,
        // MoveLog, the fonts and the buttons stay unset.
        if (!InitializeGraphics(context.GetSettings()))
            return;

        // The icon path is the application's start-up folder joined with a resource string.
        Icon = new Icon(Application.StartupPath + ResourceStrings.GetString(-98995628));

        this.Context = context;
        // The renderer hands on the session settings; the next form marks which screen to go to
        // when this one closes.
        ActiveSession = context.GetSettings();
        ActiveSession.SetNextForm(typeof(PauseMenuScreen));
        MoveLog = new Solver.MoveTracker();

        // Every font is built on the device, so fonts can only be created after InitializeGraphics
        // has succeeded.
        CaptionFont = new Font(
            Device,                             // The Direct3D device
            12,                                 // Height of the font
            8,                                  // Width of the font
            FontWeight.Light,
            0,                                  // We don't need any mipmaps
            false,                              // No italics
            CharacterSet.Default,               // The characterset
            Precision.Default,                  // Precision
            FontQuality.Default,                // Quality
            PitchAndFamily.DefaultPitch,        // PitchAndFamily
            string.Empty);                      // Font facename

        HeadingFont = new Font(
            Device,
            30,
            26,
            FontWeight.Normal,
            0,
            false,
            CharacterSet.Default,
            Precision.Default,
            FontQuality.Default,
            PitchAndFamily.DefaultPitch,
            string.Empty);

        SubtitleFont = new Font(
            Device,
            22,
            12,
            FontWeight.Light,
            0,
            false,
            CharacterSet.Default,
            Precision.Default,
            FontQuality.Default,
            PitchAndFamily.DefaultPitch,
            string.Empty);

        TitleFont = new Font(
            Device,
            45,
            45,
            FontWeight.Heavy,
            0,
            false,
            CharacterSet.Default,
            Precision.Default,
            FontQuality.Default,
            PitchAndFamily.DefaultPitch,
            string.Empty);

        SmallBoldFont = new Font(
            Device,
            13,
            10,
            FontWeight.Heavy,
            0,
            false,
            CharacterSet.Default,
            Precision.Default,
            FontQuality.Default,
            PitchAndFamily.DefaultPitch,
            string.Empty);

        SetupButtons();

        // The renderer's buffer includes normals, so the cube can be shaded when it is drawn with
        // lighting on, as CubeEditorForm does.
        Context.SetVertexBuffer(new VertexBuffer(
            typeof(CustomVertex.PositionNormalColored),   // The type of custom vertex that we're going to use
            4,                                            // We are going to draw with 4 vertices
            Device,
            Usage.None,
            VertexFormats.Position |
            VertexFormats.Normal |
            VertexFormats.Diffuse,
            Pool.Managed));
    }

    /// <summary>
    /// No call to base.OnMouseClick, so MouseClick event handlers on these forms are not raised.
    /// The rectangles are tested from register down to undo, and only the first match acts.
    /// </summary>
    protected override void OnMouseClick(MouseEventArgs e) {
        if (RegisterButtonBounds.Contains(e.Location)) {
            // Register and setup both set the next screen type and close this form, leaving the
            // switch to whoever opens the next form.
            Context.GetSettings().SetNextForm(typeof(AboutForm2));
            // The next screen type is set before Close, so it is already stored when the form
            // closes.
            this.Close();
        } else if (SetupButtonBounds.Contains(e.Location)) {
            Context.GetSettings().SetNextForm(typeof(SetupForm));
            this.Close();
        } else if (PauseButtonBounds.Contains(e.Location)) {
            // Pause flips the ready flag and returns, so none of the branches below are tried.
            Context.GetSettings().SetReady(!Context.GetSettings().GetReady());
            UpdatePause();
            return;
        } else if (ExitButtonBounds.Contains(e.Location)) {
            ExitScreen();
        } else if (ResetButtonBounds.Contains(e.Location) && !IsLocked) {
            // The inner toggle only runs when the flag is true, so it always clears it: ready true
            // becomes SetReady(false), followed by UpdatePause. Help and solve do the same.
            if (Context.GetSettings().GetReady()) {
                Context.GetSettings().SetReady(!Context.GetSettings().GetReady());
                UpdatePause();
            }

            ResetCube();
        } else if (HelpButtonBounds.Contains(e.Location)) {
            if (Context.GetSettings().GetReady()) {
                Context.GetSettings().SetReady(!Context.GetSettings().GetReady());
                UpdatePause();
            }

            // Process.Start opens the help page string through the shell.
            Process.Start(Context.GetSettings().GetHelpPage());
        } else if (SolveButtonBounds.Contains(e.Location) && !IsLocked) {
            if (Context.GetSettings().GetReady()) {
                Context.GetSettings().SetReady(!Context.GetSettings().GetReady());
                UpdatePause();
            }

            ShowSolver();
        } else if (UndoButtonBounds.Contains(e.Location) && !IsLocked) {
            // Undo leaves the ready flag as it is, unlike reset, help and solve.
            UndoMove();
        }
    }

    protected override void OnMouseMove(MouseEventArgs e) {
        // Clearing every flag first means at most one button shows as hovered after the move.
        IsHelpHovered = IsResetHovered =
            IsExitHovered = IsSolveHovered =
            IsUndoHovered = isPauseHovered =
            IsRegisterHovered = IsSetupHovered = false;

        if (RegisterButtonBounds.Contains(e.Location)) {
            IsRegisterHovered = true;
            return;
        } else if (SetupButtonBounds.Contains(e.Location)) {
            IsSetupHovered = true;
            return;
        } else if (PauseButtonBounds.Contains(e.Location)) {
            isPauseHovered = true;
            return;
        } else if (HelpButtonBounds.Contains(e.Location)) {
            IsHelpHovered = true;
            return;
        } else if (ResetButtonBounds.Contains(e.Location) && !IsLocked) {
            IsResetHovered = true;
            return;
        } else if (ExitButtonBounds.Contains(e.Location)) {
            IsExitHovered = true;
            return;
        } else if (SolveButtonBounds.Contains(e.Location) && !IsLocked) {
            IsSolveHovered = true;
            return;
        } else if (UndoButtonBounds.Contains(e.Location) && !IsLocked) {
            IsUndoHovered = true;
        }
    }

    /// <summary>
    /// Empty override with no base call, so the KeyUp event is not raised for this form or for
    /// subclasses that don't override it.
    /// </summary>
    protected override void OnKeyUp(KeyEventArgs e) {
    }
}
