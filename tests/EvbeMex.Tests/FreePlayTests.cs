/*
 * Tests for the free-play screen and the pause menu around it. Each test builds a renderer with
 * default settings and a solved cube, then drives the forms through Screens clicks, keys and
 * paints. Screen changes are checked through the settings' next-form value, because the forms only
 * record where to go and leave opening it to the caller. Cube states are compared as the 54-colour
 * strings from Screens.State.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RubixCube;
using RubixCube.Utils;

public class FreePlayTests
{
    /// <summary>
    /// Colour string of a fresh cube: six sides of nine faces each, concatenated in side and face
    /// order, so it only matches a cube with every face back in place.
    /// </summary>
    private static readonly string Solved = Screens.State(new Cube());

    /// <summary>
    /// Without an earlier game the click at (180, 150) leaves the next form null and the menu open.
    /// With one, it hands over to SolverForm and the menu disposes itself.
    /// </summary>
    [Theory]
    [InlineData(false, null)]
    [InlineData(true, typeof(SolverForm))]
    public void NewGameShowsThePromptUntilAGameWasStarted(bool playedBefore, Type next)
    {
        CubeRenderer2 renderer = Screens.NewRenderer();
        renderer.GetSettings().SetNewGame(playedBefore);
        using (PauseMenuScreen menu = new PauseMenuScreen(renderer))
        {
            // The click sits over the menu's new-game entry in both cases, so only the
            // playedBefore flag decides the outcome.
            Screens.Click(menu, 180, 150);
            Assert.Equal(next, renderer.GetSettings().GetNextForm());
            Assert.Equal(playedBefore, menu.IsDisposed);
        }
    }

    [Fact]
    public void PromptPlayOpensFreePlayOnAScrambledCube()
    {
        CubeRenderer2 renderer = Screens.NewRenderer();
        using (PauseMenuScreen menu = new PauseMenuScreen(renderer))
        {
            Screens.Click(menu, 180, 150);
            // Paint once so the prompt opened by the first click is drawn before its play button
            // at (200, 365) is clicked.
            Screens.Paint(menu);
            Screens.Click(menu, 200, 365);
        }
        Assert.Equal(typeof(SolverForm), renderer.GetSettings().GetNextForm());
        // The second argument is true here, because the renderer is not animating, and the cube
        // comes out of the constructor different from Solved.
        using (new SolverForm(renderer, !renderer.GetAnimating()))
            Assert.NotEqual(Solved, Screens.State(renderer.GetCube()));
        // A cube that counts as shuffled is not scrambled again, whatever the animating flag says.
        renderer.SetCube(new Cube());
        using (new SolverForm(renderer, true))
            Assert.Equal(Solved, Screens.State(renderer.GetCube()));
    }

    [Fact]
    public void TurnButtonsTurnAndUndoReversesTheLastTurnFirst()
    {
        CubeRenderer2 renderer = Screens.NewRenderer();
        // With animation off each turn click changes the cube at once, so states can be read
        // straight after a click with no frames drawn.
        renderer.GetSettings().SetAnimated(false);
        using (SolverForm form = new SolverForm(renderer, true))
        {
            Screens.Click(form, 500, 340);
            string afterFirst = Screens.State(renderer.GetCube());
            Screens.Click(form, 650, 405);
            // Both turn clicks counted, so the first undo must reverse the second turn and give
            // back afterFirst.
            Assert.Equal(2, renderer.GetSettings().GetCounter());
            Screens.Click(form, 580, 560);
            Assert.Equal(afterFirst, Screens.State(renderer.GetCube()));
            // The O key takes back the remaining turn, which leaves the cube solved again.
            Screens.Key(form, Keys.O);
            Assert.Equal(Solved, Screens.State(renderer.GetCube()));
        }
    }

    [Fact]
    public void AnimatedTurnLandsOnTheCubeWhenTheFramesEnd()
    {
        CubeRenderer2 renderer = Screens.NewRenderer();
        using (SolverForm form = new SolverForm(renderer, true))
        {
            // With animation on, the B key only starts a turn. The cube still reads as Solved
            // until enough frames have been drawn.
            Screens.Key(form, Keys.B);
            Assert.Equal(Solved, Screens.State(renderer.GetCube()));
            // Sixty frames is the bound the test allows for the animation; after it the turn must
            // be applied and no side may still be rotating.
            for (int i = 0; i < 60; i++)
                Screens.Paint(form);
            Assert.NotEqual(Solved, Screens.State(renderer.GetCube()));
            Assert.Null(renderer.GetRotatingSide());
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SolveStagePlaysTheStageUnlessTheCubeIsBroken(bool broken)
    {
        CubeRenderer2 renderer = Screens.NewRenderer();
        renderer.GetSettings().SetAnimated(false);
        // Animation is off so stage moves apply without waiting on frames, while the renderer is
        // flagged as animating and the form is built with false.
        renderer.SetAnimating(true);
        if (broken)
            renderer.GetCube().GetSide(SidePosition.TOP).SetFace(FacePosition.Centre, new Face(5, FacePosition.Centre));
        using (SolverForm form = new SolverForm(renderer, false))
        {
            // A separate solver reads the stage (mode) of the cube before the click. The
            // non-broken case must end at a higher mode after 200 frames.
            Solver.Solver solver = new Solver.Solver(null, null, new Solver.MoveTracker());
            int mode = solver.GetCurrentMode(renderer.GetCube());
            string before = Screens.State(renderer.GetCube());
            Screens.Click(form, 100, 75);
            for (int i = 0; i < 200; i++)
                Screens.Paint(form);
            if (broken)
                Assert.Equal(before, Screens.State(renderer.GetCube()));
            else
                Assert.True(solver.GetCurrentMode(renderer.GetCube()) > mode);
        }
    }

    [Fact]
    public void GameButtonsResetPauseHelpAndExit()
    {
        CubeRenderer2 renderer = Screens.NewRenderer();
        renderer.SetAnimating(true);
        using (SolverForm form = new SolverForm(renderer, false))
        {
            // Reset at (330, 560) puts the cube back to Solved even though the form was built
            // around the renderer's current cube.
            Screens.Click(form, 330, 560);
            Assert.Equal(Solved, Screens.State(renderer.GetCube()));
            // The button at (80, 560) sets the ready flag and leaves the settings' timer stopped.
            Screens.Click(form, 80, 560);
            Assert.True(renderer.GetSettings().GetReady());
            Assert.False(renderer.GetSettings().GetTimer().IsRunning);
            // Mono cannot reach the desktop's handler: the shipped help page reaches Process.Start.
            Assert.Throws<Win32Exception>(() => Screens.Click(form, 455, 560));
            // Exit disposes the free-play form and names the pause menu as the next screen.
            Screens.Click(form, 705, 560);
            Assert.True(form.IsDisposed);
            Assert.Equal(typeof(PauseMenuScreen), renderer.GetSettings().GetNextForm());
        }
    }

    [Fact]
    public void BlankScreenOpensFromTheMenuAndEscapeLeavesIt()
    {
        CubeRenderer2 renderer = Screens.NewRenderer();
        using (PauseMenuScreen menu = new PauseMenuScreen(renderer))
            Screens.Click(menu, 180, 410);
        Assert.Equal(typeof(BlankScreen), renderer.GetSettings().GetNextForm());
        using (BlankScreen blank = new BlankScreen(renderer))
        {
            Screens.Key(blank, Keys.Escape);
            Assert.True(blank.IsDisposed);
        }
        Assert.Equal(typeof(PauseMenuScreen), renderer.GetSettings().GetNextForm());
    }
}
