/*
 * Builds the game's object tree in code, fills the components' private serialized fields by
 * reflection, and runs their Awake and Start through StartScene, keeping the Images and buttons it
 * needs. Command turns one typed line into a cell push, a menu button, or a mode, edit or scene
 * call, optionally with shift or alt held, and answers with Screen. Screen rebuilds a text board
 * from which Images are drawn and with which sprite, plus the moves list's text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The game scene's objects, built in code as the Unity scene holds them, and started as the engine starts them.
public class GameScene
{
    /// <summary>
    /// Indexed [tile, cell], each 0 to 8: tile picks the small board and cell the square inside it,
    /// as filled by the nested loops in the constructor.
    /// </summary>
    private readonly BoardButton[,] cells = new BoardButton[9, 9];
    private readonly Image[,] pieces = new Image[9, 9];
    private readonly Image[,] cellHighlights = new Image[9, 9];
    private readonly Image[] wonTiles = new Image[9];
    private readonly Image[] tileHighlights = new Image[9];
    private readonly Image wonBoard;
    private readonly TextMeshProUGUI movesList;
    private readonly GUIButton menu;
    private readonly Dictionary<string, Action> buttons;

    public GameScene()
    {
        // In the stub this only records Game as the active scene's name; nothing is loaded.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
        GameObject gameManager = new GameObject("GameManager", typeof(GameManager));
        // SceneManager here is the game's own component, not
        // UnityEngine.SceneManagement.SceneManager, which is why the Unity one is written out in
        // full above.
        GameObject sceneManager = new GameObject("SceneManager", typeof(SceneManager));
        sceneManager.GetComponent<SceneManager>().currentScene = ""; // as the scene serializes a string left blank
        GameObject spriteManager = new GameObject("SpriteManager", typeof(SpriteManager));
        SpriteManager sprites = spriteManager.GetComponent<SpriteManager>();
        // Sprites are bare named objects, and Shown reports these names, so the screen prints X
        // and O for pieces.
        sprites.x = new Sprite { name = "X" };
        sprites.o = new Sprite { name = "O" };
        sprites.validMoveHighlight = new Sprite { name = "ValidMoveHighlight" };
        sprites.validTileHighlight = new Sprite { name = "ValidTileHighlight" };
        // Shown checks only alpha, so both colours count as drawn: 0.5 and 0.25 are above zero.
        sprites.previousMoveColor = new Color(1, 0.9f, 0, 0.5f);
        sprites.validMoveColor = new Color(0, 1, 0, 0.25f);

        // Hierarchy: Board, then Tile n holding Won and Highlight, with Cell m under Highlight and
        // Piece under each cell.
        GameObject board = new GameObject("Board", typeof(Image), typeof(BoardManager));
        wonBoard = board.GetComponent<Image>();
        for (int tile = 0; tile < 9; tile++)
        {
            GameObject tileObject = Child(board, "Tile " + tile);
            GameObject wonTile = Child(tileObject, "Won", typeof(Image), typeof(TileManager));
            // Sets the private tile field that a scene file would fill in, and does so before
            // Awake runs.
            Serialize(wonTile.GetComponent<TileManager>(), "tile", tile);
            wonTiles[tile] = wonTile.GetComponent<Image>();
            GameObject tileHighlight = Child(tileObject, "Highlight", typeof(Image), typeof(TileHighlightManager));
            Serialize(tileHighlight.GetComponent<TileHighlightManager>(), "tile", tile);
            tileHighlights[tile] = tileHighlight.GetComponent<Image>();
            for (int cell = 0; cell < 9; cell++)
            {
                // The cell's own Image is its highlight; the Piece child's Image is the mark
                // played there.
                GameObject cellObject = Child(tileHighlight, "Cell " + cell, typeof(Image), typeof(CellHighlightManager), typeof(BoardButton));
                cells[tile, cell] = cellObject.GetComponent<BoardButton>();
                Serialize(cells[tile, cell], "coord", new int[] { tile, cell });
                cellHighlights[tile, cell] = cellObject.GetComponent<Image>();
                pieces[tile, cell] = Child(cellObject, "Piece", typeof(Image), typeof(CellManager)).GetComponent<Image>();
            }
        }

        GameObject moves = new GameObject("MovesList", typeof(TextMeshProUGUI), typeof(MovesListManager));
        movesList = moves.GetComponent<TextMeshProUGUI>();
        GameObject menuObject = new GameObject("Menu", typeof(GUIButton));
        menu = menuObject.GetComponent<GUIButton>();
        buttons = new Dictionary<string, Action>
        {
            ["first"] = menu.FirstMove, ["previous"] = menu.PreviousMove, ["next"] = menu.NextMove, ["last"] = menu.LastMove,
            ["copy"] = menu.CopyButton, ["reset"] = menu.ResetGame, ["rotate"] = menu.RotateBoard, ["reflect"] = menu.ReflectBoard,
            ["toggle"] = menu.ToggleStartingPlayer, ["quit"] = menu.Quit
        };

        // Must come after the whole tree is built: Awake methods cache Images and subscribe to
        // GUIButton.UpdateBoard, and only objects reachable from these roots through their
        // transforms are started.
        GameObject.StartScene(gameManager, sceneManager, spriteManager, board, moves, menuObject);
    }

    private static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject child = new GameObject(name, components);
        // Setting parent adds the child to the parent's children list, which is how StartScene and
        // GetComponentInParent reach it.
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// Looks up a non-public instance field by name; a name not declared that way gives null from
    /// GetField and the call throws.
    /// </summary>
    private static void Serialize(Component component, string field, object value)
    {
        // as the scene sets a serialized field
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }

    // Makes the call that the scene's button for this command makes, and returns what the screen then shows.
    public string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Held keys are cleared on every command, so shift or alt applies only to the line it
        // starts.
        Input.keysHeld.Clear();
        // Only a three-word line takes a modifier: shift 8 8 holds LeftShift and leaves 8 8.
        if (words.Length == 3 && (words[0] == "shift" || words[0] == "alt"))
        {
            Input.keysHeld.Add((words[0] == "shift") ? KeyCode.LeftShift : KeyCode.LeftAlt);
            words = words[1..];
        }
        int number = -1;
        bool numbered = words.Length == 2 && int.TryParse(words[1], out number);
        // Two numbers from 0 to 8 push that cell's button; 9 9 fails the range check and ends as
        // an unknown command.
        if (numbered && int.TryParse(words[0], out int tile) && tile is >= 0 and <= 8 && number is >= 0 and <= 8)
        {
            cells[tile, number].OnButtonPush();
        }
        else if (words.Length == 1 && buttons.ContainsKey(words[0]))
        {
            buttons[words[0]]();
        }
        else if (numbered && words[0] == "mode" && number is >= 0 and <= 2)
        {
            menu.SetBoardState(number);
        }
        else if (numbered && words[0] == "edit" && number is >= 0 and <= 3)
        {
            menu.SetBoardEditValue(number);
        }
        else if (words.Length == 2 && words[0] == "scene")
        {
            menu.LoadScene(words[1]);
            return "scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        }
        else
        {
            return "unknown command: " + line;
        }
        // copy also shows what was put in the copy buffer.
        return (words[0] == "copy") ? Screen() + "\nclipboard:\n" + GUIUtility.systemCopyBuffer : Screen();
    }

    // What the screen shows, read from the Images and the moves list's text: pieces, [last move], tiles to play in, won tiles, winner.
    public string Screen()
    {
        StringBuilder screen = new StringBuilder();
        List<string> playable = new List<string>(), won = new List<string>();
        for (int row = 0; row < 9; row++)
        {
            if (row == 3 || row == 6)
            {
                screen.AppendLine("---------+---------+---------");
            }
            for (int column = 0; column < 9; column++)
            {
                // Maps row and column 0 to 8 to tile and cell: row 4, column 7 gives tile 5, cell
                // 4.
                int tile = row / 3 * 3 + column / 3, cell = row % 3 * 3 + column % 3;
                string piece = Shown(pieces[tile, cell]) ?? ".";
                // Each cell takes three characters and a bar precedes columns 3 and 6, so every
                // row is 29 characters.
                screen.Append((column == 3 || column == 6) ? "|" : "");
                screen.Append((Shown(cellHighlights[tile, cell]) != null) ? "[" + piece + "]" : " " + piece + " ");
            }
            screen.AppendLine();
        }
        for (int tile = 0; tile < 9; tile++)
        {
            if (Shown(tileHighlights[tile]) != null)
            {
                playable.Add(tile.ToString());
            }
            string winner = Shown(wonTiles[tile]);
            if (winner != null)
            {
                won.Add(tile + " " + winner);
            }
        }
        screen.AppendLine("tiles to play in: " + string.Join(" ", playable));
        screen.AppendLine("won tiles: " + string.Join(", ", won));
        // Shown gives null when nothing is drawn, so the line then ends right after the colon.
        screen.AppendLine("winner: " + Shown(wonBoard));
        return screen.Append("moves: " + movesList.text).ToString();
    }

    /// <summary>
    /// Alpha above zero gives the sprite's name, or an empty string when there is no sprite; alpha
    /// 0 gives null.
    /// </summary>
    private static string Shown(Image image)
    {
        // null where nothing is drawn
        return (image.color.a > 0) ? image.sprite?.name ?? "" : null;
    }
}
