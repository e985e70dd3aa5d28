using System;
using System.Collections.Generic;
using RubixCube;
using RubixCube.Utils;

namespace Solver
{
    /// <summary>
    /// Solves the cube by the beginner's layer-by-layer method, in seven stages:
    /// 1 the cross of the first layer, 2 the corners of the first layer, 3 the edges of the middle
    /// layer, 4 the cross of the last layer (its edges turned up), 5 the last-layer edges in place,
    /// 6 the last-layer corners in place, 7 the last-layer corners turned.
    /// The first layer is TOP and the last layer is COLUMN, the side opposite it. A stage is done
    /// when its pieces match the centres, so any colouring of the centres is solved the same way.
    /// The solver works on a copy of the cube's 54 colours, at index side * 9 + face (SidePosition
    /// and FacePosition order), and logs the moves it finds into the tracker.
    /// </summary>
    public sealed class Solver
    {
        private readonly string cachePath;
        private readonly string dataPath;
        private readonly MoveTracker tracker;

        public Solver(string cachePath, string dataPath, MoveTracker tracker)
        {
            this.cachePath = cachePath;
            this.dataPath = dataPath;
            this.tracker = tracker;
        }

        /// <summary>
        /// The first stage, 1 to 7, that the cube has not done yet; 8 for a solved cube.
        /// </summary>
        public int GetCurrentMode(Cube cube)
        {
            return GetMode(Read(cube));
        }

        /// <summary>
        /// Logs the moves of every stage that is not done yet and answers true, or answers false
        /// and logs nothing when the cube cannot be solved. The cube is not changed. The moves are
        /// only logged here, so frameRate is not used.
        /// </summary>
        public bool Solve(Cube cube, int frameRate)
        {
            int[] state = Read(cube);
            if (!IsSolvable(state))
            {
                return false;
            }

            List<int> moves = new List<int>();
            for (int stage = 1; stage <= 7; stage++)
            {
                if (!IsStageDone(state, stage))
                {
                    SolveStage(stage, state, moves);
                }
            }

            if (GetMode(state) != 8)
            {
                return false;
            }
            Log(moves);
            return true;
        }

        public void Stage1_PopulateMoveTracker(Cube cube)
        {
            PopulateMoveTracker(1, cube);
        }

        public void Stage2_PopulateMoveTracker(Cube cube)
        {
            PopulateMoveTracker(2, cube);
        }

        public void Stage3_PopulateMoveTracker(Cube cube)
        {
            PopulateMoveTracker(3, cube);
        }

        public void Stage4_PopulateMoveTracker(Cube cube)
        {
            PopulateMoveTracker(4, cube);
        }

        public void Stage5_PopulateMoveTracker(Cube cube)
        {
            PopulateMoveTracker(5, cube);
        }

        public void Stage6_PopulateMoveTracker(Cube cube)
        {
            PopulateMoveTracker(6, cube);
        }

        public void Stage7_PopulateMoveTracker(Cube cube)
        {
            PopulateMoveTracker(7, cube);
        }

        /// <summary>
        /// Logs the moves that finish the stage from the cube as it stands, the earlier stages
        /// being done.
        /// </summary>
        private void PopulateMoveTracker(int stage, Cube cube)
        {
            List<int> moves = new List<int>();
            SolveStage(stage, Read(cube), moves);
            Log(moves);
        }

        private void Log(List<int> moves)
        {
            foreach (int m in moves)
            {
                tracker.AddMove(new Move((SidePosition)(m / 2), (RotateDirection)(m % 2)));
            }
        }

        #region Stages
        private static int GetMode(int[] s)
        {
            for (int stage = 1; stage <= 7; stage++)
            {
                if (!IsStageDone(s, stage))
                {
                    return stage;
                }
            }
            return 8;
        }

