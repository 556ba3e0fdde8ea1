/*
 * Plays the game through Example's typed commands and checks either the printed screen or fields
 * of the game script. xUnit builds a new GameTests for each test, so each one seeds Random with 11
 * and builds a fresh Example that starts at the menu. Play feeds commands and returns only what
 * they printed. Drop, Layer, Cells and Along turn the falling piece and the printed well into
 * short strings for the assertions. Drop picks the piece after the current one by writing
 * game.nextblock.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job, each through example's scene and typed commands.</summary>
public class GameTests
{
    /// <summary>
    /// All of the Example's printing lands here. Play clears it first, so each call returns only
    /// its own output.
    /// </summary>
    StringWriter screen = new StringWriter();
    Example example;
    gamelogicscript game;

    public GameTests()
    {
        // Seed 11 gives a Square first, then a Line.
        UnityEngine.Random.InitState(11);
        example = new Example(screen);
        game = example.game;
    }

    string Play(params string[] lines)
    {
        screen.GetStringBuilder().Clear();
        foreach (string line in lines)
            example.Run(line);
        return screen.ToString();
    }

    /// <summary>With the camera at its start, moves the root cube by dx and dz, then hard-drops it.</summary>
    void Drop(int next, int dx, int dz)
    {
        // At 50 frames a second, the wait is 55 frames and each press takes 2 frames. With the
        // camera at its start, Back moves +x and Left moves +z.
        game.nextblock = next;
        Play("wait 1.1");
        for (int i = 0; i < Math.Abs(dx); i++)
            Play(dx > 0 ? "press Back" : "press Forward");
        for (int i = 0; i < Math.Abs(dz); i++)
            Play(dz > 0 ? "press Left" : "press Right");
        Play("press Drop");
    }

    /// <summary>The 10 lines that show prints for a row of the well, or null.</summary>
    static string Layer(string shown, int row)
    {
        string[] lines = shown.Split('\n');
        int at = Array.IndexOf(lines, "row " + row);
        // The 10 lines after the header are z 1 to 10, and each character in a line is x 1 to 10.
        return at < 0 ? null : string.Join("\n", lines.Skip(at + 1).Take(10));
    }

    /// <summary>The falling piece's cubes, as offsets from its root cube.</summary>
    string Cells()
    {
        // The cells are sorted as strings, so the result does not depend on the order of the
        // children. A line lying along x gives "-1,0,0 0,0,0 1,0,0 2,0,0".
        return string.Join(" ", game.currentblockschildren.Select(cube => cube.transform.position - Root()).Select(p => p.x + "," + p.y + "," + p.z).OrderBy(cell => cell));
    }

    /// <summary>The cubes' offsets along one axis, which a quarter turn about that axis keeps.</summary>
    static string Along(string cells, int axis)
    {
        // Axis 0 is x, 1 is y and 2 is z. A quarter turn about x keeps each cube's x, so this
        // sorted list is the same before and after the turn.
        return string.Join(" ", cells.Split(' ').Select(cell => cell.Split(',')[axis]).OrderBy(offset => offset));
    }

    Vector3 Root()
    {
        return game.currentcontrollingblocktransform.position;
    }

    [Fact]
    public void MenuShowsOnStart()
    {
        string shown = Play("show");
        foreach (string label in new[] {"Easy Mode", "Hard Mode", "Controls", "Quit", "volume on"})
            Assert.Contains("button " + label + " at", shown);
        Assert.DoesNotContain("Points", shown);
        // No piece clone exists yet, so ShowWell prints no rows.
        Assert.DoesNotContain("row ", shown);
        Assert.Equal(500, example.menu.planes.position.z);
    }

    [Fact]
    public void PointerOverModeButtonShowsItsHint()
    {
        Assert.Contains("text at (0.5, 0.3): Clear lines like 2D Tetris!", Play("mouse 384 420", "show"));
        Assert.Contains("text at (0.5, 0.3): Clear whole squares for extra difficulty", Play("mouse 640 420", "show"));
        Assert.DoesNotContain("text at (0.5, 0.3)", Play("mouse 10 10", "show"));
    }

    [Fact]
    public void ControlsScreenOpensAndReturnsToMenu()
    {
        string shown = Play("click Controls", "show");
        Assert.Contains("text at (0.5, 0.7): Controls: Left, Right", shown);
        Assert.Contains("button Return to menu", shown);
        Assert.DoesNotContain("button Easy Mode", shown);
        shown = Play("click Return to menu", "show");
        Assert.Contains("button Easy Mode", shown);
        Assert.DoesNotContain("Controls: Left", shown);
    }

    [Fact]
    public void MusicButtonMutesAndUnmutes()
    {
        string shown = Play("click volume on", "show");
        Assert.Contains("music muted", shown);
        Assert.Contains("button volume off", shown);
        Assert.Contains("music on", Play("click volume off", "show"));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        // Main reads "click Quit", requests the quit and returns before it reads "show". The
        // printout therefore ends with the startup show and then "quit".
        Console.SetIn(new StringReader("click Quit\nshow\n"));
        Console.SetOut(printed);
        int exitcode = Example.Main(new string[0]);
        Console.SetOut(console);
        Assert.Equal(0, exitcode);
        Assert.EndsWith("button volume on at (0, 738, 30, 30)\nmusic on\ncamera at (-82.19, 64.41, -39.27)\nquit\n", printed.ToString().Replace("\r", ""));
    }

    [Fact]
    public void EasyGameSpawnsAPieceThatFallsAtTheLevelsPace()
    {
        // The click takes 2 frames and the wait 20 more.
        Play("click Easy Mode", "wait 0.4");
        Assert.Equal("easy", game.currentmode);
        Assert.Equal(new Vector3(5, 20, 5), Root());
        // 10 more frames take the piece down one row, from y 20 to 19.
        Play("wait 0.2");
        Assert.Equal(19, Root().y);
        game.currentlevel = 6;
        Play("wait 0.3");
        Assert.Equal(18, Root().y);
        // Soft Drop is held for 25 frames plus the release frame.
        Play("hold Soft Drop 0.5");
        Assert.InRange(Root().y, 7, 10);
    }

    [Fact]
    public void MovesFollowTheCameraAndStopAtWallsAndCubes()
    {
        Play("click Easy Mode", "press Left");
        Assert.Equal(new Vector3(5, 20, 6), Root());
        Play("press Right", "press Forward");
        Assert.Equal(new Vector3(4, 20, 5), Root());
        // 50 frames of Forward take the root to x 1, the wall.
        Play("press Back", "hold Forward 1");
        Assert.Equal(1, Root().x);
        game.nextblock = 3;
        Play("press Drop", "wait 1.1", "hold Soft Drop 1.3", "hold Forward 0.5");
        // The first piece, a Square with its root at x 1, fills x 1 and 2 at z 5 and 6 on the
        // floor. The second Square, soft-dropped to y -1, stops at x 3 against it.
        Assert.Equal(new Vector3(3, -1, 5), Root());
    }

    [Fact]
    public void QuarterTurnsAboutEachAxisAndATurnIntoACubeIsUndone()
    {
        Play("click Easy Mode");
        Drop(1, 0, 0);
        Play("wait 1.1");
        for (int axis = 0; axis < 3; axis++)
        {
            string turn = "press Rotate " + "XYZ"[axis] + " ";
            string before = Cells();
            Play(turn + "clockwise");
            string clockwise = Cells();
            Assert.NotEqual(before, clockwise);
            // The turn keeps each cube's coordinate along the axis it turns about.
            Assert.Equal(Along(before, axis), Along(clockwise, axis));
            Play(turn + "counterclockwise");
            Assert.Equal(before, Cells());
            Play(turn + "counterclockwise");
            // A counterclockwise turn from the start differs from the clockwise one. The clockwise
            // press that follows returns to the start, so each pass of the loop begins from the
            // same cells.
            Assert.NotEqual(clockwise, Cells());
            Play(turn + "clockwise");
        }
        Play("hold Soft Drop 1.2");
        string resting = Cells();
        // The piece rests at y 0, on the line placed at y -1 by Drop.
        Assert.Equal(new Vector3(5, 0, 5), Root());
        Play("press Rotate Z clockwise");
        Assert.Equal(resting, Cells());
    }

    [Fact]
    public void ATurnThatTakesALineTwoCellsPastTheWallIsPushedBackInside()
    {
        Play("click Easy Mode");
        Drop(0, 4, 0);
        Play("press Rotate Y clockwise", "hold Back 1.2", "hold Soft Drop 1.3", "press Rotate Y counterclockwise");
        // The root ends at x 8, so the line's cube at offset 2 sits at x 10, the last column.
        Assert.Equal(new Vector3(8, 0, 5), Root());
        Assert.Equal("-1,0,0 0,0,0 1,0,0 2,0,0", Cells());
    }

    [Fact]
    public void GhostShowsTheLandingAndDropPlacesThere()
    {
        string ghost = Layer(Play("click Easy Mode", "press Drop", "show"), 20);
        Assert.Equal(20, Root().y);
        // Row 20 is world y -1. The ghost covers x 5 and 6 at z 5 and 6, under the Square's root
        // at (5, 20, 5).
        Assert.Equal("..........\n..........\n..........\n..........\n....oo....\n....oo....\n..........\n..........\n..........\n..........", ghost);
        game.nextblock = 3;
        string shown = Play("wait 1.1", "press Drop", "wait 0.1", "show");
        Assert.Equal(ghost.Replace('o', '#'), Layer(shown, 20));
        // The placed Square takes the ghost's cells as '#', and the next Square's ghost sits on it
        // one layer up.
        Assert.Equal(ghost, Layer(shown, 19));
        // A turn on the floor lifts the piece; the ghost follows it, so Drop leaves it standing there.
        shown = Play("hold Back 1", "hold Soft Drop 1.3", "press Rotate X counterclockwise", "press Drop", "show");
        // Index 4 is the line for z 5.
        Assert.Equal("....##..##", Layer(shown, 20).Split('\n')[4]);
        Assert.Equal("....oo..##", Layer(shown, 19).Split('\n')[4]);
    }

    [Fact]
    public void SwapHoldsThePieceAndLaterExchangesIt()
    {
        Play("click Easy Mode", "press Swap");
        // 3 is the index of the Square in game.blocks.
        Assert.Equal(3, game.swappedpiece);
        Assert.Equal(0, game.currentcontrolblockID);
        Assert.Contains("beside the view: Square(Clone) on the left", Play("show"));
        // A second Swap before the piece is placed changes nothing.
        Play("press Swap");
        Assert.Equal(3, game.swappedpiece);
        Assert.Equal(0, game.currentcontrolblockID);
        Drop(5, 0, 0);
        string shown = Play("press Swap", "show");
        Assert.Equal(3, game.currentcontrolblockID);
        Assert.Equal(5, game.swappedpiece);
        Assert.Contains("beside the view: T(Clone) on the left", shown);
    }

    [Fact]
    public void CameraOrbitsAndMovesFollowItsSide()
    {
        Play("click Easy Mode", "hold Camera right 1.5");
        // Camera right is held for 75 frames.
        Assert.Equal(2, game.camerarotation);
        Assert.Contains("camera at (7.68, 14.69, -15.94)", Play("show"));
        Vector3 before = Root();
        Play("press Left");
        // With the camera moved, Left now moves -x instead of +z.
        Assert.Equal(before - new Vector3(1, 0, 0), Root());
    }

    [Fact]
    public void EasyModeClearsFullLinesAlongXAndZ()
    {
        Play("click Easy Mode");
        game.linescleared = 9;
        Drop(3, -4, -4);
        Drop(3, -2, -4);
        // Squares with roots at x 1, 3, 5 and 9 fill z 1 and 2 in row 20. The repeated x 1 drop
        // stacks in row 19.
        Drop(3, 0, -4);
        Drop(3, -4, -4);
        Drop(3, 2, -4);
        Assert.Equal(9, game.linescleared);
        Drop(3, 4, -4);
        string shown = Play("show");
        // The two full lines along x are cleared, and the stacked Square falls into row 20 at x 1
        // and 2.
        Assert.Equal("##........\n##........\n..........\n..........\n..........\n..........\n..........\n..........\n..........\n..........", Layer(shown, 20).Replace('o', '.'));
        Assert.DoesNotContain("#", Layer(shown, 19));
        Assert.Equal(2, game.currentlevel);
        Assert.Equal(1, game.linescleared);
        Assert.Contains("Points: 200", shown);
        Drop(3, -4, -2);
        Drop(3, -4, -2);
        Drop(3, -4, 0);
        Drop(3, -4, 2);
        // This time the Squares line up along z at x 1, with roots at z 3 (twice), 5, 7 and 9.
        // That fills lines along z at x 1 and 2, and the stacked one ends at z 3 and 4.
        Drop(3, -4, 4);
        shown = Play("show");
        Assert.Equal("..........\n..........\n##........\n##........", Layer(shown, 20).Substring(0, 43));
        Assert.DoesNotContain("#", Layer(shown, 19));
        Assert.Contains("Points: 400", shown);
    }

    [Fact]
    public void HardModeClearsOnlyAWholeLayer()
    {
        Play("click Hard Mode");
        for (int dx = -4; dx <= 4; dx += 2)
            Drop(3, dx, -4);
        Assert.Equal(0, game.linescleared);
        for (int dz = -2; dz <= 4; dz += 2)
            for (int dx = -4; dx <= 4; dx += 2)
                Drop(3, dx, dz);
        string shown = Play("show");
        Assert.DoesNotContain("#", shown);
        Assert.Equal(1, game.linescleared);
        Assert.Contains("Points: 40", shown);
    }

    [Fact]
    public void PieceLocksAfterADelayOrTenTurnsOnTheGround()
    {
        Play("click Easy Mode", "hold Soft Drop 1.5", "wait 1");
        Assert.False(game.droppingblock);
        // The piece is on the floor but not yet placed after a second.
        Assert.DoesNotContain("#", Layer(Play("show"), 20));
        Assert.Contains("##", Layer(Play("wait 0.5", "show"), 20));
        Play("wait 1.1", "hold Soft Drop 1.2");
        Assert.False(game.droppingblock);
        for (int turn = 0; turn < 9; turn++)
            Play(turn % 2 == 0 ? "press Rotate Y clockwise" : "press Rotate Y counterclockwise");
        Assert.DoesNotContain("#", Layer(Play("show"), 19));
        // The tenth turn locks it within one frame, since 0.02 s is one step.
        Assert.Contains("#", Layer(Play("press Rotate Y clockwise", "wait 0.02", "show"), 19));
    }

    [Fact]
    public void AStackToTheTopEndsTheGameAndReturnsToTheMenu()
    {
        Play("click Easy Mode");
        for (int piece = 0; piece < 20; piece++)
            Drop(3, 0, 0);
        Play("wait 1.1");
        Assert.True(game.finishgame);
        // The Game Over text has moved down from 1.03 into the visible range.
        Assert.Matches(@"text at \(0.5, 0.[6-9]\d*\): Game Over", Play("wait 1", "show"));
        string shown = Play("wait 3.5", "show");
        Assert.True(game.inmenu);
        Assert.Contains("button Easy Mode", shown);
        Assert.DoesNotContain("Game Over", shown);
        Assert.DoesNotContain("row ", shown);
        Assert.DoesNotContain("beside the view", shown);
    }

    [Fact]
    public void PauseStopsTheFallAndOffersBothReturns()
    {
        string shown = Play("click Easy Mode", "wait 0.1", "press Pause", "show");
        Assert.Contains("overlay Pause shade at (0, 0, 1024, 768)", shown);
        Assert.Contains("button Return to game", shown);
        Assert.Contains("button Return to menu", shown);
        Play("wait 1");
        // A paused second leaves the piece at y 20.
        Assert.Equal(20, Root().y);
        Play("click Return to game", "wait 0.6");
        // 30 frames after the return take it one row down.
        Assert.Equal(19, Root().y);
        Assert.Contains("#", Play("wait 0.5", "press Drop", "show"));
        shown = Play("press Pause", "click Return to menu", "show");
        Assert.Contains("button Easy Mode", shown);
        Assert.DoesNotContain("Pause shade", shown);
        Assert.DoesNotContain("row ", shown);
        Assert.DoesNotContain("beside the view", shown);
    }
}
