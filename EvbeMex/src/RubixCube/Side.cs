using RubixCube.Utils;

namespace RubixCube
{
    /// <summary>
    /// One side of the cube: nine faces in FacePosition order, row by row from the top-left.
    /// </summary>
    public sealed class Side
    {
        private readonly Face[] faces = new Face[9];

        public Side(int colour)
        {
            for (int i = 0; i < faces.Length; i++)
            {
                faces[i] = new Face(colour, (FacePosition)i);
            }
        }

        public Face GetFace(FacePosition position)
        {
            return faces[(int)position];
        }

        public void SetFace(FacePosition position, Face face)
        {
            faces[(int)position] = face;
        }
    }
}