        private static bool IsStageDone(int[] s, int stage)
        {
            switch (stage)
            {
                case 1:
                    return EdgesSolved(s, 0, 3);
                case 2:
                    return CornersSolved(s, 0, 3);
                case 3:
                    return EdgesSolved(s, 4, 7);
                case 4:
                    // Each last-layer edge shows the last layer's colour on the last layer.
                    for (int i = 8; i < 12; i++)
                    {
                        if (s[edges[i][0]] != s[Centre(edges[i][0])])
                        {
                            return false;
                        }
                    }
                    return true;
                case 5:
                    return EdgesSolved(s, 8, 11);
                case 6:
                    // Each last-layer corner holds its three colours, turned any way.
                    for (int i = 4; i < 8; i++)
                    {
                        foreach (int f in corners[i])
                        {
                            int home = s[Centre(f)];
                            if (s[corners[i][0]] != home && s[corners[i][1]] != home && s[corners[i][2]] != home)
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                default:
                    return CornersSolved(s, 4, 7);
            }
        }

        private static bool StagesDone(int[] s, int last)
        {
            for (int stage = 1; stage <= last; stage++)
            {
                if (!IsStageDone(s, stage))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Plays the stage on the state and appends its moves. Stages 2 and 3 place one piece at a
        /// time, each search keeping what is already done.
        /// </summary>
        private static void SolveStage(int stage, int[] state, List<int> moves)
        {
            switch (stage)
            {
                case 1:
                    SolveCross(state, moves);
                    break;
                case 2:
                    for (int k = 0; k < 4; k++)
                    {
                        int last = k;
                        if (!Search(state, firstCornerMacros, s => StagesDone(s, 1) && CornersSolved(s, 0, last), 3, moves))
                        {
                            return;
                        }
                    }
                    break;
                case 3:
                    for (int k = 4; k < 8; k++)
                    {
                        int last = k;
                        if (!Search(state, middleEdgeMacros, s => StagesDone(s, 2) && EdgesSolved(s, 4, last), 3, moves))
                        {
                            return;
                        }
                    }
                    break;
                case 4:
                    Search(state, lastCrossMacros, s => StagesDone(s, 4), 4, moves);
                    break;
                case 5:
                    Search(state, lastEdgeMacros, s => StagesDone(s, 5), 4, moves);
                    break;
                case 6:
                    Search(state, lastCornerMacros, s => StagesDone(s, 6), 2, moves);
                    break;
                case 7:
                    TurnLastCorners(state, moves);
                    break;
            }
        }

        /// <summary>
        /// Stage 1 places the four cross edges one at a time, each by the fewest turns that keep
        /// the edges placed before it. Only those edges are followed: each is a place and a flip
        /// (place * 2 + flip), and the search runs over the numbers they make together.
        /// </summary>
        private static void SolveCross(int[] state, List<int> moves)
        {
            for (int k = 1; k <= 4; k++)
            {
                int start = 0;
                int goal = 0;
                int size = 1;
                for (int i = k - 1; i >= 0; i--)
                {
                    int edge = FindEdge(state, i);
                    if (edge < 0)
                    {
                        return;
                    }
                    start = start * 24 + edge;
                    goal = goal * 24 + 2 * i;
                    size *= 24;
                }

                int[] previous = new int[size];
                int[] lastMove = new int[size];
                for (int i = 0; i < size; i++)
                {
                    previous[i] = -1;
                }
                previous[start] = start;
                Queue<int> queue = new Queue<int>();
                queue.Enqueue(start);
                while (queue.Count > 0 && previous[goal] < 0)
                {
                    int code = queue.Dequeue();
                    for (int m = 0; m < 12; m++)
                    {
                        int next = 0;
                        for (int i = 0, c = code, weight = 1; i < k; i++, c /= 24, weight *= 24)
                        {
                            next += edgeMoves[m][c % 24] * weight;
                        }
                        if (previous[next] < 0)
                        {
                            previous[next] = code;
                            lastMove[next] = m;
                            queue.Enqueue(next);
                        }
                    }
                }
                if (previous[goal] < 0)
                {
                    return;
                }

                List<int> path = new List<int>();
                for (int code = goal; code != start; code = previous[code])
                {
                    path.Add(lastMove[code]);
                }
                path.Reverse();
                foreach (int m in path)
                {
                    Apply(state, moveSources[m]);
                    AddMove(moves, m);
                }
            }
        }

        /// <summary>
        /// Stage 7 as the beginner does it: with the last layer up, R' D' R D repeated turns the
        /// corner at the front right up, then U brings the next corner there. The first two layers
        /// are upset on the way and come back once all four corners are turned; the four U turns
        /// bring the last layer back to where stage 6 put it.
        /// </summary>
        private static void TurnLastCorners(int[] state, List<int> moves)
        {
            SidePosition[] frame = Frame(SidePosition.COLUMN, SidePosition.TOP, aroundColumn, 0);
            Macro twist = new Macro(frame, "R' D' R D");
            Macro turn = new Macro(frame, "U");
            int facelet = CornerFacelet(frame[0], frame[2], frame[4]);
            for (int i = 0; i < 4; i++)
            {
                // Two turns of R' D' R D twist the corner a third; six bring it back as it was.
                for (int n = 0; n < 6 && state[facelet] != state[Centre(facelet)]; n++)
                {
                    Play(state, twist, moves);
                }
                Play(state, turn, moves);
            }
        }

        /// <summary>
        /// Tries every sequence of up to maxDepth macros, shortest first, and plays the first one
        /// after which the goal holds.
        /// </summary>
        private static bool Search(int[] state, Macro[] macros, Func<int[], bool> goal, int maxDepth, List<int> moves)
        {
            int[][] states = new int[maxDepth + 1][];
            states[0] = state;
            for (int i = 1; i <= maxDepth; i++)
            {
                states[i] = new int[54];
            }
            Macro[] path = new Macro[maxDepth];
            for (int depth = 0; depth <= maxDepth; depth++)
            {
                if (Find(states, path, 0, depth, macros, goal))
                {
                    for (int i = 0; i < depth; i++)
                    {
                        Play(state, path[i], moves);
                    }
                    return true;
                }
            }
            return false;
        }

        private static bool Find(int[][] states, Macro[] path, int level, int depth, Macro[] macros, Func<int[], bool> goal)
        {
            if (level == depth)
            {
                return goal(states[level]);
            }
            foreach (Macro macro in macros)
            {
                int[] from = states[level];
                int[] to = states[level + 1];
                for (int j = 0; j < 54; j++)
                {
                    to[j] = from[macro.Source[j]];
                }
                path[level] = macro;
                if (Find(states, path, level + 1, depth, macros, goal))
                {
                    return true;
                }
            }
            return false;
        }

        private static void Play(int[] state, Macro macro, List<int> moves)
        {
            Apply(state, macro.Source);
            foreach (int m in macro.Moves)
            {
                AddMove(moves, m);
            }
        }

        /// <summary>
        /// Appends a move, cancelling it against a last move the other way and turning three
        /// quarter turns the same way into one the other way.
        /// </summary>
        private static void AddMove(List<int> moves, int m)
        {
            int n = moves.Count;
            if (n > 0 && moves[n - 1] == (m ^ 1))
            {
                moves.RemoveAt(n - 1);
            }
            else if (n > 1 && moves[n - 1] == m && moves[n - 2] == m)
            {
                moves.RemoveRange(n - 2, 2);
                AddMove(moves, m ^ 1);
            }
            else
            {
                moves.Add(m);
            }
        }
        #endregion

        #region Pieces
        private static int Centre(int facelet)
        {
            return facelet / 9 * 9 + 4;
        }

        private static bool EdgesSolved(int[] s, int first, int last)
        {
            for (int i = first; i <= last; i++)
            {
                if (s[edges[i][0]] != s[Centre(edges[i][0])] || s[edges[i][1]] != s[Centre(edges[i][1])])
                {
                    return false;
                }
            }
            return true;
        }

        private static bool CornersSolved(int[] s, int first, int last)
        {
            for (int i = first; i <= last; i++)
            {
                foreach (int f in corners[i])
                {
                    if (s[f] != s[Centre(f)])
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Where the edge that belongs in place i is: place * 2, plus 1 when it is flipped; -1 when
        /// no place holds its colours.
        /// </summary>
        private static int FindEdge(int[] s, int i)
        {
            int first = s[Centre(edges[i][0])];
            int second = s[Centre(edges[i][1])];
            for (int t = 0; t < 12; t++)
            {
                if (s[edges[t][0]] == first && s[edges[t][1]] == second)
                {
                    return 2 * t;
                }
                if (s[edges[t][0]] == second && s[edges[t][1]] == first)
                {
                    return 2 * t + 1;
                }
            }
            return -1;
        }

        /// <summary>
        /// A cube can be solved when its centres are six colours, every edge and corner is one of
        /// the pieces those centres call for and each is there once, the edge flips add up to an
        /// even number, the corner twists to a multiple of three, and the edges and the corners are
        /// both swapped an even or both an odd number of times.
        /// </summary>
        private static bool IsSolvable(int[] s)
        {
            for (int a = 0; a < 6; a++)
            {
                for (int b = a + 1; b < 6; b++)
                {
                    if (s[a * 9 + 4] == s[b * 9 + 4])
                    {
                        return false;
                    }
                }
            }

            int[] edgeAt = new int[12];
            bool[] edgeSeen = new bool[12];
            int flips = 0;
            for (int t = 0; t < 12; t++)
            {
                edgeAt[t] = -1;
                for (int i = 0; i < 12 && edgeAt[t] < 0; i++)
                {
                    for (int flip = 0; flip < 2; flip++)
                    {
                        if (s[edges[t][flip]] == s[Centre(edges[i][0])] && s[edges[t][1 - flip]] == s[Centre(edges[i][1])])
                        {
                            edgeAt[t] = i;
                            flips += flip;
                        }
                    }
                }
                if (edgeAt[t] < 0 || edgeSeen[edgeAt[t]])
                {
                    return false;
                }
                edgeSeen[edgeAt[t]] = true;
            }

            int[] cornerAt = new int[8];
            bool[] cornerSeen = new bool[8];
            int twists = 0;
            for (int t = 0; t < 8; t++)
            {
                cornerAt[t] = -1;
                for (int i = 0; i < 8 && cornerAt[t] < 0; i++)
                {
                    for (int twist = 0; twist < 3; twist++)
                    {
                        if (s[corners[t][twist]] == s[Centre(corners[i][0])]
                            && s[corners[t][(twist + 1) % 3]] == s[Centre(corners[i][1])]
                            && s[corners[t][(twist + 2) % 3]] == s[Centre(corners[i][2])])
                        {
                            cornerAt[t] = i;
                            twists += twist;
                        }
                    }
                }
                if (cornerAt[t] < 0 || cornerSeen[cornerAt[t]])
                {
                    return false;
                }
                cornerSeen[cornerAt[t]] = true;
            }

            return flips % 2 == 0 && twists % 3 == 0 && IsOdd(edgeAt) == IsOdd(cornerAt);
        }

        private static bool IsOdd(int[] permutation)
        {
            bool odd = false;
            for (int i = 0; i < permutation.Length; i++)
            {
                for (int j = i + 1; j < permutation.Length; j++)
                {
                    if (permutation[i] > permutation[j])
                    {
                        odd = !odd;
                    }
                }
            }
            return odd;
        }

        /// <summary>
        /// The facelet on side a of the corner where sides a, b and c meet.
        /// </summary>
        private static int CornerFacelet(SidePosition a, SidePosition b, SidePosition c)
        {
            foreach (int[] corner in corners)
            {
                int found = -1;
                int count = 0;
                foreach (int f in corner)
                {
                    SidePosition side = (SidePosition)(f / 9);
                    if (side == a)
                    {
                        found = f;
                    }
                    if (side == a || side == b || side == c)
                    {
                        count++;
                    }
                }
                if (count == 3)
                {
                    return found;
                }
            }
            return -1;
        }

        private static int[] Read(Cube cube)
        {
            int[] s = new int[54];
            for (int i = 0; i < 54; i++)
            {
                s[i] = cube.GetSide((SidePosition)(i / 9)).GetFace((FacePosition)(i % 9)).Colour;
            }
            return s;
        }

        private static void Apply(int[] state, int[] source)
        {
            int[] old = (int[])state.Clone();
            for (int j = 0; j < 54; j++)
            {
                state[j] = old[source[j]];
            }
        }

        // The twelve edges and eight corners as facelet indices (side * 9 + face): first the four
        // of the TOP layer, then the middle edges, then the COLUMN layer. An edge lists its TOP or
        // COLUMN facelet first, a middle edge its BOTTOM or ROW one. A corner lists its TOP or
        // COLUMN facelet first and the other two going the same way round for every corner.
        private static readonly int[][] edges =
        {
            new[] { 3, 10 }, new[] { 7, 19 }, new[] { 1, 37 }, new[] { 5, 28 },
            new[] { 21, 14 }, new[] { 41, 12 }, new[] { 23, 30 }, new[] { 39, 32 },
            new[] { 48, 16 }, new[] { 46, 25 }, new[] { 52, 43 }, new[] { 50, 34 },
        };

        private static readonly int[][] corners =
        {
            new[] { 6, 18, 11 }, new[] { 0, 9, 38 }, new[] { 8, 27, 20 }, new[] { 2, 36, 29 },
            new[] { 45, 17, 24 }, new[] { 51, 44, 15 }, new[] { 47, 26, 33 }, new[] { 53, 35, 42 },
        };
        #endregion

        #region Moves
        // A move m is side * 2 + direction (0 clockwise, 1 anticlockwise); m ^ 1 undoes it.
        // moveSources[m][j] is the facelet whose colour the move brings to facelet j, taken from
        // the cube model itself. edgeMoves[m][place * 2 + flip] is where the move takes an edge.
        private static readonly int[][] moveSources = new int[12][];
        private static readonly int[][] edgeMoves = new int[12][];

        // The sides around TOP and around COLUMN, in the order a clockwise turn of that side
        // carries them. With that side up and ring[i] in front, ring[i + 1] is on the left, ring[i + 2]
        // at the back and ring[i + 3] on the right.
        private static readonly SidePosition[] aroundTop = { SidePosition.RIGHT, SidePosition.ROW, SidePosition.LEFT, SidePosition.BOTTOM };
        private static readonly SidePosition[] aroundColumn = { SidePosition.RIGHT, SidePosition.BOTTOM, SidePosition.LEFT, SidePosition.ROW };

        private static readonly Macro[] firstCornerMacros;
        private static readonly Macro[] middleEdgeMacros;
        private static readonly Macro[] lastCrossMacros;
        private static readonly Macro[] lastEdgeMacros;
        private static readonly Macro[] lastCornerMacros;

        static Solver()
        {
            for (int m = 0; m < 12; m++)
            {
                Cube cube = new Cube();
                for (int i = 0; i < 54; i++)
                {
                    cube.GetSide((SidePosition)(i / 9)).SetFace((FacePosition)(i % 9), new Face(i, (FacePosition)(i % 9)));
                }
                if (m % 2 == 0)
                {
                    cube.RotateSideClockwise((SidePosition)(m / 2));
                }
                else
                {
                    cube.RotateSideAntiClockwise((SidePosition)(m / 2));
                }
                moveSources[m] = Read(cube);
            }

            for (int m = 0; m < 12; m++)
            {
                edgeMoves[m] = new int[24];
                for (int t = 0; t < 12; t++)
                {
                    int to = Array.IndexOf(moveSources[m], edges[t][0]);
                    for (int u = 0; u < 12; u++)
                    {
                        for (int end = 0; end < 2; end++)
                        {
                            if (edges[u][end] == to)
                            {
                                edgeMoves[m][2 * t] = 2 * u + end;
                                edgeMoves[m][2 * t + 1] = 2 * u + 1 - end;
                            }
                        }
                    }
                }
            }

            // The algorithms are written with U as the layer being finished last, so stages 3 to
            // 7 hold COLUMN up; stage 2 holds TOP up and uses D, the last layer, to bring corners.
            SidePosition[] columnUp = Frame(SidePosition.COLUMN, SidePosition.TOP, aroundColumn, 0);
            Macro[] lastLayerTurns = { new Macro(columnUp, "U"), new Macro(columnUp, "U'"), new Macro(columnUp, "U2") };
            List<Macro> first = new List<Macro>(lastLayerTurns);
            List<Macro> middle = new List<Macro>(lastLayerTurns);
            List<Macro> cross = new List<Macro>();
            List<Macro> lastEdges = new List<Macro>(lastLayerTurns);
            List<Macro> lastCorners = new List<Macro>();
            for (int i = 0; i < 4; i++)
            {
                SidePosition[] top = Frame(SidePosition.TOP, SidePosition.COLUMN, aroundTop, i);
                SidePosition[] column = Frame(SidePosition.COLUMN, SidePosition.TOP, aroundColumn, i);
                // R' D' R D once takes a corner out of the first layer or from below into it, three
                // or five times it puts it in turned the other ways.
                first.Add(new Macro(top, "R' D' R D"));
                first.Add(new Macro(top, "R' D' R D R' D' R D R' D' R D"));
                first.Add(new Macro(top, "R' D' R D R' D' R D R' D' R D R' D' R D R' D' R D"));
                // The edge at the front of the last layer goes down to the right or to the left.
                middle.Add(new Macro(column, "U R U' R' U' F' U F"));
                middle.Add(new Macro(column, "U' L' U L U F U' F'"));
                cross.Add(new Macro(column, "F R U R' U' F'"));
                // Swaps the front and left edges of the last layer.
                lastEdges.Add(new Macro(column, "R U R' U R U2 R' U"));
                // Turns three corners round, leaving the one at the front right.
                lastCorners.Add(new Macro(column, "U R U' L' U R' U' L"));
                lastCorners.Add(new Macro(column, "L' U R U' L U R' U'"));
            }
            firstCornerMacros = first.ToArray();
            middleEdgeMacros = middle.ToArray();
            lastCrossMacros = cross.ToArray();
            lastEdgeMacros = lastEdges.ToArray();
            lastCornerMacros = lastCorners.ToArray();
        }

        /// <summary>
        /// The sides that the letters U, D, F, B, R and L stand for, holding up at the top and
        /// ring[i] in front.
        /// </summary>
        private static SidePosition[] Frame(SidePosition up, SidePosition down, SidePosition[] ring, int i)
        {
            return new[] { up, down, ring[i], ring[(i + 2) % 4], ring[(i + 3) % 4], ring[(i + 1) % 4] };
        }

        /// <summary>
        /// A sequence of moves written in the usual letters, kept with the facelet permutation it
        /// makes so that a search can try it in one step.
        /// </summary>
        private sealed class Macro
        {
            public readonly List<int> Moves = new List<int>();
            public readonly int[] Source = new int[54];

            public Macro(SidePosition[] frame, string algorithm)
            {
                for (int j = 0; j < 54; j++)
                {
                    Source[j] = j;
                }
                foreach (string token in algorithm.Split(' '))
                {
                    int side = (int)frame["UDFBRL".IndexOf(token[0])];
                    if (token.EndsWith("'"))
                    {
                        Add(side * 2 + 1);
                    }
                    else
                    {
                        Add(side * 2);
                        if (token.EndsWith("2"))
                        {
                            Add(side * 2);
                        }
                    }
                }
            }

            private void Add(int m)
            {
                Moves.Add(m);
                int[] old = (int[])Source.Clone();
                for (int j = 0; j < 54; j++)
                {
                    Source[j] = old[moveSources[m][j]];
                }
            }
        }
        #endregion
    }
}
