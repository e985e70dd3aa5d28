using RubixCube.Utils;

namespace Solver
{
    /// <summary>
    /// A quarter turn of one side, played with Cube.RotateSideClockwise or RotateSideAntiClockwise.
    /// </summary>
    public sealed class Move
    {
        public Move(SidePosition side, RotateDirection direction)
        {
            Side = side;
            Direction = direction;
        }

        public SidePosition Side { get; }

        public RotateDirection Direction { get; }
    }
}
