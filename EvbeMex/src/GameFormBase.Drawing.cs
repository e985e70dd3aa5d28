using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Font = Microsoft.DirectX.Direct3D.Font;

/// <summary>
/// The frame, the shared buttons and the turn queue of the cube screens.
/// </summary>
internal partial class GameFormBase {
    /// <summary>
    /// Turns made through QueueMove, newest last, so UndoMove can reverse them in order.
    /// </summary>
    private readonly Stack<Solver.Move> playedMoves = new Stack<Solver.Move>();

    protected bool InitializeGraphics(AppSettings settings) {
        ClientSize = new Size(ViewWidth, ViewHeight);
        PresentParameters presentParams = new PresentParameters();
        presentParams.Windowed = true;
        presentParams.SwapEffect = SwapEffect.Discard;
        Device = new Device(0, DeviceType.Hardware, this, CreateFlags.SoftwareVertexProcessing, presentParams);
        return true;
    }

    /// <summary>
    /// Only the cube screens have the game buttons; the others leave their bounds empty.
    /// </summary>
    protected virtual void SetupButtons() {
    }

    protected override void OnActivated(EventArgs e) {
        base.OnActivated(e);
        OnActivationChanged(true);
    }

    protected override void OnDeactivate(EventArgs e) {
        base.OnDeactivate(e);
        OnActivationChanged(false);
    }

    protected virtual void OnActivationChanged(bool active) {
    }

    /// <summary>
    /// The ready flag is the pause state: the session clock stops while it is set.
    /// </summary>
    protected void UpdatePause() {
        if (ActiveSession.GetReady())
            ActiveSession.GetTimer().Stop();
        else
            ActiveSession.GetTimer().Start();
    }

    protected void ExitScreen() {
        CloseRequest();
    }

    /// <summary>
    /// Closes the screen; the loop in Program opens the screen the settings name as next.
    /// </summary>
    protected void CloseRequest() {
        Close();
    }

    protected void ResetCube() {
        Context.SetRotatingSide(null);
        Context.SetCube(new RubixCube.Cube());
        ActiveSession.SetCounter(0);
        playedMoves.Clear();
        MoveList = null;
    }

    /// <summary>
    /// Queues the whole solution; nothing is queued for a cube that cannot be solved.
    /// </summary>
    protected void ShowSolver() {
        MoveLog.NewMoveList();
        if (new Solver.Solver(ActiveSession.GetSolverCachePath(), ActiveSession.GetSolverDataPath(), MoveLog).Solve(Context.GetCube(), ActiveSession.GetFrameRate()))
            MoveList = MoveLog.GetMoves();
    }

    protected void UndoMove() {
        if (playedMoves.Count == 0)
            return;
        Solver.Move move = playedMoves.Pop();
        PlayMove(new Solver.Move(move.Side, move.Direction == RubixCube.Utils.RotateDirection.CLOCKWISE ? RubixCube.Utils.RotateDirection.COUNTER_CLOCKWISE : RubixCube.Utils.RotateDirection.CLOCKWISE));
    }

    protected void QueueMove(Solver.Move move) {
        playedMoves.Push(move);
        PlayMove(move);
    }

    /// <summary>
    /// A turn still running is finished at once, then the new one is animated by CubeRenderer2, or
    /// applied at once when animation is off.
    /// </summary>
    private void PlayMove(Solver.Move move) {
        if (Context.GetRotatingSide().HasValue) {
            Turn(Context.GetRotatingSide().Value, Context.GetRotateDirection());
            Context.SetRotatingSide(null);
        }
        if (ActiveSession.GetAnimated()) {
            Context.SetAngle(0);
            Context.SetRotateDirection(move.Direction);
            Context.SetRotatingSide(move.Side);
        } else {
            Turn(move.Side, move.Direction);
        }
    }

    private void Turn(RubixCube.Utils.SidePosition side, RubixCube.Utils.RotateDirection direction) {
        if (direction == RubixCube.Utils.RotateDirection.CLOCKWISE)
            Context.GetCube().RotateSideClockwise(side);
        else
            Context.GetCube().RotateSideAntiClockwise(side);
        ActiveSession.SetCounter(ActiveSession.GetCounter() + 1);
    }

    /// <summary>
    /// A game was started in this run, so there is a cube to go back to.
    /// </summary>
    protected bool CanResume() {
        return ActiveSession.HasPlayedBefore();
    }

