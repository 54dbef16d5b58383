/*
 * Tests that drive a Scene through text commands such as "state", "move", "down", "up", "wait",
 * "reset", "restart", "sound" and "quit", then check the shown screen, piece positions, Status
 * strings and the logged text. The constructor points Console at two StringWriters, so every
 * Debug.Log and Debug.LogError line a test causes can be asserted. Place turns each piece by
 * repeated presses and then drags it onto a cell of a layout string, and the level tests use it to
 * solve whole levels.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts' statics, Input and Time are shared by every scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit builds a new GameTests for each test, so each test reads only its own output.
    /// </summary>
    readonly StringWriter output = new StringWriter(), errors = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        Console.SetError(errors);
    }

    /// <summary>
    /// Sends the commands one by one, in order. The bool that Scene.Run returns is dropped here,
    /// and QuitLogsAndStopsThePlayer reads it directly.
    /// </summary>
    static void Run(Scene scene, params string[] lines)
    {
        foreach (string line in lines)
        {
            scene.Run(line);
        }
    }

    // Turns pieces from..to-1 from their start by presses under 0.3 s apart, then drags each onto
    // its "x:y:turn" cell of the layout.
    static void Place(Scene scene, string layout, int from, int to)
    {
        // TrimEnd removes the trailing dash, so Split gives no empty last cell: a seven-piece
        // layout yields seven cells.
        string[] cells = layout.TrimEnd('-').Split('-');
        for (int i = from; i < to; i++)
        {
            int[] target = cells[i].Split(':').Select(int.Parse).ToArray();
            // Piece i starts at (150, 150 + 120 i), so piece 2 is grabbed at 150, 390.
            Run(scene, $"move 150 {150 + 120 * i}");
            // The first press does not turn a piece, and each later press in quick succession
            // turns it one step, so turn 3 needs four down/up pairs.
            for (int press = 0; press <= target[2]; press++)
            {
                Run(scene, "down", "up");
            }
            // The 1 s wait keeps the drag's press from counting as one more turn. 20 x + 10 is the
            // centre of cell x, so cell 57:46 is dropped at 1150, 930.
            Run(scene, "wait 1", "down", $"move {20 * target[0] + 10} {20 * target[1] + 10}", "up");
        }
    }

    [Fact]
    public void GetScreenRectEnclosesTheTurnedCorners()
    {
        RectTransform rectTransform = new GameObject("Piece").AddComponent<RectTransform>();
        rectTransform.size = new Vector2(40, 40);
        rectTransform.position = new Vector3(100, 100, 0);
        // Turning the 40 by 40 square by 45 degrees puts its corners 20√2 (about 28.28) from the
        // centre, so the bounds run from about 71.72 to 128.28.
        rectTransform.Rotate(Vector3.forward * 45);

        Rect rect = rectTransform.GetScreenRect();

        float halfDiagonal = 20 * MathF.Sqrt(2);
        Assert.Equal(100 - halfDiagonal, rect.xMin, 3);
        Assert.Equal(100 - halfDiagonal, rect.yMin, 3);
        Assert.Equal(2 * halfDiagonal, rect.width, 3);
        Assert.Equal(2 * halfDiagonal, rect.height, 3);
    }

    [Fact]
    public void StartShowsTheMenuAndStatesSwitchScreens()
    {
        Scene scene = new Scene();
        // Building a Scene runs its start-up code, which logs this Snap result.
        Assert.Contains("Snap(38.0f) = 30", output.ToString());
        Assert.Equal("Menu", scene.Shown());

        Run(scene, "state LEVEL2");
        Assert.Equal("Level2 Panel", scene.Shown());
        Assert.Equal(2, scene.game.currentLevel);

        // An unknown state only logs an error, so Credits stays on screen.
        Run(scene, "state CREDITS", "state NOPE");
        Assert.Contains("Invalid State: NOPE", errors.ToString());
        Assert.Equal("Credits", scene.Shown());
    }

    [Fact]
    public void SnapGoesToTheCentreOfTheCell()
    {
        // Snap gives the centre of the 20-pixel cell that holds the value: 38 lies in 20..40, so
        // it gives 30, and -5 gives the first centre, 10.
        Assert.Equal(10f, StateMachine.Snap(10f));
        Assert.Equal(10f, StateMachine.Snap(12f));
        Assert.Equal(30f, StateMachine.Snap(38f));
        Assert.Equal(10f, StateMachine.Snap(9f));
        Assert.Equal(10f, StateMachine.Snap(-5f));
        Assert.Equal(1130f, StateMachine.Snap(1130f));
    }

    [Fact]
    public void DraggedPieceRestsOnItsCellCentrePlusTheLevelOffset()
    {
        Scene scene = new Scene();
        Shape piece = scene.game.shapes[0];
        piece.offset1 = new Vector3(4, 4, 0);

        Run(scene, "state LEVEL1", "move 150 150", "down", "move 400 300", "up");

        // 400, 300 snaps to 410, 310, and the offset of 4 set above gives 414, 314. Status reports
        // cell 20:15 with no turn.
        Assert.Equal(414f, piece.transform.position.x);
        Assert.Equal(314f, piece.transform.position.y);
        Assert.Equal("20:15:0", piece.Status());
    }

    [Fact]
    public void DoubleClickTurnsAPiece()
    {
        Scene scene = new Scene();
        Run(scene, "state LEVEL1", "move 150 150", "down", "up", "down");
        Assert.Equal("7:7:1", scene.game.shapes[0].Status());

        // After a 0.5 s pause the press counts as a first press again, so the piece does not turn.
        Run(scene, "up", "wait 0.5", "down", "up");
        Assert.Equal("7:7:1", scene.game.shapes[0].Status());

        // Eight turns of 45 degrees can leave the angle just under 360 in the engine's floats.
        scene.game.shapes[0].transform.localRotation = Quaternion.Euler(0, 0, 359.99f);
        Assert.Equal("7:7:0", scene.game.shapes[0].Status());

        // The SetAngle piece runs through its allowed angles and wraps.
        Run(scene, "move 150 630", "down", "up");
        foreach (float angle in new[] { 45f, 90f, 135f, 0f })
        {
            Run(scene, "down", "up");
            Assert.Equal(angle, scene.game.shapes[4].transform.localRotation.eulerAngles.z, 3);
        }
    }

    [Fact]
    public void EachLevelIsSolvedByOneOfItsLayouts()
    {
        string[] solutions =
        {
            "57:46:5-43:39:3-57:24:6-40:30:7-56:35:0-45:33:1-61:35:3-",
            "56:30:3-43:44:1-43:32:2-38:21:4-64:38:1-52:21:6-54:21:4-",
            "51:35:6-43:43:2-52:26:0-54:5:7-41:35:0-56:12:6-35:46:2-",
        };
        for (int level = 1; level <= 3; level++)
        {
            Scene scene = new Scene();
            Run(scene, "state LEVEL" + level);
            // With six of the seven pieces placed the level stays unsolved, and the seventh brings
            // up the score screen and sends every piece back to its start.
            Place(scene, solutions[level - 1], 0, 6);
            Assert.Equal($"Level{level} Panel", scene.Shown());

            Place(scene, solutions[level - 1], 6, 7);
            Assert.Equal($"Level{level} Score", scene.Shown());
            for (int i = 0; i < Game.nbrePieces; i++)
            {
                Assert.Equal(new Vector3(150, 150 + 120 * i, 0), scene.game.shapes[i].transform.position);
            }
        }
        Assert.Contains("Yes!!", output.ToString());
    }

    [Fact]
    public void RestartPlaysTheSameLevelAgain()
    {
        Scene scene = new Scene();
        Run(scene, "state LEVEL2");
        // This layout differs from the level 2 solution above in pieces 3 and 5, yet it still
        // solves the level.
        Place(scene, "56:30:3-43:44:1-43:32:2-51:21:0-64:38:1-37:21:2-54:21:4-", 0, 7);
        Assert.Equal("Level2 Score", scene.Shown());

        Run(scene, "restart");
        Assert.Equal("Level2 Panel", scene.Shown());
        Assert.Equal(2, scene.game.currentLevel);
    }

    [Fact]
    public void ResetPutsThePiecesBackAtTheirStart()
    {
        Scene scene = new Scene();
        Run(scene, "state LEVEL1", "move 150 270", "down", "move 600 600", "up", "reset");

        for (int i = 0; i < Game.nbrePieces; i++)
        {
            Assert.Equal(150f, scene.game.shapes[i].transform.position.x);
            Assert.Equal(150f + 120 * i, scene.game.shapes[i].transform.position.y);
        }
    }

    [Fact]
    public void QuitLogsAndStopsThePlayer()
    {
        // Run returns false once quit is sent.
        Assert.False(new Scene().Run("quit"));
        Assert.Contains("FINI", output.ToString());
    }

    [Fact]
    public void SoundButtonMutesThenUnmutes()
    {
        Scene scene = new Scene();
        Run(scene, "sound");
        Assert.Contains("volume 0", output.ToString());
        Run(scene, "sound");
        Assert.Contains("volume 1", output.ToString());
    }
}
