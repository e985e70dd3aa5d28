/*
 * Tests for the level select screen, the about and setup dialogs, and how their clicks and keys
 * lead on. Each form is shown first with Shown, and the result is read from the settings'
 * next-form value and from Closed, which treats a disposed or hidden form as closed. Private
 * controls are reached by field name through reflection in Field, so renaming a control field
 * breaks these tests.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

public class LevelTests
{
    [Fact]
    public void LevelScreenShowsOpenLevelsInColourLockedOnesGreyCompletedOnesTicked()
    {
        CubeRenderer2 r = Screens.NewRenderer();
        using (LevelSelectForm levels = Shown(new LevelSelectForm(r)))
        {
            // Pixel read before level 1 is marked completed. After marking, the same spot must
            // differ, which is where the tick is expected.
            Color noTick = EditorTests.Frame(levels).GetPixel(245, 250);
            r.GetSettings().SetLevelCompleted(1, true);
            Bitmap frame = EditorTests.Frame(levels);
            // At (60, 262) the open level 1 is drawn BlueViolet, and at (320, 262) a locked level
            // is drawn grey.
            Assert.Equal(Color.BlueViolet.ToArgb(), frame.GetPixel(60, 262).ToArgb());
            Assert.Equal(Color.Gray.ToArgb(), frame.GetPixel(320, 262).ToArgb());
            Assert.NotEqual(noTick, frame.GetPixel(245, 250));
        }
    }

    // Level 2 is open; the copy is unregistered, so only level 1 of the levels opens.
    [Theory]
    [InlineData(typeof(LevelSelectForm), 400, 167, typeof(TutorialStep), true)]
    [InlineData(typeof(LevelSelectForm), 730, 567, typeof(PauseMenuScreen), true)]
    [InlineData(typeof(LevelSelectForm), 140, 262, typeof(SolveStage1Step), true)]
    [InlineData(typeof(LevelSelectForm), 400, 262, typeof(PauseMenuScreen), false)]
    [InlineData(typeof(LevelSelectForm), 660, 262, typeof(PauseMenuScreen), false)]
    [InlineData(typeof(PauseMenuScreen), 180, 475, typeof(AboutForm2), true)]
    public void ClickLeadsOn(Type screen, int x, int y, Type next, bool closes)
    {
        CubeRenderer2 r = Screens.NewRenderer();
        // Level 2 is unlocked in settings for every row, so the rows at (400, 262) and (660, 262)
        // differ from level 1 only in what the screen allows.
        r.GetSettings().SetLevelUnlocked(2, true);
        using (Form form = Shown((Form)Activator.CreateInstance(screen, r)))
        {
            Screens.Click(form, x, y);
            Assert.Equal(next, r.GetSettings().GetNextForm());
            Assert.Equal(closes, Closed(form));
        }
    }

    [Theory]
    [InlineData(200, 440, typeof(AboutForm2))]
    [InlineData(600, 440, typeof(SetupForm))]
    public void LockedPanelButtonOpensItsDialog(int x, int y, Type dialog)
    {
        CubeRenderer2 r = Screens.NewRenderer();
        r.GetSettings().SetLevelUnlocked(2, true);
        using (LevelSelectForm levels = Shown(new LevelSelectForm(r)))
        {
            // Clicking the locked level 2 keeps the screen open. The paint draws the panel whose
            // buttons are then clicked.
            Screens.Click(levels, 400, 262);
            Screens.Paint(levels);
            Screens.Click(levels, x, y);
            Assert.Equal(dialog, r.GetSettings().GetNextForm());
            Assert.True(Closed(levels));
        }
    }

    [Theory]
    [InlineData(Keys.U)]
    [InlineData(Keys.C)]
    public void ShiftAltShortcutChangesNothingUnregistered(Keys key)
    {
        CubeRenderer2 r = Screens.NewRenderer();
        AppSettings s = r.GetSettings();
        s.SetLevelUnlocked(2, true);
        s.SetLevelCompleted(1, true);
        // Snapshot of all seven levels' unlocked and completed flags, so any change by the
        // shortcut shows up as a different string.
        Func<string> progress = () => string.Join(",", Enumerable.Range(1, 7).Select(i => s.IsLevelUnlocked(i) + "/" + s.IsLevelCompleted(i)));
        string before = progress();
        using (LevelSelectForm levels = Shown(new LevelSelectForm(r)))
            Screens.Key(levels, Keys.Shift | Keys.Alt | key);
        Assert.Equal(before, progress());
    }

    [Fact]
    public void AboutShowsTheCodeAndItsWebsiteButtonReachesProcessStart()
    {
        using (AboutForm2 about = Shown(new AboutForm2(Screens.NewRenderer())))
        {
            // The code shown is two groups of four uppercase hexadecimal digits joined by a dash.
            Assert.Matches("^[0-9A-F]{4}-[0-9A-F]{4}$", Field<TextBox>(about, "textBoxCode").Text);
            Win32Exception e = Assert.Throws<Win32Exception>(() => Field<Button>(about, "buttonWebsite").PerformClick());
            // The exception must come from the Process.Start path, not from some earlier failure
            // inside the click handler.
            Assert.Contains("Process.Start", e.StackTrace);
        }
    }

    [Theory]
    [InlineData(typeof(AboutForm2), "buttonClose", typeof(PauseMenuScreen))]
    [InlineData(typeof(AboutForm2), "buttonSetup", typeof(SetupForm))]
    [InlineData(typeof(SetupForm), "cancelButton", typeof(PauseMenuScreen))]
    public void DialogButtonLeadsOn(Type dialog, string button, Type next)
    {
        CubeRenderer2 r = Screens.NewRenderer();
        using (Form form = Shown((Form)Activator.CreateInstance(dialog, r)))
        {
            Field<Button>(form, button).PerformClick();
            Assert.True(Closed(form));
            Assert.Equal(next, r.GetSettings().GetNextForm());
        }
    }

    [Theory]
    [InlineData("ABCD-1234-EFGH")]
    [InlineData("")]
    public void SetupRefusesTheKeyAndSaysSo(string key)
    {
        using (SetupForm setup = Shown(new SetupForm(Screens.NewRenderer())))
        {
            Field<TextBox>(setup, "nameTextBox").Text = key;
            Field<Button>(setup, "OKButton").PerformClick();
            Assert.False(Closed(setup));
            // The refused key leaves the dialog open and puts the resource text for this id into
            // label2.
            Assert.True(ResourceStrings.GetString(-99018742) == Field<Label>(setup, "label2").Text);
        }
    }

    private static T Shown<T>(T form) where T : Form
    {
        // Shown before the test clicks, so visibility changes made by the handlers can be seen by
        // Closed.
        form.Show();
        return form;
    }

    private static bool Closed(Form form) => form.IsDisposed || !form.Visible;

    /// <summary>
    /// Reads a private instance field by name. GetField returns null for a missing name, which then
    /// fails with a NullReferenceException rather than a clear message.
    /// </summary>
    private static T Field<T>(object form, string name) => (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
}
