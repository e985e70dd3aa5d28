/*
 * Drives CubeEditorForm through simulated clicks on a renderer from Screens and checks both the
 * cube model and the drawn pixels. The first test picks a colour swatch, then clicks a face and
 * checks that face's colour in the cube and the pixel colour at the click point. The second test
 * paints one face and expects no red in the message area. It then opens a SolverForm on the same
 * renderer and expects the cube flagged broken, with red in a new editor's message area. Frame
 * draws one frame and reads the back buffer it was drawn on.
 */
using System.Drawing;
using System.Reflection;
using RubixCube.Utils;

public class EditorTests
{
    // A click on swatch n selects colour n; a click on a face paints it, on the side drawn there.
    [Theory]
    [InlineData(170, 60, SidePosition.Up, FacePosition.UpLeft, 1)]
    [InlineData(40, 270, SidePosition.Right, FacePosition.DownLeft, 2)]
    [InlineData(250, 270, SidePosition.Front, FacePosition.DownRight, 0)]
    [InlineData(340, 230, SidePosition.Left, FacePosition.Centre, 4)]
    [InlineData(510, 190, SidePosition.Back, FacePosition.UpRight, 5)]
    [InlineData(210, 360, SidePosition.Down, FacePosition.Centre, 3)]
    public void ClickedFaceTakesTheSelectedColour(int x, int y, SidePosition side, FacePosition face, int colour)
    {
        CubeRenderer2 r = Screens.NewRenderer();
        using (CubeEditorForm editor = new CubeEditorForm(r))
        {
            // Swatches sit along y = 505, 60 pixels apart from x = 45. For example, colour 2 is
            // clicked at x = 165.
            Screens.Click(editor, 45 + 60 * colour, 505);
            Screens.Click(editor, x, y);
            Assert.Equal(colour, r.GetCube().GetSide(side).GetFace(face).Colour);
            Assert.Equal(ColorHelper.GetColour(colour).ToArgb(), Frame(editor).GetPixel(x, y).ToArgb());
        }
    }

    [Fact]
    public void PaintedImpossibleCubeShowsTheBrokenMessageOnceFreePlayHasOpenedOnIt()
    {
        CubeRenderer2 r = Screens.NewRenderer();
        using (CubeEditorForm editor = new CubeEditorForm(r))
        {
            // 105 is swatch 1 (45 + 60), and 170, 60 is the Up side's UpLeft face from the first
            // test case, so that face is repainted with colour 1.
            Screens.Click(editor, 105, 505);
            Screens.Click(editor, 170, 60);
            // Before any SolverForm has run on this cube, the message area holds no red.
            Assert.Equal(0, RedInMessageArea(editor));
        }
        using (new SolverForm(r, true))
            Assert.True(r.GetCube().IsCubeBroken);
        using (CubeEditorForm editor = new CubeEditorForm(r))
            Assert.NotEqual(0, RedInMessageArea(editor));
    }

    private static int RedInMessageArea(CubeEditorForm editor)
    {
        Bitmap frame = Frame(editor);
        int red = 0;
        // Counts pixels that are exactly Color.Red in the strip x 20 to 779, y 540 to 589. Any
        // count above zero counts as the message being shown.
        for (int x = 20; x < 780; x++)
            for (int y = 540; y < 590; y++)
                if (frame.GetPixel(x, y).ToArgb() == Color.Red.ToArgb())
                    red++;
        return red;
    }

    /// <summary>
    /// Draws one frame and returns the back buffer it was drawn on.
    /// </summary>
    internal static Bitmap Frame(GameFormBase form)
    {
        Screens.Paint(form);
        // Device is a non-public field of GameFormBase, and BackBuffer is an internal property of
        // the device, so both are read by reflection. The stub's property hands back its own
        // bitmap.
        object device = typeof(GameFormBase).GetField("Device", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        return (Bitmap)device.GetType().GetProperty("BackBuffer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(device);
    }
}
