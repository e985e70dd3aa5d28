using System.Collections.Generic;

namespace Solver
{
    /// <summary>
    /// The list of moves the solver logs for the screens to play.
    /// </summary>
    public sealed class MoveTracker
    {
        private readonly List<Move> moves = new List<Move>();

        public void NewMoveList()
        {
            moves.Clear();
        }

        public void AddMove(Move move)
        {
            moves.Add(move);
        }

        public int GetMoveCount()
        {
            return moves.Count;
        }

        /// <summary>
        /// A copy of the logged moves, first move first.
        /// </summary>
        public List<Move> GetMoves()
        {
            return new List<Move>(moves);
        }
    }
}
