/*
 * Checks the Cube model's turns and file loading by comparing whole faces as text. Faces writes
 * each of the six sides as a row of nine colour digits, so a cube is compared as one string,
 * either with Solved or with AfterTurns. The tests cover three things: turning each side and
 * turning it back, four quarter turns in either direction, and a fixed six-turn sequence. A fourth
 * test loads a hand-written file of the AfterTurns digits.
 */
using System.IO;
using System.Text;
using RubixCube;
using RubixCube.Utils;

public class CubeTests
{
    [Theory]
    [InlineData(SidePosition.TOP)]
    [InlineData(SidePosition.RIGHT)]
    [InlineData(SidePosition.BOTTOM)]
    [InlineData(SidePosition.LEFT)]
    [InlineData(SidePosition.ROW)]
    [InlineData(SidePosition.COLUMN)]
    public void SideTurnedAndTurnedBackIsSolved(SidePosition side)
    {
        Cube cube = new Cube();
        cube.RotateSideClockwise(side);
        // Without this check, a turn that changed nothing would still pass the test.
        Assert.NotEqual(Solved, Faces(cube));
        cube.RotateSideAntiClockwise(side);
        Assert.Equal(Solved, Faces(cube));
    }

    [Theory]
    [InlineData(SidePosition.TOP)]
    [InlineData(SidePosition.RIGHT)]
    [InlineData(SidePosition.BOTTOM)]
    [InlineData(SidePosition.LEFT)]
    [InlineData(SidePosition.ROW)]
    [InlineData(SidePosition.COLUMN)]
    public void FourQuarterTurnsRestoreTheCube(SidePosition side)
    {
        Cube cube = new Cube();
        for (int i = 1; i <= 4; i++)
        {
            cube.RotateSideClockwise(side);
            // The cube must stay unsolved until the fourth quarter turn. For example, i = 2
            // expects false and i = 4 expects true, so a side that came back early fails.
            Assert.Equal(i == 4, Faces(cube) == Solved);
        }
        for (int i = 1; i <= 4; i++)
        {
            cube.RotateSideAntiClockwise(side);
            Assert.Equal(i == 4, Faces(cube) == Solved);
        }
    }

    // The faces after TOP, RIGHT, BOTTOM', ROW, COLUMN', LEFT, worked out apart from the model
    // from CubeRenderer2's tile matrices.
    private const string AfterTurns = "432402432\n010010000\n321321331\n555534555\n341041311\n254254224\n";

    [Fact]
    public void KnownTurnsGiveKnownFaces()
    {
        Cube cube = new Cube();
        cube.RotateSideClockwise(SidePosition.TOP);
        cube.RotateSideClockwise(SidePosition.RIGHT);
        cube.RotateSideAntiClockwise(SidePosition.BOTTOM);
        cube.RotateSideClockwise(SidePosition.ROW);
        cube.RotateSideAntiClockwise(SidePosition.COLUMN);
        cube.RotateSideClockwise(SidePosition.LEFT);
        Assert.Equal(AfterTurns, Faces(cube));
    }

    [Fact]
    public void HandWrittenFileLoads()
    {
        string path = Path.GetTempFileName();
        // The file is written with CRLF line ends, so the test passes only if Load reads the same
        // digits across "\r\n" breaks.
        File.WriteAllText(path, AfterTurns.Replace("\n", "\r\n"));
        Cube cube = new Cube();
        cube.Load(path);
        File.Delete(path);
        Assert.Equal(AfterTurns, Faces(cube));
    }

    /// <summary>
    /// A new Cube is expected to read this way: side n has colour n on all nine of its faces.
    /// </summary>
    private const string Solved = "000000000\n111111111\n222222222\n333333333\n444444444\n555555555\n";

    private static string Faces(Cube cube)
    {
        StringBuilder text = new StringBuilder();
        for (int i = 0; i < 54; i++)
        {
            // i / 9 picks the side and i % 9 the face within it. For example, i = 13 reads side 1,
            // face 4, and a newline follows every ninth digit.
            text.Append(cube.GetSide((SidePosition)(i / 9)).GetFace((FacePosition)(i % 9)).Colour);
            if (i % 9 == 8)
            {
                text.Append('\n');
            }
        }
        return text.ToString();
    }
}
