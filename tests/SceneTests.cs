/*
 * Drives GameScene through Command strings and checks the text Screen returns: cells by position,
 * the tile and win lines and the moves list, across play, navigation, analysis, the editor,
 * rotation, copy and reset, plus the console host run as its own process.
 */
using System.Diagnostics;
using Xunit;

// The tests click through the scene that example/ builds; they share its singletons and static events, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
    private readonly GameScene scene;

    public SceneTests()
    {
        // Singletons and the static UpdateMoves handler outlive the previous test's scene, so they
        // are cleared before a new one is built.
        GameManager.instance = null;
        SceneManager.instance = null;
        SpriteManager.instance = null;
        MovesListManager.UpdateMoves = null;
        scene = new GameScene();
    }

    /// <summary>
    /// Only the last command's screen is returned.
    /// </summary>
    private string Play(params string[] commands)
    {
        string screen = "";
        foreach (string command in commands)
        {
            screen = scene.Command(command);
        }
        return screen;
    }

    private static string Cell(string screen, int tile, int cell)
    {
        // the piece with its marks either side: "[X]" where it is the highlighted last move
        int row = tile / 3 * 3 + cell / 3, column = tile % 3 * 3 + cell % 3;
        return screen.Split('\n')[row + row / 3].Substring(column * 3 + column / 3, 3);
    }

    [Fact]
    public void MovesShowTheirPiecesTheLastMoveTheTileToPlayInAndTheMovesList()
    {
        string screen = Play("4 4", "4 0", "0 4");

        Assert.Equal(" X ", Cell(screen, 4, 4));
        Assert.Equal(" O ", Cell(screen, 4, 0));
        Assert.Equal("[X]", Cell(screen, 0, 4));
        Assert.Contains("tiles to play in: 4\n", screen);
        Assert.EndsWith("moves: 1. c:c nw 2. c", screen);
        Assert.Equal(screen, Play("1 1", "4 4")); // not the tile to play in; taken
        Assert.Equal("unknown command: 9 9", scene.Command("9 9"));
    }

    [Fact]
    public void WinningASmallBoardShowsItsWinnerAndOnlyTheTileSentTo()
    {
        string screen = Play("0 0", "0 3", "3 0", "0 4", "4 0", "0 5");

        Assert.Contains("tiles to play in: 5\nwon tiles: 0 O\n", screen);
        Assert.EndsWith("3. nw e+", screen);
    }

    [Fact]
    public void NavigationShowsPastPositionsWhichPlayCannotChange()
    {
        Play("4 4", "4 0", "0 4");

        Assert.Equal("[O]", Cell(Play("previous"), 4, 0));
        Assert.Equal(" . ", Cell(Play("4 8"), 4, 8)); // only the last position can be played on
        Assert.Equal("[X]", Cell(Play("first", "next"), 4, 4));
        Assert.Equal("[X]", Cell(Play("last"), 0, 4));
    }

    [Fact]
    public void AnalysisBranchesVariationsThatPlayKeepsTrackOf()
    {
        // Going back one move and switching to mode 1 makes 0 1 a variation, printed in braces;
        // mode 0 then plays 4 8 on the main line.
        Play("4 4", "4 0", "0 4", "previous", "mode 1", "0 1");
        Assert.EndsWith("moves: 1. c:c nw {2. n} 2. c se", Play("first", "last", "mode 0", "4 8"));

        Assert.Equal("[X]", Cell(Play("previous"), 0, 4));
        Assert.EndsWith("1. c:c nw \n\t2. n\n\t2. ne\n2. c se", Play("previous", "mode 1", "0 2"));
    }

    [Fact]
    public void TheEditorSetsUpAPositionThatAnalysisPlaysToAWin()
    {
        // Cell 8 8 is set and then cleared again with shift held, as the check that it shows empty
        // confirms.
        Play("mode 2", "edit 1", "0 0", "0 1", "0 2", "1 0", "1 1", "1 2", "2 0", "2 1", "8 8", "edit 0", "shift 8 8", "edit 3");
        string screen = Play("2 5", "mode 1", "2 2");

        Assert.Equal(" . ", Cell(screen, 8, 8));
        Assert.Contains("tiles to play in: \nwon tiles: 0 X, 1 X, 2 X\nwinner: X\n", screen);
        Assert.EndsWith("moves: 1. ne#", screen);
        Assert.Equal(screen, Play("3 3")); // the game is over
    }

    [Fact]
    public void RotationAndReflectionMoveEveryCellAndWonTile()
    {
        string screen = Play("mode 2", "edit 1", "0 1", "6 0", "6 3", "6 6", "edit 3", "0 5", "rotate");

        Assert.Equal(" X ", Cell(screen, 2, 5));
        Assert.Equal(" X ", Cell(screen, 0, 2));
        Assert.Contains("tiles to play in: 2\nwon tiles: 0 X\n", screen);
        Assert.Equal(" X ", Cell(Play("reflect"), 0, 3));
    }

    [Fact]
    public void CopyResetAndSceneSwitching()
    {
        Assert.EndsWith("clipboard:\n1. c:c nw", Play("4 4", "4 0", "copy"));

        string screen = Play("reset");
        Assert.DoesNotContain("X", screen);
        Assert.EndsWith("moves: ", screen);
        Assert.Equal("scene: Menu", Play("scene Menu"));
        Assert.Equal("Game", SceneManager.instance.previousScene);
    }

    [Fact]
    public void TheHostStopsAtQuit()
    {
        // Runs the built assembly under dotnet with its input and output redirected.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", typeof(GameScene).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
        using Process host = Process.Start(start);
        // Closing the input after writing lets ReadLine return null, so the host ends even if the
        // loop were still running.
        host.StandardInput.Write("4 4\nx\nquit\n4 0\n");
        host.StandardInput.Close();
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();

        Assert.Contains("moves: 1. c:c\n", output);
        Assert.EndsWith("unknown command: x\n", output); // nothing after quit is played
    }
}
