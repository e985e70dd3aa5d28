/*
 * Builds part of a Direct3D and WinForms game front end: a blank screen, a menu screen that draws
 * buttons beside a slowly spinning cube that keeps scrambling itself with random moves, and a
 * lookup that turns integer ids into text read from an embedded resource. The menu screen sets
 * hover flags on mouse move and reads them while painting. A click stores the next screen's type
 * through SetNextForm and then closes the form. Once the first-time prompt is shown, mouse input
 * reaches only its two buttons. Every caption comes from ResourceStrings.GetString, which decodes
 * records with XorCipher and caches them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using RubixCube.Utils;
using Font = Microsoft.DirectX.Direct3D.Font;

/// <summary>
/// An empty black screen; Escape leaves it for the menu.
/// </summary>
internal sealed class BlankScreen : GameFormBase
{
    public BlankScreen(CubeRenderer2 renderer) : base(renderer)
    {
    }
    /// <summary>
    /// Nothing is drawn between BeginScene and EndScene, so each frame holds only what those base
    /// calls produce.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        BeginScene();
        EndScene();
    }
    /// <summary>
    /// Only Escape is handled; every other key is ignored and is not passed to the base class.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Escape)
        {
            ExitScreen();
        }
    }
}
/// <summary>
/// Menu screen whose hover state is written by the mouse handlers and read on each paint; every
/// navigation stores a target form in settings before calling Close.
/// </summary>
internal sealed class PauseMenuScreen : GameFormBase
{
    /// <summary>
    /// The two prompt rectangles are assigned only in DrawPrompt. Until the prompt is first painted
    /// they are empty rectangles, which contain no point, so prompt clicks do nothing.
    /// </summary>
    private Rectangle playPromptBounds;
    private Rectangle levelSelectPromptBounds;
    private Rectangle newGameBounds;
    private Rectangle resumeBounds;
    private Rectangle levelSelectBounds;
    private Rectangle editorBounds;
    private Rectangle blankBounds;
    private Rectangle exitBounds;
    private Rectangle creditsBounds;
    /// <summary>
    /// Hover flags are cleared on every mouse move and at most one is set again, because each hover
    /// check returns on its first match.
    /// </summary>
    private bool isCreditsHovered;
    private bool isPlayPromptHovered;
    private bool isLevelSelectPromptHovered;
    private bool isNewGameHovered;
    private bool isResumeHovered;
    private bool isLevelSelectHovered;
    private bool isEditorHovered;
    private bool isBlankHovered;
    private bool isExitHovered;
    /// <summary>
    /// Only a first-time New Game click sets this, and nothing in this class sets it back to false.
    /// </summary>
    private bool isPromptShown;
    private Font bodyFont;
    private Font buttonFont;
    /// <summary>
    /// Running angle, grown by the settings' angle step on every Render call.
    /// </summary>
    private float rotation;
    /// <summary>
    /// SetNextForm(null) makes closing the window without a choice act like Exit. Opaque and
    /// AllPaintingInWmPaint stop WinForms from erasing the background, so Direct3D does all the
    /// painting.
    /// </summary>
    public PauseMenuScreen(CubeRenderer2 renderer) : base(renderer)
    {
        this.Text = ResourceStrings.GetString(-99019594);
        LayoutButtons();
        buttonFont = new Font(Device, 19, 15, FontWeight.Medium, 0, false, CharacterSet.Default, Precision.Default, FontQuality.Default, PitchAndFamily.DefaultPitch, string.Empty);
        Context.GetSettings().SetNextForm(null);
        bodyFont = new Font(Device, 16, 10, FontWeight.Light, 0, false, CharacterSet.Default, Precision.Default, FontQuality.Default, PitchAndFamily.DefaultPitch, string.Empty);
        this.SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
        IsReady = true;
    }
    /// <summary>
    /// Flags are cleared first so a button loses its highlight once the pointer leaves it. In
    /// prompt mode base.OnMouseMove is skipped and only the prompt buttons are tested.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        isLevelSelectPromptHovered = false;
        isPlayPromptHovered = false;
        isNewGameHovered = false;
        isResumeHovered = false;
        isBlankHovered = false;
        isLevelSelectHovered = false;
        isEditorHovered = false;
        isExitHovered = false;
        isCreditsHovered = false;
        if (!isPromptShown)
        {
            base.OnMouseMove(e);
            UpdateMenuHover(e);
            return;
        }
        UpdatePromptHover(e);
    }
    private void UpdatePromptHover(MouseEventArgs e)
    {
        if (levelSelectPromptBounds.Contains(e.Location))
        {
            isLevelSelectPromptHovered = true;
            return;
        }
        if (playPromptBounds.Contains(e.Location))
        {
            isPlayPromptHovered = true;
        }
    }
    private void UpdateMenuHover(MouseEventArgs e)
    {
        // The menu rectangles are stacked 65 pixels apart and are 40 tall, so they never overlap
        // and the early returns only save tests.
        if (newGameBounds.Contains(e.Location))
        {
            isNewGameHovered = true;
            return;
        }
        if (resumeBounds.Contains(e.Location))
        {
            isResumeHovered = true;
            return;
        }
        if (blankBounds.Contains(e.Location))
        {
            isBlankHovered = true;
            return;
        }
        if (levelSelectBounds.Contains(e.Location))
        {
            isLevelSelectHovered = true;
            return;
        }
        if (editorBounds.Contains(e.Location))
        {
            isEditorHovered = true;
            return;
        }
        if (creditsBounds.Contains(e.Location))
        {
            isCreditsHovered = true;
            return;
        }
        if (exitBounds.Contains(e.Location))
        {
            isExitHovered = true;
        }
    }
    /// <summary>
    /// Like mouse move, the base handler runs only while the prompt is hidden.
    /// </summary>
    protected override void OnMouseClick(MouseEventArgs e)
    {
        if (!isPromptShown)
        {
            base.OnMouseClick(e);
            HandleMenuClick(e);
            return;
        }
        HandlePromptClick(e);
    }
    private void HandlePromptClick(MouseEventArgs e)
    {
        // Level Select from the prompt clears the rotating side before leaving, like the menu's
        // Level Select button.
        if (levelSelectPromptBounds.Contains(e.Location))
        {
            Context.SetRotatingSide(null);
            Context.GetSettings().SetNextForm(typeof(LevelSelectForm));
            Close();
            return;
        }
        // Play starts a fresh game: new cube, move counter 0, new-game flag set, timer reset, then
        // SolverForm comes next.
        if (playPromptBounds.Contains(e.Location))
        {
            Context.SetRotatingSide(null);
            Context.SetCube(new RubixCube.Cube());
            Context.SetAnimating(true);
            Context.GetSettings().SetCounter(0);
            Context.GetSettings().SetNewGame(true);
            Context.GetSettings().GetTimer().Reset();
            Context.GetSettings().SetNextForm(typeof(SolverForm));
            Close();
        }
    }
    private void HandleMenuClick(MouseEventArgs e)
    {
        if (newGameBounds.Contains(e.Location))
        {
            // Returning players start at once with the same reset as the prompt's Play button;
            // first-time players get the prompt instead.
            if (Context.GetSettings().HasPlayedBefore())
            {
                Context.SetRotatingSide(null);
                Context.SetCube(new RubixCube.Cube());
                Context.SetAnimating(true);
                Context.GetSettings().SetCounter(0);
                Context.GetSettings().SetNewGame(true);
                Context.GetSettings().GetTimer().Reset();
                Context.GetSettings().SetNextForm(typeof(SolverForm));
                Close();
                return;
            }
            isPromptShown = true;
            return;
        }
        if (resumeBounds.Contains(e.Location))
        {
            // A set ready flag is flipped to false and the view reset before the resume check. If
            // CanResume is false the click does nothing more.
            if (Context.GetSettings().GetReady())
            {
                Context.GetSettings().SetReady(!Context.GetSettings().GetReady());
                ResetView();
            }
            if (CanResume())
            {
                Context.SetAnimating(false);
                Context.GetSettings().SetNextForm(typeof(SolverForm));
                Close();
                return;
            }
        }
        else
        {
            if (levelSelectBounds.Contains(e.Location))
            {
                Context.SetRotatingSide(null);
                Context.GetSettings().SetNextForm(typeof(LevelSelectForm));
                Close();
                return;
            }
            if (editorBounds.Contains(e.Location))
            {
                Context.SetRotatingSide(null);
                // The editor always opens on a new cube, not the one in play.
                Context.SetCube(new RubixCube.Cube());
                Context.GetSettings().SetNextForm(typeof(CubeEditorForm));
                Close();
                return;
            }
            if (blankBounds.Contains(e.Location))
            {
                Context.GetSettings().SetNextForm(typeof(BlankScreen));
                Close();
                return;
            }
            if (creditsBounds.Contains(e.Location))
            {
                Context.GetSettings().SetNextForm(typeof(AboutForm2));
                Close();
                return;
            }
            if (exitBounds.Contains(e.Location))
            {
                // A null next form is the exit path, the same value the constructor stores.
                Context.GetSettings().SetNextForm(null);
                Close();
            }
        }
    }
    private void LayoutButtons()
    {
        // Worked positions with top 130 and spacing 65: New Game y=130, Resume 195, Level Select
        // 260, Editor 325, Blank 390, Credits 455, Exit 520, which ends at 560; each gap is 25
        // pixels.
        int top = 130;
        int width = 260;
        int height = 40;
        int spacing = height + 25;
        int left = 50;
        newGameBounds = new Rectangle(new Point(left, top), new Size(width, height));
        resumeBounds = new Rectangle(new Point(left, top + spacing), new Size(width, height));
        levelSelectBounds = new Rectangle(new Point(left, top + 2 * spacing), new Size(width, height));
        editorBounds = new Rectangle(new Point(left, top + 3 * spacing), new Size(width, height));
        blankBounds = new Rectangle(new Point(left, top + 4 * spacing), new Size(width, height));
        creditsBounds = new Rectangle(new Point(left, top + 5 * spacing), new Size(width, height));
        exitBounds = new Rectangle(new Point(left, top + 6 * spacing), new Size(width, height));
    }
    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
    }
    protected override void OnPaint(PaintEventArgs e)
    {
        Render();
    }
    /// <summary>
    /// Skipped when there is no device. EndScene sits in finally, so a failure while drawing still
    /// closes the scene.
    /// </summary>
    public void Render()
    {
        if (Device == null)
        {
            return;
        }
        try
        {
            // The rotation angle grows by the angle step each frame, and the cube turns at half
            // that rate about Y.
            rotation += Context.GetSettings().GetAngleStep();
            BeginScene();
            DrawScene();
        }
        finally
        {
            EndScene();
        }
    }
    private void DrawScene()
    {
        DrawBackground();
        CaptionFont.DrawText(null, ResourceStrings.GetString(-99019538) + Context.GetSettings().GetTitle(), new Point(25, 20), Color.CornflowerBlue);
        DrawMenu();
        AnimateScramble();
        // Scales by 1.1, tilts 45 degrees about X and then about Z, turns about Y by half the
        // rotation plus pi, then shifts 2.9 right and 0.5 down. This puts the cube to the right of
        // the button column.
        Device.Transform.World = Matrix.Scaling(1.1f, 1.1f, 1.1f) * Matrix.RotationX(0.7853982f) * Matrix.RotationZ(0.7853982f) * Matrix.RotationY(0.5f * rotation + 3.1415927f) * Matrix.Translation(2.9f, -0.5f, 0f);
        Context.DrawAnimated(Device, 2f);
        // Drawn last so the prompt panel covers the menu and the cube.
        if (isPromptShown)
        {
            DrawPrompt();
        }
    }
    private void DrawPrompt()
    {
        int margin = 80;
        int top = 200;
        Color normalColor = Color.LightGray;
        Color hoverColor = Color.DarkGray;
        Color backColor = Color.Silver;
        // Example for an 800 by 600 view: the panel starts at (80,200) and is 640 by 200.
        Rectangle panel = new Rectangle(new Point(margin, top), new Size(ViewWidth - 2 * margin, ViewHeight - 2 * top));
        // The panel is filled with GDI+ through the back buffer's Graphics, which is released
        // before the Direct3D text calls.
        using (Surface backBuffer = Device.GetBackBuffer(0, 0, BackBufferType.Mono))
        {
            using (Graphics graphics = backBuffer.GetGraphics())
            {
                graphics.FillRectangle(new SolidBrush(backColor), panel);
            }
        }
        HeadingFont.DrawText(null, ResourceStrings.GetString(-99019522), new Rectangle(panel.Location.X, panel.Location.Y + 10, panel.Width, panel.Height), DrawTextFormat.Center, Color.White);
        // Text is inset 15 pixels further and starts 55 pixels below that inset top, leaving room
        // for the heading.
        margin += 15;
        top += 15;
        int textOffset = 55;
        panel = new Rectangle(new Point(margin, top + textOffset), new Size(ViewWidth - 2 * margin, ViewHeight - 2 * top - textOffset));
        bodyFont.DrawText(null, ResourceStrings.GetString(-99019536), panel, DrawTextFormat.WordBreak | DrawTextFormat.NoClip, Color.White);
        int buttonWidth = 200;
        int buttonHeight = 40;
        Size buttonSize = new Size(buttonWidth, buttonHeight);
        // Play starts 1.5 button widths left of centre and Level Select 0.5 right of it, leaving
        // one width between them. For 800 by 600 with top now 215, Play is at (100,345) and Level
        // Select at (500,345).
        Point leftPoint = new Point(ViewWidth / 2 - 3 * buttonWidth / 2, ViewHeight - top - buttonHeight);
        Point rightPoint = new Point(ViewWidth / 2 + buttonWidth / 2, ViewHeight - top - buttonHeight);
        // Bounds are rebuilt on every paint, so hit tests always match the last drawn layout.
        levelSelectPromptBounds = new Rectangle(rightPoint, buttonSize);
        playPromptBounds = new Rectangle(leftPoint, buttonSize);
        if (isLevelSelectPromptHovered)
        {
            DrawButton(levelSelectPromptBounds, ResourceStrings.GetString(-99019657), hoverColor, Color.White, SubtitleFont);
        }
        else
        {
            DrawButton(levelSelectPromptBounds, ResourceStrings.GetString(-99019657), normalColor, Color.White, SubtitleFont);
        }
        if (isPlayPromptHovered)
        {
            DrawButton(playPromptBounds, ResourceStrings.GetString(-99018760), hoverColor, Color.White, SubtitleFont);
            return;
        }
        DrawButton(playPromptBounds, ResourceStrings.GetString(-99018760), normalColor, Color.White, SubtitleFont);
    }
    /// <summary>
    /// Runs only while no side is rotating. An empty list is refilled with 100 random moves and
    /// that frame queues nothing; otherwise the first move is removed and queued. One move per idle
    /// frame keeps the cube scrambling without end.
    /// </summary>
    private void AnimateScramble()
    {
        Solver.Move move;
        if (!Context.GetRotatingSide().HasValue)
        {
            if (MoveList == null)
            {
                MoveList = new List<Solver.Move>();
            }
            if (MoveList.Count == 0)
            {
                MoveList = Solver.Scrambler.GetRandomMoveList(100);
                return;
            }
            move = MoveList[0];
            MoveList.Remove(move);
            QueueMove(move);
        }
    }
    /// <summary>
    /// A hovered button gets a light border; an idle one has a border the same colour as its fill.
    /// </summary>
    private void DrawMenu()
    {
        Color accentColor = Color.BlueViolet;
        Color lightColor = Color.AliceBlue;
        Color textColor = Color.AliceBlue;
        if (isNewGameHovered)
        {
            DrawMenuButton(newGameBounds, ResourceStrings.GetString(-99019699), textColor, lightColor, accentColor);
        }
        else
        {
            DrawMenuButton(newGameBounds, ResourceStrings.GetString(-99019699), textColor, accentColor, accentColor);
        }
        if (isResumeHovered)
        {
            DrawMenuButton(resumeBounds, ResourceStrings.GetString(-98996036), textColor, lightColor, accentColor);
        }
        else
        {
            DrawMenuButton(resumeBounds, ResourceStrings.GetString(-98996036), textColor, accentColor, accentColor);
        }
        if (isLevelSelectHovered)
        {
            DrawMenuButton(levelSelectBounds, ResourceStrings.GetString(-99019709), textColor, lightColor, accentColor);
        }
        else
        {
            DrawMenuButton(levelSelectBounds, ResourceStrings.GetString(-99019709), textColor, accentColor, accentColor);
        }
        if (isEditorHovered)
        {
            DrawMenuButton(editorBounds, ResourceStrings.GetString(-99019693), textColor, lightColor, accentColor);
        }
        else
        {
            DrawMenuButton(editorBounds, ResourceStrings.GetString(-99019693), textColor, accentColor, accentColor);
        }
        if (isBlankHovered)
        {
            DrawMenuButton(blankBounds, ResourceStrings.GetString(-98996045), textColor, lightColor, accentColor);
        }
        else
        {
            DrawMenuButton(blankBounds, ResourceStrings.GetString(-98996045), textColor, accentColor, accentColor);
        }
        if (isCreditsHovered)
        {
            DrawMenuButton(creditsBounds, ResourceStrings.GetString(-99019329), textColor, lightColor, accentColor);
        }
        else
        {
            DrawMenuButton(creditsBounds, ResourceStrings.GetString(-99019329), textColor, accentColor, accentColor);
        }
        if (isExitHovered)
        {
            DrawMenuButton(exitBounds, ResourceStrings.GetString(-98996071), textColor, lightColor, accentColor);
        }
        else
        {
            DrawMenuButton(exitBounds, ResourceStrings.GetString(-98996071), textColor, accentColor, accentColor);
        }
        // The corner button is drawn only when IsRegistered returns false.
        if (!IsRegistered())
        {
            DrawCornerButton();
        }
    }
    private void DrawCornerButton()
    {
        Color textColor = Color.BlueViolet;
        Color lightColor = Color.AliceBlue;
        Color hoverColor = Color.BlueViolet;
        int width = 160;
        int height = 40;
        int margin = 20;
        // Register and Setup get the same rectangle, 20 pixels in from the bottom-right corner.
        RegisterButtonBounds = new Rectangle(new Point(ViewWidth - width - margin, ViewHeight - height - margin), new Size(width, height));
        SetupButtonBounds = new Rectangle(new Point(ViewWidth - width - margin, ViewHeight - height - margin), new Size(width, height));
        if (!IsRegisterHovered)
        {
            DrawMenuButton(RegisterButtonBounds, ResourceStrings.GetString(-98995224), textColor, lightColor, lightColor);
            return;
        }
        DrawMenuButton(RegisterButtonBounds, ResourceStrings.GetString(-98995224), textColor, hoverColor, lightColor);
    }
    /// <summary>
    /// Fills the button, then draws two gradient borders in opposite colour order: one on the
    /// bounds and one on the bounds grown by 4 on each side. Example: (50,130,260,40) gives an
    /// outer rectangle of (46,126,268,48).
    /// </summary>
    private void DrawMenuButton(Rectangle bounds, string text, Color textColor, Color borderColor, Color fillColor)
    {
        int border = 4;
        Rectangle outer = new Rectangle(new Point(bounds.X - border, bounds.Y - border), new Size(bounds.Width + 2 * border, bounds.Height + 2 * border));
        using (Surface backBuffer = Device.GetBackBuffer(0, 0, BackBufferType.Mono))
        {
            using (Graphics graphics = backBuffer.GetGraphics())
            {
                using (Brush brush = new SolidBrush(fillColor)) graphics.FillRectangle(brush, bounds);
                ColorHelper.DrawGradientBorder(graphics, border, bounds, borderColor, Color.CornflowerBlue);
                ColorHelper.DrawGradientBorder(graphics, border, outer, Color.CornflowerBlue, borderColor);
            }
        }
        // Text is drawn with the Direct3D font after the Graphics is disposed, centred both ways.
        buttonFont.DrawText(null, text, bounds, DrawTextFormat.Center | DrawTextFormat.VerticalCenter, textColor);
    }
}
/// <summary>
/// Maps integer ids to strings decoded from an embedded resource stream. Synchronized so only one
/// thread at a time moves the shared reader's position.
/// </summary>
internal static class ResourceStrings
{
    private static System.IO.BinaryReader reader;
    private static byte[] sharedKey;
    private static short keyLength;
    private static bool isTampered;
    private static byte[] publicKeyToken;
    /// <summary>
    /// Capacity 438 matches the count at which the stream is closed below.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<int, string> cache = new System.Collections.Generic.Dictionary<int, string>(438);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public static string GetString(int id)
    {
        string result;
        if (cache.TryGetValue(id, out result))
        {
            return result;
        }
        System.Reflection.Assembly executing, calling;
        short headerLength;
        // The first uncached lookup opens the resource and reads a masked 16-bit header. Zero
        // means a fixed per-record key length follows; any other value is the length of one shared
        // key read right here.
        if (reader == null)
        {
            executing = System.Reflection.Assembly.GetExecutingAssembly();
            calling = System.Reflection.Assembly.GetCallingAssembly();
            isTampered = false;
            reader = new System.IO.BinaryReader(executing.GetManifestResourceStream("\u200B\u2009\u2004\u2008\u2002\u2006\u2001\u2001\u200B\u200A\u2002\u2004\u2006\u200A"));
            headerLength = (short)(reader.ReadInt16() ^ 32141);
            if (headerLength == 0)
            {
                keyLength = (short)(reader.ReadInt16() ^ 15621);
            }
            else
            {
                sharedKey = reader.ReadBytes(headerLength);
            }
            // The calling assembly's public key token drives an extra pass below; an empty token
            // counts as none.
            publicKeyToken = calling.GetName().GetPublicKeyToken();
            if (publicKeyToken != null && publicKeyToken.Length == 0)
            {
                publicKeyToken = null;
            }
        }
        // The id XORed with a constant gives the record's byte offset in the stream.
        int offset = id ^ -98995538;
        reader.BaseStream.Position = offset;
        byte[] key;
        short length;
        // The key is the shared key if one was read; otherwise its length is fixed, or read per
        // record and unmasked with the offset when the stored length is -1. A zero length yields a
        // null key.
        if (sharedKey != null)
        {
            key = sharedKey;
        }
        else
        {
            if (keyLength == -1)
            {
                length = (short)(reader.ReadInt16() ^ -7336 ^ offset);
            }
            else
            {
                length = keyLength;
            }
            if (length == 0)
            {
                key = null;
            }
            else
            {
                key = reader.ReadBytes(length);
            }
        }
        // The masked 32-bit size carries a flag in its top bit for one-byte characters; the bit is
        // cleared to leave the byte count.
        int size = reader.ReadInt32() ^ offset ^ 1096169206;
        bool isAscii = (size & int.MinValue) != 0;
        if (isAscii)
        {
            size &= int.MaxValue;
        }
        byte[] data = XorCipher.Decrypt(key, reader.ReadBytes(size));
        // When token presence differs from the flag, each byte is also XORed with a token byte
        // rotated left by 3, cycling through token bytes 0 to 7.
        if ((publicKeyToken != null) != isTampered)
        {
            for (int i = 0; i < size; i++)
            {
                byte tokenByte = publicKeyToken[i & 7];
                tokenByte = (byte)(tokenByte << 3 | tokenByte >> 5);
                data[i] = (byte)(data[i] ^ tokenByte);
            }
        }
        // One-byte characters are widened one by one; otherwise the bytes are read as UTF-16
        // little-endian.
        if (isAscii && !isTampered)
        {
            char[] chars = new char[size];
            for (int i = 0; i < size; i++)
            {
                chars[i] = (char)data[i];
            }
            result = new string(chars);
        }
        else
        {
            result = System.Text.Encoding.Unicode.GetString(data, 0, data.Length);
        }
        // Interned and cached, so later calls with the same id return the same instance without
        // touching the stream.
        result = string.Intern(result);
        cache.Add(id, result);
        // After 438 entries the stream is closed and key material dropped. Because reader is then
        // null, any later uncached id would reopen the resource.
        if (cache.Count == 438)
        {
            reader.Close();
            reader = null;
            publicKeyToken = null;
            sharedKey = null;
        }
        return result;
    }
}
/// <summary>
/// Decodes a byte array in place and returns that same array.
/// </summary>
internal static class XorCipher
{
    public static byte[] Decrypt(byte[] key, byte[] data)
    {
        byte keyByte = key[1];
        int length = data.Length;
        // The first chaining value comes from the data length and key byte 1, so the same bytes
        // decode differently at different lengths.
        byte previous = (byte)(length + 11 ^ keyByte + 7);
        // The generator seed combines key bytes 0 and 2 with the chaining value shifted left by 3.
        uint seed = (key[0] | (uint)key[2] << 8) + ((uint)previous << 3);
        ushort random = 0;
        for (int i = 0; i < length; i++)
        {
            // One linear congruential step every two bytes yields 16 bits. The even byte uses the
            // low 8 and the odd byte the high 8, after the shift.
            if ((i & 1) == 0)
            {
                seed = seed * 214013u + 2531011u;
                random = (ushort)(seed >> 16);
            }
            byte mask = (byte)random;
            random >>= 8;
            byte current = data[i];
            // Addition binds tighter than XOR, so each byte is XORed with key byte 1, the previous
            // byte plus 3, and the generator byte.
            data[i] = (byte)(current ^ keyByte ^ previous + 3 ^ mask);
            // The chain carries the encoded input byte, not the decoded one, so each output
            // depends on the byte before it in the input.
            previous = current;
        }
        return data;
    }
}
