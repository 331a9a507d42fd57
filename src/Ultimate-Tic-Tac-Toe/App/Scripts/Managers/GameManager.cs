using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton holding the game, the shown board and the shown position.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum BoardState
    {
        PLAY_GAME,
        ANALYSIS,
        BOARD_EDITOR
    }
    public static GameManager instance = null;
    public Game game = new Game();
    public Board board = new Board();
    public List<int> currentMove;
    public BoardState boardState;
    public int previousTile = -1;
    public int previousCell = -1;

    void Awake()
    {
        // Check if instance is not equal to null or not this (Double Singleton)
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            // Returning here keeps the duplicate from subscribing to UpdateBoard.
            return;
        }

        // Set instance to this
        instance = this;

        // Don't destroy on load, makes this object persist through new scenes
        DontDestroyOnLoad(this);

        GUIButton.UpdateBoard += UpdatePreviousMove;
    }

    void Start()
    {
        currentMove = new List<int> { 0 };
    }

    /// <summary>
    /// At the root, tile and cell are -1, so no cell is highlighted.
    /// </summary>
    private void UpdatePreviousMove()
    {
        previousTile = game.moves.GetMove(currentMove).tile;
        previousCell = game.moves.GetMove(currentMove).cell;
    }
}
