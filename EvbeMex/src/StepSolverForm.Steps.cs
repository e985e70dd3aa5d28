using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

/// <summary>
/// The lesson frame: each step loads its position, runs its solver work and sets its hints; the
/// lessons override the three hooks.
/// </summary>
internal partial class StepSolverForm {
    private string hintHeading = string.Empty;
    private string hintSubheading = string.Empty;
    private string hintBody = string.Empty;
    private bool mouseIsInStepCounter;
    private bool mouseIsInNextMove;
    private bool mouseIsInAllMoves;

    /// <summary>
    /// Loads the position of the current step.
    /// </summary>
    public virtual void LoadStageFile() {
    }

    /// <summary>
    /// Runs the step's solver work, filling MoveList.
    /// </summary>
    public virtual void PrepareStage() {
    }

    /// <summary>
    /// Sets the step's hints and flags; the base clears the highlights of the step before.
    /// </summary>
    public virtual void ConfigureStage() {
        Context.SetLayerPositions(1, null, null);
        Context.SetLayerPositions(2, null, null);
        Context.SetLayerPositions(3, null, null);
    }

    /// <summary>
    /// Moves left from the step before are dropped: the player may have turned the cube since, so a
    /// step that plays moves lists them from the cube as it stands.
    /// </summary>
    private void PrepareStep() {
        IsRefreshPending = false;
        mouseIsInStepCounter = mouseIsInNextMove = mouseIsInAllMoves = false;
        MoveList = null;
        LoadStageFile();
        PrepareStage();
        ConfigureStage();
    }

    protected void SetHints(string heading, string subheading, string body) {
        hintHeading = heading;
        hintSubheading = subheading;
        hintBody = body;
    }

    /// <summary>
    /// The stage is done: its level is marked completed, the next level opens and the progress is saved.
    /// </summary>
    protected void CompleteStage(int stage) {
        ActiveSession.SetLevelCompleted(stage, true);
        if (stage < 7)
            ActiveSession.SetLevelUnlocked(stage + 1, true);
        ActiveSession.SaveSettings();
    }

    /// <summary>
    /// The tutorial is done: it is recorded and saved.
    /// </summary>
    protected void CompleteTutorial() {
        ActiveSession.SetTutorialCompleted(true);
        ActiveSession.SaveSettings();
    }

    /// <summary>
    /// Lessons have no free-play buttons; auto-play plays the listed moves one by one.
    /// </summary>
    protected override void DrawControls() {
        if (IsAutoPlaying)
            PlayNextMove();
    }

    private void DrawStep() {
        StepCounterBounds = new Rectangle(20, 480, 132, 35);
        prevStepBounds = new Rectangle(160, 480, 105, 35);
        nextStepBounds = new Rectangle(273, 480, 105, 35);
        HeadingFont.DrawText(null, hintHeading, new Rectangle(20, 5, 370, 50), DrawTextFormat.Left, Color.White);
        SubtitleFont.DrawText(null, hintSubheading, new Rectangle(20, 60, 370, 80), DrawTextFormat.WordBreak, Color.LightSkyBlue);
        CaptionFont.DrawText(null, hintBody, new Rectangle(20, 245, 370, 225), DrawTextFormat.WordBreak, Color.White);
        if (MoveList != null && MoveList.Count > 0 && !IsInputLocked) {
            DrawButton(nextMoveBounds, ResourceStrings.GetString(-99017950), Color.White, mouseIsInNextMove ? Color.MediumPurple : Color.BlueViolet, CaptionFont);
            DrawButton(allMovesBounds, ResourceStrings.GetString(-99017958), Color.White, mouseIsInAllMoves ? Color.MediumPurple : Color.BlueViolet, CaptionFont);
        }
        DrawButton(StepCounterBounds, ResourceStrings.GetString(-99017782) + StepNumber + "/" + StepLimit, Color.White, mouseIsInStepCounter ? Color.DimGray : Color.Black, StepFont);
        DrawButton(prevStepBounds, ResourceStrings.GetString(-99017838), Color.White, mouseIsInPrevStepBounds ? Color.MediumPurple : Color.BlueViolet, SubtitleFont);
        DrawButton(nextStepBounds, ResourceStrings.GetString(-99017798), Color.White, mouseIsInNextStepBounds ? Color.MediumPurple : Color.BlueViolet, SubtitleFont);
    }

    /// <summary>
    /// A click on the step counter starts the step again from its position.
    /// </summary>
    private void ClickStepCounter(MouseEventArgs e) {
        if (StepCounterBounds.Contains(e.Location))
            IsRefreshPending = true;
    }

    /// <summary>
    /// The next-move button plays one listed move, the all-moves button plays the rest.
    /// </summary>
    private void ClickMoveButtons(MouseEventArgs e) {
        if (MoveList == null)
            return;
        if (nextMoveBounds.Contains(e.Location))
            PlayNextMove();
        else if (allMovesBounds.Contains(e.Location))
            IsAutoPlaying = true;
    }

    private void FindStepButtonHits(MouseEventArgs e) {
        mouseIsInStepCounter = StepCounterBounds.Contains(e.Location);
    }

    private void FindMoveButtonHits(MouseEventArgs e) {
        mouseIsInNextMove = nextMoveBounds.Contains(e.Location);
        mouseIsInAllMoves = allMovesBounds.Contains(e.Location);
    }
}