    protected void ResetView() {
        Context.SetRotatingSide(null);
        Context.SetAngle(0);
        UpdatePause();
    }

    protected bool IsRegistered() {
        return Licence.LicenceCheck.IsRegistered();
    }

    /// <summary>
    /// A code of this machine and user, shown to the player for registering.
    /// </summary>
    protected string GetProductCode() {
        uint hash = 2166136261;
        foreach (char c in Environment.MachineName + Environment.UserName)
            hash = (hash ^ c) * 16777619;
        return (hash >> 16).ToString("X4") + "-" + (hash & 0xFFFF).ToString("X4");
    }

    protected void SetupPerspectiveProjection() {
        Device.Transform.Projection = Matrix.PerspectiveFovLH((float)Math.PI / 4, (float)ViewWidth / ViewHeight, 1f, 100f);
        SetupCamera();
    }

    protected void SetupCamera() {
        Device.Transform.View = Matrix.LookAtLH(new Vector3(0, 0, -12f), new Vector3(0, 0, 0), new Vector3(0, 1f, 0));
    }

    protected void BeginScene() {
        Device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.Black, 1f, 0);
        Device.BeginScene();
    }

    protected void EndScene() {
        Device.EndScene();
        Device.Present();
    }

    protected void DrawBackground() {
        using (Surface surface = Device.GetBackBuffer(0, 0, BackBufferType.Mono))
        using (Graphics g = surface.GetGraphics())
        using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, ViewWidth, ViewHeight), Color.MidnightBlue, Color.Black, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            g.FillRectangle(brush, 0, 0, ViewWidth, ViewHeight);
    }

    /// <summary>
    /// Like the level screen's buttons: the frame colour also draws the text, on the fill colour.
    /// </summary>
    protected void DrawButton(Rectangle bounds, string text, Color frameColor, Color fillColor, Font font) {
        using (Surface surface = Device.GetBackBuffer(0, 0, BackBufferType.Mono))
        using (Graphics g = surface.GetGraphics()) {
            using (Brush brush = new SolidBrush(fillColor)) g.FillRectangle(brush, bounds);
            ColorHelper.DrawGradientBorder(g, 2, bounds, frameColor, fillColor);
        }
        font.DrawText(null, text, bounds, DrawTextFormat.Center | DrawTextFormat.VerticalCenter, frameColor);
    }

    protected void DrawRegisterButton(Rectangle bounds, Font font, Graphics g) {
        DrawPanelButton(bounds, ResourceStrings.GetString(-98995224), IsRegisterHovered, font, g);
    }

    protected void DrawSetupButton(Rectangle bounds, Font font, Graphics g) {
        DrawPanelButton(bounds, ResourceStrings.GetString(-99004285), IsSetupHovered, font, g);
    }

    private void DrawPanelButton(Rectangle bounds, string text, bool hovered, Font font, Graphics g) {
        using (Brush brush = new SolidBrush(hovered ? Color.DarkGray : Color.LightGray)) g.FillRectangle(brush, bounds);
        ColorHelper.DrawGradientBorder(g, 2, bounds, Color.White, Color.Gray);
        font.DrawText(null, text, bounds, DrawTextFormat.Center | DrawTextFormat.VerticalCenter, Color.Black);
    }

    protected void DrawGameButtons() {
        DrawGameButton(PauseButtonBounds, ActiveSession.GetReady() ? ResourceStrings.GetString(-98996036) : ResourceStrings.GetString(-99018014), isPauseHovered);
        DrawGameButton(SolveButtonBounds, ResourceStrings.GetString(-99018022), IsSolveHovered);
        DrawGameButton(ResetButtonBounds, ResourceStrings.GetString(-99018190), IsResetHovered);
        DrawGameButton(HelpButtonBounds, ResourceStrings.GetString(-99018134), IsHelpHovered);
        DrawGameButton(UndoButtonBounds, ResourceStrings.GetString(-99018174), IsUndoHovered);
        DrawGameButton(ExitButtonBounds, ResourceStrings.GetString(-98996071), IsExitHovered);
    }

    private void DrawGameButton(Rectangle bounds, string text, bool hovered) {
        DrawButton(bounds, text, Color.White, hovered ? Color.CornflowerBlue : Color.RoyalBlue, CaptionFont);
    }
}
