/*
 * Lets the user colour the cube by clicking on it. The six faces are drawn flat through GDI onto
 * the Direct3D back buffer, next to a colour palette and a spinning 3D preview of the same cube. A
 * click inside a face rectangle writes the selected colour into the facelet under the pointer, and
 * the same click then goes to the palette handler. Each paint advances the preview angle and turns
 * lighting off for the flat drawing and back on for the 3D cube. When the cube is marked broken,
 * each paint also adds a message.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using RubixCube;
using RubixCube.Utils;
using Font = Microsoft.DirectX.Direct3D.Font;

/// <summary>
/// Lets the user paint the faces of the cube.
/// </summary>
internal sealed partial class CubeEditorForm : GameFormBase {
    /// <summary>
    /// Four vertices with position and colour only, so unlike the buffer the base form hands to the
    /// renderer it carries no normals.
    /// </summary>
    private VertexBuffer verticesSmall;
    /// <summary>
    /// Grows each frame by the settings' angle step, so the preview spin speed follows that
    /// setting.
    /// </summary>
    private float spinAngle;

    private Font labelFont;
    private Font valueFont;

    /// <summary>
    /// Colour index written into a facelet on each face click; it stays 0 until something else
    /// changes it.
    /// </summary>
    private int selectedColor;

    /// <summary>
    /// Screen layout of the flat faces; OnPaint draws into these rectangles and OnMouseClick
    /// hit-tests them, so both follow the same layout.
    /// </summary>
    private Rectangle upSide;
    private Rectangle rightSide;
    private Rectangle frontSide;
    private Rectangle backSide;
    private Rectangle leftSide;
    private Rectangle downSide;

    private Rectangle firstSwatch;
    private Rectangle secondSwatch;
    private Rectangle thirdSwatch;
    private Rectangle fourthSwatch;
    private Rectangle fifthSwatch;
    private Rectangle sixthSwatch;

    public CubeEditorForm(CubeRenderer2 context) : base(context) {
        CurrentScreenType = typeof(CubeEditorForm);
        this.Text = ResourceStrings.GetString(-98994191);

        SetupFaceAreas();
        SetupPalette();

        verticesSmall = new VertexBuffer(
            typeof(CustomVertex.PositionColored),
            4,
            Device,
            Usage.None,
            VertexFormats.Position | VertexFormats.Diffuse,
            Pool.Managed);

        // Opaque with AllPaintingInWmPaint stops Windows from erasing the background, so the
        // Direct3D frame is not blanked between paints.
        base.Show();
        this.SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);

        // Replaces the base form's heading font with a larger 50 by 40 heavy font for this screen.
        HeadingFont = new Font(
            Device,
            50,
            40,
            FontWeight.Heavy,
            0,
            false,
            CharacterSet.Default,
            Precision.Default,
            FontQuality.Default,
            PitchAndFamily.DefaultPitch,
            string.Empty);

        labelFont = new Font(
            Device,
            14,
            9,
            FontWeight.Heavy,
            0,
            false,
            CharacterSet.Default,
            Precision.Default,
            FontQuality.Default,
            PitchAndFamily.DefaultPitch,
            string.Empty);

        valueFont = new Font(
            Device,
            24,
            15,
            FontWeight.Normal,
            0,
            false,
            CharacterSet.Default,
            Precision.Default,
            FontQuality.Proof,
            PitchAndFamily.DefaultPitch,
            string.Empty);
    }

    protected override void OnPaint(PaintEventArgs e) {
        // Without a device there is nothing to render into, so the paint is skipped.
        if (Device == null)
            return;

        try {
            // The angle accumulates without wrapping; a step of 0.05 gives 0.5 radians after ten
            // paints.
            spinAngle += ActiveSession.GetAngleStep();

            SetupPerspectiveProjection();
            // Lighting is off so the flat faces and the palette show their colours unshaded.
            Device.RenderState.Lighting = false;

            BeginScene();
            base.SetupCamera();

            CubeRenderer renderer = new CubeRenderer();

            // GDI draws straight onto the back buffer; the using blocks release the Graphics and
            // then the surface before the 3D drawing continues.
            using (Surface s = Device.GetBackBuffer(0, 0, BackBufferType.Mono)) {
                using (Graphics graphics = s.GetGraphics()) {
                    renderer.DrawCube(
                        graphics,
                        Context.GetCube(),
                        upSide,
                        leftSide,
                        frontSide,
                        rightSide,
                        backSide,
                        downSide);
                }
            }

            DrawColorPicker();

            Device.RenderState.Lighting = true;

            // Spinning preview of the cube
            Device.Transform.World =
                Matrix.Scaling(0.8f, 0.8f, 0.8f) *
                Matrix.RotationX((float)Math.PI / 4) *
                Matrix.RotationZ((float)Math.PI / 4) *
                Matrix.RotationY(spinAngle + (float)Math.PI) *
                Matrix.Translation(4.5f, 0.4f, 0f);

            // Draws with the world matrix set just above. The cube is scaled to 0.8, tilted by π/4
            // about X and Z, and spun about Y by spinAngle plus π. The translation comes last, so
            // the cube turns about its own centre and then sits at (4.5, 0.4, 0).
            Context.Draw(Device);

            // The broken flag is set by SolverForm when its solver finds no solution.
            if (Context.GetCube().IsCubeBroken) {
                DrawBrokenCubeMessage();
            }

            Device.RenderState.Lighting = true;
        } finally {
            // Closing the scene in finally means it ends even if a draw call throws.
            EndScene();
        }
    }

    protected override void OnMouseClick(MouseEventArgs e) {
        base.OnMouseClick(e);

        // Every face uses upSide's size, so all six rectangles are expected to be the same size.
        Size faceSize = new Size(upSide.Width, upSide.Height);

        // The two arrays pair up by index, and the loop stops at the first rectangle that holds
        // the point, so earlier entries win if rectangles overlap.
        Rectangle[] sides = { upSide, rightSide, frontSide, backSide, leftSide, downSide };
        SidePosition[] positions = {
            SidePosition.Up, SidePosition.Right, SidePosition.Front,
            SidePosition.Back, SidePosition.Left, SidePosition.Down };

        for (int i = 0; i < sides.Length; i++) {
            if (sides[i].Contains(e.Location)) {
                // The click is made relative to the face's corner; with the face at (100, 50) and
                // a click at (130, 70), the lookup gets (30, 20).
                FacePosition position = GetFacePosition(new Point(e.X - sides[i].X, e.Y - sides[i].Y), faceSize);
                Context.GetCube().GetSide(positions[i]).SetFace(position, new Face(selectedColor, position));
                break;
            }
        }

        // Runs after the face is painted with the same event, so a palette click changes the
        // colour only for later clicks.
        SelectColor(e);
    }

    /// <summary>
    /// Only forwards to the base hover tracking.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e) {
        base.OnMouseMove(e);
    }
}
