/*
 * Draws a level select screen with Direct3D and GDI on the device back buffer instead of WinForms
 * controls, and hit-tests the mouse against rectangles it keeps itself. LayoutButtons fills those
 * rectangles once in the constructor, and OnMouseMove turns them into hover flags. OnPaint reads
 * the flags together with the unlocked and completed state in the settings to pick each button's
 * colours and ticks. OnMouseClick tests the same rectangles, then either stores the chosen screen
 * type as the next form and closes, or raises the locked message that OnPaint then draws over the
 * screen. Levels and bonuses are numbered from 1 and stored at index minus one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using D3DFont = Microsoft.DirectX.Direct3D.Font;

/// <summary>
/// Level selection screen
/// </summary>
sealed class LevelSelectForm : GameFormBase
{
    private D3DFont scoreFont;
    private D3DFont buttonFont;
    /// <summary>
    /// Set by a click on an unlocked level above 1 while IsRegistered() is false; while true, each
    /// paint draws the locked panel over the screen.
    /// </summary>
    private bool showLockedMessage;
    private Rectangle tutorialButtonBounds;
    private bool tutorialButtonHover;
    private Rectangle backButtonBounds;
    private bool backButtonHover;
    /// <summary>
    /// Hit rectangles and hover flags for levels 1 to 7, at index level - 1; the bonus arrays below
    /// hold three slots the same way.
    /// </summary>
    private Rectangle[] levelButtonBounds = new Rectangle[7];
    private bool[] levelButtonHover = new bool[7];
    private Rectangle[] bonusButtonBounds = new Rectangle[3];
    private bool[] bonusButtonHover = new bool[3];

    /// <summary>
    /// LayoutButtons needs only ViewWidth and runs before the fonts are made; both fonts are
    /// created from Device here and are used by every paint.
    /// </summary>
    public LevelSelectForm(CubeRenderer2 r)
        : base(r)
    {
        CurrentScreenType = typeof(LevelSelectForm);
        this.Text = ResourceStrings.GetString(-98995988);
        LayoutButtons();
        buttonFont = new D3DFont(Device, 16, 13, FontWeight.Medium, 0, false, CharacterSet.Default, Precision.Default, FontQuality.Default, PitchAndFamily.DefaultPitch, string.Empty);
        scoreFont = new D3DFont(Device, 30, 15, FontWeight.Light, 0, true, CharacterSet.Default, Precision.Default, FontQuality.Default, PitchAndFamily.DefaultPitch, string.Empty);
        // Presets PauseMenuScreen as the next form on the active session before the user picks
        // anything.
        ActiveSession.SetNextForm(typeof(PauseMenuScreen));
        // Opaque with AllPaintingInWmPaint stops WinForms from erasing the window before OnPaint
        // draws over it.
        this.SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
    }

    #region button state
    /// <summary>
    /// Level numbers run 1 to 7 and map to index level - 1; a number outside that range throws
    /// IndexOutOfRangeException.
    /// </summary>
    private void SetLevelBounds(int level, Rectangle bounds)
    {
        levelButtonBounds[level - 1] = bounds;
    }

    private void SetLevelHover(int level, bool hover)
    {
        levelButtonHover[level - 1] = hover;
    }

    /// <summary>
    /// Bonus indexes run 1 to 3 and map to index - 1 in the same way.
    /// </summary>
    private void SetBonusBounds(int index, Rectangle bounds)
    {
        bonusButtonBounds[index - 1] = bounds;
    }

    private void SetBonusHover(int index, bool hover)
    {
        bonusButtonHover[index - 1] = hover;
    }

    private Rectangle GetLevelBounds(int level)
    {
        return levelButtonBounds[level - 1];
    }

    private Rectangle GetBonusBounds(int index)
    {
        return bonusButtonBounds[index - 1];
    }

    private bool IsLevelHover(int level)
    {
        return levelButtonHover[level - 1];
    }

    private bool IsBonusHover(int index)
    {
        return bonusButtonHover[index - 1];
    }
    #endregion

    #region input
    /// <summary>
    /// The shortcuts work only when IsRegistered() is true and the modifiers are exactly Shift and
    /// Alt, so also holding Ctrl disables them; U unlocks all levels and C resets progress.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        if (IsRegistered() && e.Modifiers == (Keys.Shift | Keys.Alt))
        {
            if (e.KeyCode == Keys.U)
            {
                Context.GetSettings().UnlockAllLevels();
            }
            if (e.KeyCode == Keys.C)
            {
                Context.GetSettings().ResetProgress();
            }
        }
    }

    /// <summary>
    /// Every hover flag is recomputed on each move, so a button loses its highlight as soon as the
    /// pointer leaves its rectangle; the back and tutorial flags are cleared first and set again
    /// only on a hit.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        backButtonHover = false;
        tutorialButtonHover = false;
        for (int level = 1; level <= 7; level++)
        {
            SetLevelHover(level, GetLevelBounds(level).Contains(e.Location));
        }
        for (int index = 1; index <= 3; index++)
        {
            SetBonusHover(index, GetBonusBounds(index).Contains(e.Location));
        }
        if (tutorialButtonBounds.Contains(e.Location))
        {
            tutorialButtonHover = true;
        }
        if (backButtonBounds.Contains(e.Location))
        {
            backButtonHover = true;
        }
        base.OnMouseMove(e);
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
        // Maps level n to the screen type at index n - 1, so level 1 opens SolveStage1Step and
        // level 7 opens Stage7Screen.
        Type[] levelScreens =
        {
            typeof(SolveStage1Step), typeof(SolveStage2Step), typeof(Stage3Step), typeof(Stage4Screen),
            typeof(Stage5Step), typeof(Stage6Screen), typeof(Stage7Screen)
        };

        // Back is tested first, then the tutorial, then the levels, so if rectangles ever overlap
        // the earlier button wins.
        if (backButtonBounds.Contains(e.Location))
        {
            CloseRequest();
        }
        else if (tutorialButtonBounds.Contains(e.Location))
        {
            Context.GetSettings().SetNextForm(typeof(TutorialStep));
            Close();
        }
        else
        {
            for (int level = 1; level <= 7; level++)
            {
                // A click on a locked level fails this test and is ignored. For example, an
                // unregistered user clicking unlocked level 3 only sets showLockedMessage, while a
                // click on level 1 stores SolveStage1Step as the next form and closes.
                if (GetLevelBounds(level).Contains(e.Location) && Context.GetSettings().IsLevelUnlocked(level))
                {
                    // only the first level is open without registration
                    if (level > 1 && !IsRegistered())
                    {
                        showLockedMessage = true;
                    }
                    else
                    {
                        Context.GetSettings().SetNextForm(levelScreens[level - 1]);
                        Close();
                    }
                    // Stops at the first level whose rectangle holds the click.
                    break;
                }
            }
        }
        base.OnMouseClick(e);
    }
    #endregion

    #region layout
    /// <summary>
    /// With rowStep = 35 + 50 = 85, the rows start at y 150 (tutorial), 245 (levels 1-3), 330
    /// (levels 4-6), 415 (level 7) and 500 (bonuses). For ViewWidth 800, centerX = 400 - 90 = 310
    /// and rightX = 800 - 50 - 180 = 570, so the three columns sit at x 50, 310 and 570.
    /// </summary>
    private void LayoutButtons()
    {
        int top = 160;
        int buttonWidth = 180;
        int backButtonWidth = 100;
        int buttonHeight = 35;
        int rowStep = buttonHeight + 50;
        int margin = 50;
        int centerX = (int)(ViewWidth / 2 - 0.5 * buttonWidth);
        int rightX = ViewWidth - margin - buttonWidth;
        Size buttonSize = new Size(buttonWidth, buttonHeight);

        tutorialButtonBounds = new Rectangle(new Point(centerX, top - 10), buttonSize);
        SetLevelBounds(1, new Rectangle(new Point(margin, top + rowStep), buttonSize));
        SetLevelBounds(2, new Rectangle(new Point(centerX, top + rowStep), buttonSize));
        SetLevelBounds(3, new Rectangle(new Point(rightX, top + rowStep), buttonSize));
        SetLevelBounds(4, new Rectangle(new Point(margin, top + 2 * rowStep), buttonSize));
        SetLevelBounds(5, new Rectangle(new Point(centerX, top + 2 * rowStep), buttonSize));
        SetLevelBounds(6, new Rectangle(new Point(rightX, top + 2 * rowStep), buttonSize));
        SetLevelBounds(7, new Rectangle(new Point(centerX, top + 3 * rowStep), buttonSize));
        SetBonusBounds(1, new Rectangle(new Point(margin, top + 4 * rowStep), buttonSize));
        SetBonusBounds(2, new Rectangle(new Point(centerX, top + 4 * rowStep), buttonSize));
        SetBonusBounds(3, new Rectangle(new Point(rightX, top + 4 * rowStep), buttonSize));
        // The back button has a fixed position at (680, 550) that does not follow ViewWidth.
        backButtonBounds = new Rectangle(new Point(680, 550), new Size(backButtonWidth, buttonHeight));
    }
    #endregion

    #region drawing
    protected override void OnPaint(PaintEventArgs e)
    {
        // Nothing is drawn until a Direct3D device exists.
        if (Device == null)
        {
            return;
        }
        try
        {
            // EndScene runs in finally, so a throw during drawing still closes the frame.
            BeginScene();
            DrawScreen();
            if (showLockedMessage)
            {
                // Drawn after DrawScreen so the panel covers the buttons.
                DrawLockedMessage();
            }
        }
        finally
        {
            EndScene();
        }
    }

    /// <summary>
    /// For an 800 by 600 view the red panel spans (30, 130) to (770, 470), 740 by 340, and the
    /// heading is centred 10 pixels below its top. The body text area then uses margin 100 and top
    /// 140, starting at (100, 210) with size 600 by 250, and wraps words without clipping.
    /// </summary>
    private void DrawLockedMessage()
    {
        int margin = 30;
        int top = 130;
        Color panelColor = Color.DarkRed;
        Rectangle panel = new Rectangle(new Point(margin, top), new Size(ViewWidth - 2 * margin, ViewHeight - 2 * top));
        // The GDI graphics and back-buffer surface are disposed before the heading is drawn with
        // the Direct3D font.
        using (Surface surface = Device.GetBackBuffer(0, 0, BackBufferType.Mono))
        {
            using (Graphics g = surface.GetGraphics())
            {
                using (Brush brush = new SolidBrush(panelColor)) g.FillRectangle(brush, panel);
            }
        }
        HeadingFont.DrawText(null, ResourceStrings.GetString(-98996019), new Rectangle(panel.Location.X, panel.Location.Y + 10, panel.Width, panel.Height), DrawTextFormat.Center, Color.White);

        margin += 70;
        top += 10;
        int textOffset = 70;
        panel = new Rectangle(new Point(margin, top + textOffset), new Size(ViewWidth - 2 * margin, ViewHeight - 2 * top - textOffset));
        CaptionFont.DrawText(null, ResourceStrings.GetString(-98994742), panel, DrawTextFormat.WordBreak | DrawTextFormat.NoClip, Color.White);

        int buttonWidth = 200;
        int buttonHeight = 40;
        Size buttonSize = new Size(buttonWidth, buttonHeight);
        // The two buttons sit symmetrically around the centre, one button-width apart: the register
        // button spans centre-300 to centre-100 and the setup button spans centre+100 to
        // centre+300.
        Point registerLocation = new Point(ViewWidth / 2 - 3 * buttonWidth / 2, ViewHeight - top - buttonHeight);
        Point setupLocation = new Point(ViewWidth / 2 + buttonWidth / 2, ViewHeight - top - buttonHeight);
        // Both rectangles are reassigned on every paint of the message, so they always match what
        // was last drawn.
        RegisterButtonBounds = new Rectangle(registerLocation, buttonSize);
        SetupButtonBounds = new Rectangle(setupLocation, buttonSize);
        using (Surface surface = Device.GetBackBuffer(0, 0, BackBufferType.Mono))
        {
            using (Graphics g = surface.GetGraphics())
            {
                DrawRegisterButton(RegisterButtonBounds, SubtitleFont, g);
                DrawSetupButton(SetupButtonBounds, SubtitleFont, g);
            }
        }
    }

    private void DrawScreen()
    {
        DrawBackground();
        DrawScore();
        DrawButtons();
    }

    /// <summary>
    /// The caption is drawn at (5, 560) and the score 10 pixels lower at (5, 570), in gold with the
    /// italic score font.
    /// </summary>
    private void DrawScore()
    {
        Point location = new Point(5, 560);
        int offsetX = 0;
        int offsetY = 10;
        string score = Context.GetSettings().GetScoreText();
        CaptionFont.DrawText(null, ResourceStrings.GetString(-98993489), location, Color.White);
        scoreFont.DrawText(null, score, new Point(location.X + offsetX, location.Y + offsetY), Color.Gold);
    }

    /// <summary>
    /// Hovered unlocked buttons get a white frame over the normal fill, other unlocked buttons use
    /// the normal colour for both, and locked levels are grey throughout. Levels are drawn first,
    /// then back, then tutorial.
    /// </summary>
    private void DrawButtons()
    {
        Color disabledColor = Color.Gray;
        Color normalColor = Color.BlueViolet;
        Color highlightColor = Color.White;
        for (int level = 1; level <= 7; level++)
        {
            DrawLevelButton(level, disabledColor, normalColor, highlightColor);
        }
        DrawBackButton(highlightColor, normalColor);
        DrawTutorialButton(highlightColor, normalColor);
    }

    private void DrawTutorialButton(Color highlightColor, Color normalColor)
    {
        if (tutorialButtonHover)
        {
            DrawButton(tutorialButtonBounds, ResourceStrings.GetString(-98993482), highlightColor, normalColor);
        }
        else
        {
            DrawButton(tutorialButtonBounds, ResourceStrings.GetString(-98993482), normalColor, normalColor);
        }
        if (Context.GetSettings().IsTutorialCompleted())
        {
            DrawTick(tutorialButtonBounds);
        }
    }

    private void DrawBackButton(Color highlightColor, Color normalColor)
    {
        if (backButtonHover)
        {
            DrawButton(backButtonBounds, ResourceStrings.GetString(-98994275), highlightColor, normalColor);
            return;
        }
        DrawButton(backButtonBounds, ResourceStrings.GetString(-98994275), normalColor, normalColor);
    }

    private void DrawBonusButton(int index, Color disabledColor, Color normalColor, Color highlightColor)
    {
        string label = ResourceStrings.GetString(-98993536) + index;
        if (Context.GetSettings().IsBonusUnlocked(index))
        {
            if (IsBonusHover(index))
            {
                DrawButton(GetBonusBounds(index), label, highlightColor, normalColor);
            }
            else
            {
                DrawButton(GetBonusBounds(index), label, normalColor, normalColor);
            }
        }
        else
        {
            DrawButton(GetBonusBounds(index), label, disabledColor, disabledColor);
        }
        // The tick depends only on completion, not on whether the bonus is unlocked.
        if (Context.GetSettings().IsBonusCompleted(index))
        {
            DrawTick(GetBonusBounds(index));
        }
    }

    private void DrawTick(Rectangle bounds)
    {
        int gap = 10;
        // The tick sits 10 pixels right of the button's right edge, top-aligned; a button at x 50
        // with width 180 puts it at x 240.
        Point location = new Point(bounds.X + bounds.Width + gap, bounds.Y);
        // The tick bitmap is loaded from the startup path every time a tick is drawn, and released after.
        Bitmap tick = new Bitmap(Application.StartupPath + ResourceStrings.GetString(-98993517));
        using (Surface surface = Device.GetBackBuffer(0, 0, BackBufferType.Mono))
        {
            using (Graphics g = surface.GetGraphics())
            {
                g.DrawImage(tick, location);
            }
        }
        tick.Dispose();
    }

    private void DrawLevelButton(int level, Color disabledColor, Color normalColor, Color highlightColor)
    {
        string label = ResourceStrings.GetString(-98993414) + level;
        if (Context.GetSettings().IsLevelUnlocked(level))
        {
            if (IsLevelHover(level))
            {
                DrawButton(GetLevelBounds(level), label, highlightColor, normalColor);
            }
            else
            {
                DrawButton(GetLevelBounds(level), label, normalColor, normalColor);
            }
        }
        else
        {
            DrawButton(GetLevelBounds(level), label, disabledColor, disabledColor);
        }
        // A completed level shows its tick even when the level is drawn as locked.
        if (Context.GetSettings().IsLevelCompleted(level))
        {
            DrawTick(GetLevelBounds(level));
        }
    }

    /// <summary>
    /// The fill is drawn first so both borders stay on top. The border is then drawn twice with the
    /// gradient colours swapped: once on bounds and once on a rectangle grown by 4 on each side, so
    /// bounds (50, 245, 180, 35) give outer (46, 241, 188, 43). The text is drawn with the Direct3D
    /// font after the GDI objects are disposed.
    /// </summary>
    private void DrawButton(Rectangle bounds, string text, Color frameColor, Color fillColor)
    {
        Color textColor = Color.White;
        int border = 4;
        Rectangle outer = new Rectangle(new Point(bounds.X - border, bounds.Y - border), new Size(bounds.Width + 2 * border, bounds.Height + 2 * border));
        using (Surface surface = Device.GetBackBuffer(0, 0, BackBufferType.Mono))
        {
            using (Graphics g = surface.GetGraphics())
            {
                using (Brush brush = new SolidBrush(fillColor)) g.FillRectangle(brush, bounds);
                ColorHelper.DrawGradientBorder(g, border, bounds, frameColor, Color.CornflowerBlue);
                ColorHelper.DrawGradientBorder(g, border, outer, Color.CornflowerBlue, frameColor);
            }
        }
        buttonFont.DrawText(null, text, bounds, DrawTextFormat.Center | DrawTextFormat.VerticalCenter, textColor);
    }
    #endregion
}
