/*
 * Tests the solver's stage-by-stage move lists and its whole-cube Solve against cubes scrambled
 * from fixed seeds, so each run sees the same positions. Moves the solver logs in the MoveTracker
 * are replayed onto the cube by Play, and progress is read back with GetCurrentMode, where 8 means
 * solved. Positions that no turns can reach must make Solve return false.
 */
using System;
using RubixCube;
using RubixCube.Utils;
using Solver;

public class SolverTests
{
    [Fact]
    public void RandomScramblesSolveStageByStage()
    {
        Random random = new Random(2024);
        MoveTracker tracker = new MoveTracker();
        Solver.Solver solver = new Solver.Solver("", "", tracker);
        // Indexed by mode minus one: mode 1 runs Stage1_PopulateMoveTracker, up to mode 7 and
        // stage 7.
        Action<Cube>[] stages =
        {
            solver.Stage1_PopulateMoveTracker, solver.Stage2_PopulateMoveTracker, solver.Stage3_PopulateMoveTracker,
            solver.Stage4_PopulateMoveTracker, solver.Stage5_PopulateMoveTracker, solver.Stage6_PopulateMoveTracker,
            solver.Stage7_PopulateMoveTracker,
        };
        for (int n = 0; n < 200; n++)
        {
            Cube cube = Scrambled(random);
            // The mode is read again after every stage, so a stage that happens to finish later
            // stages too is not run for nothing. The assertion requires each stage to raise the
            // mode.
            for (int stage = solver.GetCurrentMode(cube); stage < 8; stage = solver.GetCurrentMode(cube))
            {
                // A new move list before each stage, and Play replays what GetMoves returns onto
                // the cube.
                tracker.NewMoveList();
                stages[stage - 1](cube);
                Play(cube, tracker);
                Assert.True(solver.GetCurrentMode(cube) > stage);
            }
        }
    }

    [Fact]
    public void SolveLogsMovesThatSolveTheCube()
    {
        Random random = new Random(7);
        for (int n = 0; n < 50; n++)
        {
            Cube cube = Scrambled(random);
            MoveTracker tracker = new MoveTracker();
            Solver.Solver solver = new Solver.Solver("", "", tracker);
            int mode = solver.GetCurrentMode(cube);
            // Solve with a limit of 30 must succeed and leave the cube's mode unchanged. Its moves
            // are only logged, and replaying them must reach mode 8.
            Assert.True(solver.Solve(cube, 30));
            Assert.Equal(mode, solver.GetCurrentMode(cube));
            Play(cube, tracker);
            Assert.Equal(8, solver.GetCurrentMode(cube));
        }
    }

    [Theory]
    [InlineData("colour count")]
    [InlineData("twisted corner")]
    [InlineData("flipped edge")]
    [InlineData("swapped edges")]
    public void ImpossiblePositionIsNotSolved(string fault)
    {
        Cube cube = new Cube();
        // Each case repaints stickers of a solved cube so that, going by the case names, the
        // position breaks one rule a real cube keeps.
        switch (fault)
        {
            case "colour count":
                Paint(cube, SidePosition.TOP, FacePosition.TOP_LEFT, 5);
                break;
            case "twisted corner":
                Paint(cube, SidePosition.TOP, FacePosition.BOTTOM_LEFT, 2);
                Paint(cube, SidePosition.BOTTOM, FacePosition.TOP_LEFT, 1);
                Paint(cube, SidePosition.RIGHT, FacePosition.TOP_RIGHT, 0);
                break;
            case "flipped edge":
                Paint(cube, SidePosition.TOP, FacePosition.BOTTOM_CENTER, 2);
                Paint(cube, SidePosition.BOTTOM, FacePosition.TOP_CENTER, 0);
                break;
            case "swapped edges":
                Paint(cube, SidePosition.BOTTOM, FacePosition.TOP_CENTER, 4);
                Paint(cube, SidePosition.ROW, FacePosition.TOP_CENTER, 2);
                break;
        }
        // Seeded by the name's length so each case scrambles in its own repeatable way. Twenty
        // clockwise turns move the repainted stickers away from where they were set.
        Random random = new Random(fault.Length);
        for (int i = 0; i < 20; i++)
        {
            cube.RotateSideClockwise((SidePosition)random.Next(6));
        }
        Assert.False(new Solver.Solver("", "", new MoveTracker()).Solve(cube, 30));
    }

    private static Cube Scrambled(Random random)
    {
        Cube cube = new Cube();
        for (int i = 0; i < 30; i++)
        {
            // Side is 0 to 5 and direction 0 or 1, both cast straight to the enum values.
            Turn(cube, new Move((SidePosition)random.Next(6), (RotateDirection)random.Next(2)));
        }
        return cube;
    }

    private static void Paint(Cube cube, SidePosition side, FacePosition face, int colour)
    {
        cube.GetSide(side).SetFace(face, new Face(colour, face));
    }

    private static void Play(Cube cube, MoveTracker tracker)
    {
        foreach (Move move in tracker.GetMoves())
        {
            Turn(cube, move);
        }
    }

    private static void Turn(Cube cube, Move move)
    {
        // Any direction other than CLOCKWISE turns anticlockwise.
        if (move.Direction == RotateDirection.CLOCKWISE)
        {
            cube.RotateSideClockwise(move.Side);
        }
        else
        {
            cube.RotateSideAntiClockwise(move.Side);
        }
    }
}
