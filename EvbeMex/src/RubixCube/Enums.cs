namespace RubixCube.Utils
{
    /// <summary>
    /// The six sides. The 3D renderer names them TOP..COLUMN, the flat renderer and the editor use
    /// the other names for the same sides. Bottom/Down is COLUMN and Front is BOTTOM: in
    /// CubeRenderer2.GetTileRackMatrix COLUMN sits at -Y, opposite TOP, and BOTTOM is the unrotated
    /// face at -Z that faces the camera. Middle, the face lit between Right and Left in the
    /// tutorial, is that front face too.
    /// </summary>
    public enum SidePosition
    {
        TOP, RIGHT, BOTTOM, LEFT, ROW, COLUMN,
        Top = TOP, Up = TOP, Right = RIGHT, Left = LEFT,
        Front = BOTTOM, Middle = BOTTOM, Back = ROW, Bottom = COLUMN, Down = COLUMN
    }

    /// <summary>
    /// The nine faces of a side in row-major order, under the three sets of names the files use.
    /// </summary>
    public enum FacePosition
    {
        TOP_LEFT, TOP_CENTER, TOP_RIGHT, MIDDLE_LEFT, MIDDLE_CENTER, MIDDLE_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT,
        UpLeft = TOP_LEFT, Up = TOP_CENTER, UpRight = TOP_RIGHT, Left = MIDDLE_LEFT, Centre = MIDDLE_CENTER,
        Right = MIDDLE_RIGHT, DownLeft = BOTTOM_LEFT, Down = BOTTOM_CENTER, DownRight = BOTTOM_RIGHT,
        TopLeft = TOP_LEFT, TopCenter = TOP_CENTER, TopRight = TOP_RIGHT, MiddleLeft = MIDDLE_LEFT, Center = MIDDLE_CENTER,
        MiddleRight = MIDDLE_RIGHT, BottomLeft = BOTTOM_LEFT, BottomCenter = BOTTOM_CENTER, BottomRight = BOTTOM_RIGHT
    }

    public enum EdgePosition { ALL, NONE, TOP, BOTTOM, LEFT, RIGHT }

    public enum RotateDirection { CLOCKWISE, COUNTER_CLOCKWISE }

    /// <summary>
    /// Five modes, 0 to 4, in the order the tutorial walks them. FixedTurns and FlipCubeMode are the
    /// step-1 mode of their lessons, the slot where the others set AccordingToISTL. FlipMode is
    /// read as the second mode, AccordingToCube, since Stage7Screen sets it on the step after
    /// FlipCubeMode.
    /// </summary>
    public enum ControlMode
    {
        AccordingToISTL, AccordingToCube, AccordingToISTL1, VirtualCorners, Free,
        FixedTurns = AccordingToISTL, FlipCubeMode = AccordingToISTL, FlipMode = AccordingToCube
    }
}
