/*
 * Tests that run the real screen loop: Program.Main, or Program.RunScreens with a chosen first
 * screen. The loop blocks, so each test drives it from a Windows Forms timer whose Tick runs on
 * the loop's thread and acts on Application.OpenForms[0]. A tick ends the loop either by choosing
 * exit in the menu or by clearing the next form and closing the open screen. Results captured by
 * the tick are asserted only after the loop returns.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using RubixCube.Utils;

public class StartTests
{
    [Fact]
    public void StartOpensTheMenuAndExitEndsWithTheSettingsSaved()
    {
        AppSettings settings = new AppSettings(AppDomain.CurrentDomain.BaseDirectory);
        // No settings file beforehand, so its presence after Main shows that exit saved it.
        if (File.Exists(settings.GetSettingsFilePath()))
            File.Delete(settings.GetSettingsFilePath());
        Timer timer = new Timer { Interval = 200 };
        string seen = null;
        timer.Tick += (sender, e) =>
        {
            // Stopped first so only one click reaches the menu, which must end Main for the test
            // to continue.
            timer.Stop();
            Form menu = Application.OpenForms[0];
            seen = menu.GetType().Name;
            Screens.Click(menu, 180, 540);
        };
        timer.Start();

        // Main is non-public and static, so it is found by reflection. Invoke blocks until the
        // screen loop ends.
        typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);

        Assert.Equal("PauseMenuScreen", seen);
        Assert.True(File.Exists(settings.GetSettingsFilePath()));
        Assert.Contains("-----", File.ReadAllText(settings.GetLogFolder() + "EvbeMex.log"));
    }

    [Fact]
    public void ResumeReturnsToTheGameCubeThatTheMenuLeftAlone()
    {
        CubeRenderer2 renderer = Screens.NewRenderer();
        renderer.GetSettings().SetNewGame(true);
        renderer.GetCube().RotateSideClockwise(SidePosition.TOP);
        RubixCube.Cube game = renderer.GetCube();
        string state = Screens.State(game);
        Type resumed = null;
        Timer timer = new Timer { Interval = 500 };
        timer.Tick += (sender, e) =>
        {
            Form form = Application.OpenForms[0];
            if (form is PauseMenuScreen)
            {
                // Resume in the menu, clicked on each tick while the menu is open. The first other
                // screen is recorded and the loop ended.
                Screens.Click(form, 180, 215);
                return;
            }
            timer.Stop();
            resumed = form.GetType();
            // A null next form makes RunScreens return once this screen closes.
            renderer.GetSettings().SetNextForm(null);
            form.Close();
        };
        timer.Start();

        Program.RunScreens(renderer, typeof(PauseMenuScreen));

        Assert.Equal(typeof(SolverForm), resumed);
        // The resumed game uses the same cube object and its turn is kept, so the menu neither
        // replaced nor changed it.
        Assert.Same(game, renderer.GetCube());
        Assert.Equal(state, Screens.State(game));
    }

    [Theory]
    [InlineData(345, 3)]
    [InlineData(150, 0)]
    public void FreePlayAfterTheMenuCountsTheGamesOwnMovesOnly(int buttonY, int expected)
    {
        CubeRenderer2 renderer = Screens.NewRenderer();
        AppSettings settings = renderer.GetSettings();
        settings.SetNewGame(true);
        bool played = false;
        bool chosen = false;
        int counted = -1;
        Timer timer = new Timer { Interval = 200 };
        timer.Tick += (sender, e) =>
        {
            Form form = Application.OpenForms[0];
            if (form is PauseMenuScreen)
            {
                // The first menu picks once its show turns have raised the count; a later one resumes.
                if (chosen || settings.GetCounter() != 3)
                {
                    Screens.Click(form, 180, chosen ? 215 : buttonY);
                    chosen = true;
                }
                return;
            }
            // First free-play screen: set the game's three moves and close it, which brings up the
            // menu.
            if (form is SolverForm && !played)
            {
                // The game's three moves, then back to the menu.
                settings.SetCounter(3);
                played = true;
            }
            else if (form is SolverForm)
            {
                timer.Stop();
                counted = settings.GetCounter();
                // Second free-play screen: record the count and end the loop.
                settings.SetNextForm(null);
            }
            form.Close();
        };
        timer.Start();

        Program.RunScreens(renderer, typeof(SolverForm));

        Assert.Equal(expected, counted);
    }

    [Fact]
    public void SettingsAreSavedAndLoadedBack()
    {
        AppSettings saved = new AppSettings(AppDomain.CurrentDomain.BaseDirectory);
        saved.SetLevelCompleted(3, true);
        saved.SetTutorialCompleted(true);
        saved.SetControlMode(ControlMode.Free);
        saved.SaveSettings();
        AppSettings loaded = new AppSettings(AppDomain.CurrentDomain.BaseDirectory);
        loaded.LoadSettings();
        Assert.True(loaded.IsLevelCompleted(3));
        Assert.True(loaded.IsTutorialCompleted());
        Assert.Equal(ControlMode.Free, loaded.GetControlMode());
        // Level 1 reads as unlocked after loading even though it was never set. Level 2 stays
        // locked although level 3 was saved as completed.
        Assert.True(loaded.IsLevelUnlocked(1));
        Assert.False(loaded.IsLevelUnlocked(2));
    }
}
