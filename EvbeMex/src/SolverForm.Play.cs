using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RubixCube.Utils;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

/// <summary>
/// Free play: the flat map, a clockwise and a counter-clockwise button for each side, and the game
/// buttons.
/// </summary>
internal partial class SolverForm {
    /// <summary>
    /// The sides in the order of the map and of the rows of turn buttons.
    /// </summary>
    private static readonly SidePosition[] buttonSides = {
        SidePosition.Up, SidePosition.Left, SidePosition.Front, SidePosition.Right, SidePosition.Back, SidePosition.Down };

    /// <summary>
    /// The side lit on the map for each solver mode (1 to 7, 8 = solved): the first layer, then
    /// none for the middle layer, then the last layer.
    /// </summary>
    private static readonly SidePosition?[] solvingSides = {
        null, SidePosition.Up, SidePosition.Up, null, SidePosition.Down, SidePosition.Down, SidePosition.Down, SidePosition.Down, null };

    private readonly Rectangle[] clockwiseButtons = new Rectangle[6];
    private readonly Rectangle[] counterClockwiseButtons = new Rectangle[6];
    private readonly bool[] clockwiseHover = new bool[6];
    private readonly bool[] counterClockwiseHover = new bool[6];
    private readonly Random random = new Random();

    private void SetupView() {
        int size = 90;
        upSide = new Rectangle(490, 40, size, size);
        // The renderer places RIGHT at -X, so seen from the front it lies left of the front side.
        rightSide = new Rectangle(400, 130, size, size);
        frontSide = new Rectangle(490, 130, size, size);
        leftSide = new Rectangle(580, 130, size, size);
        backSide = new Rectangle(670, 130, size, size);
        downSide = new Rectangle(490, 220, size, size);
        for (int i = 0; i < 6; i++) {
            clockwiseButtons[i] = new Rectangle(440, 330 + i * 33, 140, 28);
            counterClockwiseButtons[i] = new Rectangle(590, 330 + i * 33, 140, 28);
        }
        solveStageButton = new Rectangle(30, 60, 200, 35);
        scrambleButton = new Rectangle(30, 105, 200, 35);
        statusBounds = new Rectangle(30, 440, 360, 25);
        moveCountBounds = new Rectangle(30, 470, 360, 25);
    }

    protected override void SetupButtons() {
        Rectangle[] bounds = new Rectangle[6];
        for (int i = 0; i < 6; i++)
            bounds[i] = new Rectangle(30 + i * 125, 545, 110, 35);
        PauseButtonBounds = bounds[0];
        SolveButtonBounds = bounds[1];
        ResetButtonBounds = bounds[2];
        HelpButtonBounds = bounds[3];
        UndoButtonBounds = bounds[4];
        ExitButtonBounds = bounds[5];
    }

    /// <summary>
    /// Applies the moves at once; a scramble is not counted and is not undone.
    /// </summary>
    protected void ScrambleCube(int moves) {
        foreach (Solver.Move move in Solver.Scrambler.GetRandomMoveList(moves)) {
            if (move.Direction == RotateDirection.CLOCKWISE)
                Context.GetCube().RotateSideClockwise(move.Side);
            else
                Context.GetCube().RotateSideAntiClockwise(move.Side);
        }
    }

    protected void ScrambleOnce() {
        QueueMove(Solver.Scrambler.GetRandomMoveList(1)[0]);
    }

    protected List<Solver.Move> GetStageMoves(int stage) {
        return MoveLog.GetMoves();
    }

    /// <summary>
    /// Plays the next listed move once no side is turning; an empty list ends the stage.
    /// </summary>
    protected void PlayNextMove() {
        if (MoveList == null || Context.GetRotatingSide().HasValue)
            return;
        if (MoveList.Count == 0) {
            IsStageStarted = false;
            return;
        }
        Solver.Move move = MoveList[0];
        MoveList.RemoveAt(0);
        QueueMove(move);
    }

