using RubixCube.Utils;

namespace RubixCube
{
    /// <summary>
    /// One coloured square of a side. The colour is an index 0 to 5 that ColorHelper turns into a
    /// colour; a solved cube has colour n on side n. The side keeps its faces by position, so the
    /// position given here only says where the face is meant to go.
    /// </summary>
    public sealed class Face
    {
        public Face(int colour, FacePosition position)
        {
            Colour = colour;
        }

        public int Colour { get; }
    }
}
