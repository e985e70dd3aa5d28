using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using RubixCube.Utils;

/// <summary>
/// The editor's layout: the six sides as flat maps and a palette of the six colours.
/// </summary>
internal sealed partial class CubeEditorForm {
    private void SetupFaceAreas() {
        int size = 120;
        upSide = new Rectangle(150, 40, size, size);
        // As in free play: the renderer places RIGHT at -X, left of the front side.
        rightSide = new Rectangle(20, 170, size, size);
        frontSide = new Rectangle(150, 170, size, size);
        leftSide = new Rectangle(280, 170, size, size);
        backSide = new Rectangle(410, 170, size, size);
        downSide = new Rectangle(150, 300, size, size);
    }

    private void SetupPalette() {
        firstSwatch = new Rectangle(20, 480, 50, 50);
        secondSwatch = new Rectangle(80, 480, 50, 50);
        thirdSwatch = new Rectangle(140, 480, 50, 50);
        fourthSwatch = new Rectangle(200, 480, 50, 50);
        fifthSwatch = new Rectangle(260, 480, 50, 50);
        sixthSwatch = new Rectangle(320, 480, 50, 50);
    }

    private Rectangle[] GetSwatches() {
        return new Rectangle[] { firstSwatch, secondSwatch, thirdSwatch, fourthSwatch, fifthSwatch, sixthSwatch };
    }

    /// <summary>
    /// The swatch of colour n is filled with that colour; the selected one has a white frame.
    /// </summary>
    private void DrawColorPicker() {
        Rectangle[] swatches = GetSwatches();
        using (Surface surface = Device.GetBackBuffer(0, 0, BackBufferType.Mono))
        using (Graphics g = surface.GetGraphics()) {
            for (int i = 0; i < swatches.Length; i++) {
                using (Brush brush = new SolidBrush(ColorHelper.GetColour(i))) g.FillRectangle(brush, swatches[i]);
                if (i == selectedColor)
                    using (Pen pen = new Pen(Color.White, 3)) g.DrawRectangle(pen, swatches[i]);
            }
        }
    }

    private void DrawBrokenCubeMessage() {
        HeadingFont.DrawText(null, ResourceStrings.GetString(-99018262), new Rectangle(20, 540, 760, 50), DrawTextFormat.Left | DrawTextFormat.WordBreak, Color.Red);
    }

    /// <summary>
    /// The point is relative to the side's corner; the side is a 3 by 3 grid, row by row.
    /// </summary>
    private FacePosition GetFacePosition(Point point, Size size) {
        int column = point.X * 3 / size.Width;
        int row = point.Y * 3 / size.Height;
        return (FacePosition)(row * 3 + column);
    }

    private void SelectColor(MouseEventArgs e) {
        Rectangle[] swatches = GetSwatches();
        for (int i = 0; i < swatches.Length; i++) {
            if (swatches[i].Contains(e.Location))
                selectedColor = i;
        }
    }
}