    /// <summary>
    /// Starts the frame and draws what free play and the lessons share: the map, the turn buttons
    /// and the 3D cube, which also drives a turn in progress.
    /// </summary>
    protected void DrawCubeScreen() {
        if (Device == null)
            return;
        BeginScene();
        DrawBackground();
        int mode = new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), new Solver.MoveTracker()).GetCurrentMode(Context.GetCube());
        using (Surface surface = Device.GetBackBuffer(0, 0, BackBufferType.Mono))
        using (Graphics g = surface.GetGraphics()) {
            new CubeRenderer().DrawHighlightedCube(g, Context.GetCube(), upSide, leftSide, frontSide, rightSide, backSide, downSide, solvingSides[mode]);
            for (int i = 0; i < 6; i++) {
                Color colour = ColorHelper.GetColour(Context.GetCube().GetSide(buttonSides[i]).GetFace(FacePosition.Centre).Colour);
                using (Brush brush = new SolidBrush(colour)) g.FillRectangle(brush, 400, clockwiseButtons[i].Y, 28, 28);
            }
        }
        for (int i = 0; i < 6; i++) {
            DrawButton(clockwiseButtons[i], ResourceStrings.GetString(-99019478), Color.White, clockwiseHover[i] ? Color.SlateBlue : Color.DarkSlateBlue, CaptionFont);
            DrawButton(counterClockwiseButtons[i], ResourceStrings.GetString(-99019518), Color.White, counterClockwiseHover[i] ? Color.SlateBlue : Color.DarkSlateBlue, CaptionFont);
        }
        Device.Transform.World = Matrix.RotationZ(cubeRotationZ) * Matrix.RotationX(cubeRotationX) * Matrix.RotationY(ViewYaw) * Matrix.RotationX(ViewPitch) * Matrix.Translation(-3f, 0, 0);
        Context.Draw(Device);
        DrawControls();
    }

    /// <summary>
    /// Free play's own buttons, status and move count; it plays a listed stage or solution.
    /// </summary>
    protected virtual void DrawControls() {
        DrawButton(solveStageButton, ResourceStrings.GetString(-99019398), Color.White, mouseIsInSolveStageButton ? Color.MediumPurple : Color.BlueViolet, SubtitleFont);
        DrawButton(scrambleButton, ResourceStrings.GetString(-99019438), Color.White, mouseIsInScrambleButton ? Color.MediumPurple : Color.BlueViolet, SubtitleFont);
        string status = Context.GetCube().IsCubeBroken ? ActiveSession.GetBrokenStatusText() : ActiveSession.GetStatusText();
        SubtitleFont.DrawText(null, status, statusBounds, DrawTextFormat.Left, Color.White);
        SubtitleFont.DrawText(null, ResourceStrings.GetString(-99018102) + ActiveSession.GetCounter() + "   " + ActiveSession.GetTimer().Elapsed.ToString(@"mm\:ss"), moveCountBounds, DrawTextFormat.Left, Color.White);
        DrawGameButtons();
        PlayNextMove();
    }

    protected void ClickClockwiseButtons(MouseEventArgs e) {
        for (int i = 0; i < 6; i++)
            if (clockwiseButtons[i].Contains(e.Location))
                QueueMove(new Solver.Move(buttonSides[i], RotateDirection.CLOCKWISE));
    }

    protected void ClickCounterClockwiseButtons(MouseEventArgs e) {
        for (int i = 0; i < 6; i++)
            if (counterClockwiseButtons[i].Contains(e.Location))
                QueueMove(new Solver.Move(buttonSides[i], RotateDirection.COUNTER_CLOCKWISE));
    }

    protected void FindClockwiseButtonHits(MouseEventArgs e) {
        for (int i = 0; i < 6; i++)
            clockwiseHover[i] = clockwiseButtons[i].Contains(e.Location);
    }

    protected void FindCounterClockwiseButtonHits(MouseEventArgs e) {
        for (int i = 0; i < 6; i++)
            counterClockwiseHover[i] = counterClockwiseButtons[i].Contains(e.Location);
    }
}
