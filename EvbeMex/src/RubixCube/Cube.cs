using System.IO;
using RubixCube.Utils;

namespace RubixCube
{
    /// <summary>
    /// The cube as six sides of nine faces. A new cube is solved: side n has colour n all over.
    /// </summary>
    public sealed class Cube
    {
        private readonly Side[] sides = new Side[6];

        public Cube()
        {
            for (int i = 0; i < sides.Length; i++)
            {
                sides[i] = new Side(i);
            }
        }

        /// <summary>
        /// Set by the solver screen when the solver finds the cube cannot be solved.
        /// </summary>
        public bool IsCubeBroken { get; set; }

        public Side GetSide(SidePosition position)
        {
            return sides[(int)position];
        }

        /// <summary>
        /// Reads a cube file: 54 colour digits, one line of nine per side in SidePosition order
        /// (TOP, RIGHT, BOTTOM, LEFT, ROW, COLUMN), each line row by row from the top-left face.
        /// Anything that is not a digit (line breaks, spaces) is skipped.
        /// </summary>
        public void Load(string path)
        {
            int i = 0;
            foreach (char c in File.ReadAllText(path))
            {
                if (c >= '0' && c <= '9')
                {
                    FacePosition position = (FacePosition)(i % 9);
                    sides[i / 9].SetFace(position, new Face(c - '0', position));
                    i++;
                }
            }
        }

        public void RotateSideClockwise(SidePosition side)
        {
            Turn(side, true);
        }

        public void RotateSideAntiClockwise(SidePosition side)
        {
            Turn(side, false);
        }

        private void Turn(SidePosition side, bool clockwise)
        {
            // The side's own faces turn a quarter; seen from outside, clockwise carries top-left to
            // top-right, as CubeRenderer2 draws the face with RotationZ(-theta).
            Side own = GetSide(side);
            Cycle(clockwise, own, own, own, own,
                FacePosition.TOP_LEFT, FacePosition.TOP_RIGHT, FacePosition.BOTTOM_RIGHT, FacePosition.BOTTOM_LEFT);
            Cycle(clockwise, own, own, own, own,
                FacePosition.TOP_CENTER, FacePosition.MIDDLE_RIGHT, FacePosition.BOTTOM_CENTER, FacePosition.MIDDLE_LEFT);

            // Place j of each strip moves on to place j of the next strip.
            SidePosition[] ring = ringSides[(int)side];
            FacePosition[][] strips = ringFaces[(int)side];
            for (int j = 0; j < 3; j++)
            {
                Cycle(clockwise, GetSide(ring[0]), GetSide(ring[1]), GetSide(ring[2]), GetSide(ring[3]),
                    strips[0][j], strips[1][j], strips[2][j], strips[3][j]);
            }
        }

        /// <summary>
        /// Clockwise, the face at a moves to b, b to c, c to d and d to a; anticlockwise the other
        /// way round.
        /// </summary>
        private static void Cycle(bool clockwise, Side sa, Side sb, Side sc, Side sd,
            FacePosition a, FacePosition b, FacePosition c, FacePosition d)
        {
            int ca = sa.GetFace(a).Colour;
            int cb = sb.GetFace(b).Colour;
            int cc = sc.GetFace(c).Colour;
            int cd = sd.GetFace(d).Colour;
            if (clockwise)
            {
                sa.SetFace(a, new Face(cd, a));
                sb.SetFace(b, new Face(ca, b));
                sc.SetFace(c, new Face(cb, c));
                sd.SetFace(d, new Face(cc, d));
            }
            else
            {
                sa.SetFace(a, new Face(cb, a));
                sb.SetFace(b, new Face(cc, b));
                sc.SetFace(c, new Face(cd, c));
                sd.SetFace(d, new Face(ca, d));
            }
        }

        // For each turning side, the four neighbours whose strips turn with it, in the order a
        // clockwise turn carries them, and below the strips themselves. These follow
        // CubeRenderer2: getEdges names the strips, and turning each tile of a strip a quarter with
        // GetTileRackMatrix's mRotate (dir -1 for clockwise) lands it on the listed face of the
        // next strip.
        private static readonly SidePosition[][] ringSides =
        {
            new[] { SidePosition.RIGHT, SidePosition.ROW, SidePosition.LEFT, SidePosition.BOTTOM },   // TOP
            new[] { SidePosition.TOP, SidePosition.BOTTOM, SidePosition.COLUMN, SidePosition.ROW },   // RIGHT
            new[] { SidePosition.TOP, SidePosition.LEFT, SidePosition.COLUMN, SidePosition.RIGHT },   // BOTTOM
            new[] { SidePosition.TOP, SidePosition.ROW, SidePosition.COLUMN, SidePosition.BOTTOM },   // LEFT
            new[] { SidePosition.TOP, SidePosition.RIGHT, SidePosition.COLUMN, SidePosition.LEFT },   // ROW
            new[] { SidePosition.RIGHT, SidePosition.BOTTOM, SidePosition.LEFT, SidePosition.ROW },   // COLUMN
        };

        private static readonly FacePosition[] topStrip = { FacePosition.TOP_LEFT, FacePosition.TOP_CENTER, FacePosition.TOP_RIGHT };
        private static readonly FacePosition[] bottomStrip = { FacePosition.BOTTOM_LEFT, FacePosition.BOTTOM_CENTER, FacePosition.BOTTOM_RIGHT };
        private static readonly FacePosition[] leftStrip = { FacePosition.TOP_LEFT, FacePosition.MIDDLE_LEFT, FacePosition.BOTTOM_LEFT };
        private static readonly FacePosition[] rightStrip = { FacePosition.TOP_RIGHT, FacePosition.MIDDLE_RIGHT, FacePosition.BOTTOM_RIGHT };
        private static readonly FacePosition[] leftStripUp = { FacePosition.BOTTOM_LEFT, FacePosition.MIDDLE_LEFT, FacePosition.TOP_LEFT };
        private static readonly FacePosition[] rightStripUp = { FacePosition.BOTTOM_RIGHT, FacePosition.MIDDLE_RIGHT, FacePosition.TOP_RIGHT };
        private static readonly FacePosition[] topStripBack = { FacePosition.TOP_RIGHT, FacePosition.TOP_CENTER, FacePosition.TOP_LEFT };
        private static readonly FacePosition[] bottomStripBack = { FacePosition.BOTTOM_RIGHT, FacePosition.BOTTOM_CENTER, FacePosition.BOTTOM_LEFT };

        private static readonly FacePosition[][][] ringFaces =
        {
            new[] { topStrip, topStrip, topStrip, topStrip },                  // TOP
            new[] { leftStrip, leftStrip, leftStrip, rightStripUp },           // RIGHT
            new[] { bottomStrip, leftStrip, topStripBack, rightStripUp },      // BOTTOM
            new[] { rightStrip, leftStripUp, rightStrip, rightStrip },         // LEFT
            new[] { topStrip, leftStripUp, bottomStripBack, rightStrip },      // ROW
            new[] { bottomStrip, bottomStrip, bottomStrip, bottomStrip },      // COLUMN
        };
    }
}
