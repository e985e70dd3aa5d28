using System;
using System.Collections.Generic;
using RubixCube.Utils;

namespace Solver
{
    public static class Scrambler
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// count quarter turns of random sides in random directions.
        /// </summary>
        public static List<Move> GetRandomMoveList(int count)
        {
            List<Move> moves = new List<Move>();
            for (int i = 0; i < count; i++)
            {
                // Next(6) picks a side 0 to 5 and Next(2) a direction 0 or 1; a count of zero or
                // less gives an empty list.
                moves.Add(new Move((SidePosition)random.Next(6), (RotateDirection)random.Next(2)));
            }
            return moves;
        }
    }
}
