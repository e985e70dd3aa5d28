/*
 * Tests that walk the tutorial and the stage lessons step by step through their own buttons and
 * check the cube stage with a fresh Solver after each step. GoToStep and PlayAllMoves are the
 * shared drivers: the first paints step one and clicks next until the wanted step is reached, and
 * the second clicks the all-moves button and draws frames until the cube passes the lesson's
 * stage. Completion is read from AppSettings through Done, which maps stage 0 to the tutorial
 * flag. One test also reloads the settings file to check that the record was written.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EvbeMex;

/// <summary>
/// The tutorial and the seven stage lessons, stepped through with their own next, previous, step counter
/// and move buttons.
/// </summary>
public class LessonTests
{
    /// <summary>
    /// Screen positions of the lesson's bottom-row buttons, all on one row at y 497: next, previous
    /// and the step counter.
    /// </summary>
    private const int ButtonY = 497;
    private const int NextX = 320;
    private const int PreviousX = 200;
    private const int CounterX = 80;

    /// <summary>
    /// solverSteps lists, as digits, the steps that show a cube at the lesson's stage and must move
    /// past it. For example stage 2 lists "3456", so steps 3 to 6 must show mode 2 and reach a
    /// higher mode after all moves are played. Other steps only need to survive the move button.
    /// </summary>
    [Theory]
    [InlineData(typeof(TutorialStep), 0, 20, "")]
    [InlineData(typeof(SolveStage1Step), 1, 10, "2345678")]
    [InlineData(typeof(SolveStage2Step), 2, 8, "3456")]
    [InlineData(typeof(Stage3Step), 3, 7, "345")]
    [InlineData(typeof(Stage4Screen), 4, 7, "345")]
    [InlineData(typeof(Stage5Step), 5, 6, "34")]
    [InlineData(typeof(Stage6Screen), 6, 6, "34")]
    [InlineData(typeof(Stage7Screen), 7, 6, "34")]
    public void LessonIsSteppedThroughToTheEnd(Type lesson, int stage, int steps, string solverSteps)
    {
        CubeRenderer2 renderer = Screens.NewRenderer();
        using (Form form = (Form)Activator.CreateInstance(lesson, renderer))
        {
            for (int step = 1; step <= steps; step++)
            {
                // Step 1 is shown on opening, so next is clicked only from step 2 on.
                if (step > 1)
                    Screens.Click(form, NextX, ButtonY);
                Screens.Paint(form);
                // Matched as a substring of the digit string. Steps of two digits (10 to 20) match
                // none of the listed strings, so they never count as solver steps.
                bool solver = solverSteps.Contains(step.ToString());
                Assert.True(!solver || Mode(renderer) == stage, "step " + step + " shows a cube at its stage");
                PlayAllMoves(form, renderer, stage);
                Assert.True(!solver || Mode(renderer) > stage, "step " + step + " takes the cube past its stage");
            }
            Assert.False(form.IsDisposed);
            // One more next after the last step closes the lesson. The form is only disposed once
            // the following frame is painted.
            Screens.Click(form, NextX, ButtonY);
            Screens.Paint(form);
            Assert.True(form.IsDisposed);
        }
        Assert.Equal(typeof(PauseMenuScreen), renderer.GetSettings().GetNextForm());
        Assert.True(Done(renderer.GetSettings(), stage));
    }

    [Theory]
    [InlineData(1, "previous", true)]
    [InlineData(2, "previous", false)]
    [InlineData(2, "escape", true)]
    public void PreviousAtStepOneAndEscapeLeaveTheLesson(int step, string press, bool leaves)
    {
        CubeRenderer2 renderer = Screens.NewRenderer();
        using (Form form = new SolveStage1Step(renderer))
        {
            // Previous on step 1 closes the lesson. From step 2 it goes back, and Escape closes
            // the lesson from any step.
            GoToStep(form, step);
            if (press == "escape")
                Screens.Key(form, Keys.Escape);
            else
                Screens.Click(form, PreviousX, ButtonY);
            Assert.Equal(leaves, form.IsDisposed);
            if (!leaves)
            {
                Screens.Paint(form);
                Assert.Equal(8, Mode(renderer)); // step 1 shows the solved cube again
            }
        }
    }

    [Theory]
    [InlineData(Keys.Shift | Keys.Alt | Keys.S, 1)]
    [InlineData(Keys.S, 8)]
    public void OnlyShiftAltSSkipsAStep(Keys keys, int mode)
    {
        CubeRenderer2 renderer = Screens.NewRenderer();
        using (Form form = new SolveStage1Step(renderer))
        {
            Screens.Paint(form);
            Screens.Key(form, keys);
            Screens.Paint(form);
            Assert.Equal(mode, Mode(renderer));
        }
    }

    [Theory]
    [InlineData(1, 0)]
    [InlineData(2, 1)]
    public void LockedStepIgnoresTheTurnButtons(int step, int turns)
    {
        CubeRenderer2 renderer = Screens.NewRenderer();
        using (Form form = new SolveStage1Step(renderer))
        {
            GoToStep(form, step);
            int counter = renderer.GetSettings().GetCounter();
            Screens.Click(form, 510, 337);
            Assert.Equal(counter + turns, renderer.GetSettings().GetCounter());
        }
    }

    [Fact]
    public void StepCounterStartsTheStepAgain()
    {
        CubeRenderer2 renderer = Screens.NewRenderer();
        using (Form form = new SolveStage1Step(renderer))
        {
            GoToStep(form, 2);
            // The position on entering step 2. After a single move is played, the counter button
            // must restore exactly this position once the next frame is drawn.
            string position = Faces(renderer);
            Screens.Click(form, 130, 167); // next move
            Assert.NotEqual(position, Faces(renderer));
            Screens.Click(form, CounterX, ButtonY);
            Screens.Paint(form);
            Assert.Equal(position, Faces(renderer));
        }
    }

    /// <summary>
    /// watch is the step that finishes the stage from whatever cube the previous step left. Stages
    /// 1 to 5 get an extra player turn first, so the watch step must start from a changed cube and
    /// still end past the stage.
    /// </summary>
    [Theory]
    [InlineData(typeof(SolveStage1Step), 1, 9, true)]
    [InlineData(typeof(SolveStage2Step), 2, 7, true)]
    [InlineData(typeof(Stage3Step), 3, 6, true)]
    [InlineData(typeof(Stage4Screen), 4, 6, true)]
    [InlineData(typeof(Stage5Step), 5, 5, true)]
    [InlineData(typeof(Stage6Screen), 6, 5, false)]
    [InlineData(typeof(Stage7Screen), 7, 5, false)]
    public void WatchStepFinishesTheStageFromTheCubeAsItStands(Type lesson, int stage, int watch, bool ownTurn)
    {
        CubeRenderer2 renderer = Screens.NewRenderer();
        using (Form form = (Form)Activator.CreateInstance(lesson, renderer))
        {
            GoToStep(form, watch - 1);
            if (ownTurn)
                Screens.Click(form, 510, 502); // the player turns the last layer; in stages 6 and 7 that undoes stage 5
            Screens.Click(form, NextX, ButtonY);
            Screens.Paint(form);
            // Even after the player's turn the watch step shows a cube at the lesson's own stage.
            Assert.Equal(stage, Mode(renderer));
            PlayAllMoves(form, renderer, stage);
            Assert.True(Mode(renderer) > stage);
        }
    }

    [Theory]
    [InlineData(typeof(SolveStage1Step), 1, 10)]
    [InlineData(typeof(Stage7Screen), 7, 6)]
    [InlineData(typeof(TutorialStep), 0, 20)]
    public void LastContentStepRecordsTheLessonAndSaves(Type lesson, int stage, int last)
    {
        CubeRenderer2 renderer = Screens.NewRenderer();
        AppSettings settings = renderer.GetSettings();
        // Removing the settings file makes the reload below read only what this lesson run saved.
        File.Delete(settings.GetSettingsFilePath());
        using (Form form = (Form)Activator.CreateInstance(lesson, renderer))
        {
            // Shift+Alt+S skips one step per pass after the step is painted, so the loop leaves
            // the lesson on step last. For example Stage7Screen with last 6 makes five skips.
            for (int step = 1; step < last; step++)
            {
                Screens.Paint(form);
                Screens.Key(form, Keys.Shift | Keys.Alt | Keys.S);
            }
            // Nothing is recorded while the last step is only reached. Painting it records
            // completion and saves.
            Assert.False(Done(settings, stage));
            Screens.Paint(form);
        }
        AppSettings saved = new AppSettings(AppDomain.CurrentDomain.BaseDirectory);
        saved.LoadSettings();
        foreach (AppSettings s in new[] { settings, saved })
        {
            Assert.True(Done(s, stage));
            // Stage 0 (the tutorial) and stage 7 open no further level, so the unlock check
            // applies only to stages 1 to 6.
            Assert.True(stage == 0 || stage == 7 || s.IsLevelUnlocked(stage + 1), "the next level is open");
        }
    }

    private static bool Done(AppSettings settings, int stage)
    {
        // Stage 0 stands for the tutorial, which has its own completion flag. Stages 1 to 7 use
        // the level flags.
        return stage == 0 ? settings.IsTutorialCompleted() : settings.IsLevelCompleted(stage);
    }

    private static int Mode(CubeRenderer2 renderer)
    {
        // A new solver each call, so no move list carries over. A solved cube reads as 8, and
        // lower values name the stage still to do.
        return new Solver.Solver("", "", new Solver.MoveTracker()).GetCurrentMode(renderer.GetCube());
    }

    private static string Faces(CubeRenderer2 renderer)
    {
        // Builds the same 54-colour string as Screens.State, side by side and face by face.
        string faces = string.Empty;
        for (int side = 0; side < 6; side++)
            for (int face = 0; face < 9; face++)
                faces += renderer.GetCube().GetSide((RubixCube.Utils.SidePosition)side).GetFace((RubixCube.Utils.FacePosition)face).Colour;
        return faces;
    }

    /// <summary>
    /// Opens the lesson at its first step and clicks next until the given step is shown.
    /// </summary>
    private static void GoToStep(Form form, int step)
    {
        // The first paint shows step 1, so a step of 1 or less clicks nothing more.
        Screens.Paint(form);
        for (int i = 1; i < step; i++)
        {
            Screens.Click(form, NextX, ButtonY);
            Screens.Paint(form);
        }
    }

    /// <summary>
    /// Clicks the all-moves button and draws frames until the cube is past the stage (or long enough
    /// for any listed moves to be played).
    /// </summary>
    private static void PlayAllMoves(Form form, CubeRenderer2 renderer, int stage)
    {
        Screens.Click(form, 130, 212);
        // Stops as soon as the mode passes the stage, so a cube already past it, such as a solved
        // one, draws no frames. Otherwise up to 300 frames are drawn.
        for (int frame = 0; frame < 300 && Mode(renderer) <= stage; frame++)
            Screens.Paint(form);
    }
}
