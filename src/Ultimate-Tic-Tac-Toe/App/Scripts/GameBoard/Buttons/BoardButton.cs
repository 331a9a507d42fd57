/*
 * Handles a click on one cell of the board, whose tile and cell indices come from the serialized
 * coord field. In play mode it accepts a move only when the live board matches the last move's
 * board. In analysis mode it adds the move into the tree at GameManager.currentMove, and in editor
 * mode it edits the board through SetPiece. A played move updates the live board, sets the cell,
 * tile and board sprites, records it as the previous move, raises the highlight events and adds a
 * cloned board snapshot to the move tree.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BoardButton : MonoBehaviour
{
    [SerializeField]
    private int[] coord = new int[2];
    CellManager cellManager;
    CellHighlightManager cellHighlightManager;
    public static event Action UpdateHighlights;
    TileManager tileManager;
    TileHighlightManager tileHighlightManager;
    BoardManager boardManager;

    void Awake()
    {
        cellManager = GetComponentInChildren<CellManager>();
        cellHighlightManager = GetComponent<CellHighlightManager>();
        // The managers are found at fixed hierarchy depths, the tile's two levels up and the
        // board's three levels up, so moving the button in the hierarchy changes what these
        // lookups find.
        tileManager = transform.parent.parent.GetComponentInChildren<TileManager>();
        tileHighlightManager = GetComponentInParent<TileHighlightManager>();
        boardManager = transform.parent.parent.parent.GetComponentInChildren<BoardManager>();
        // Each missing reference is logged with the button's coordinates.
        if (cellManager == null) { Debug.LogWarning("fuck " + coord[0].ToString() + " " + coord[1].ToString()); }
        if (cellHighlightManager == null) { Debug.LogWarning("shit " + coord[0].ToString() + " " + coord[1].ToString()); }
        if (tileManager == null) { Debug.LogWarning("tits " + coord[0].ToString() + " " + coord[1].ToString()); }
        if (tileHighlightManager == null) { Debug.LogWarning("dick " + coord[0].ToString() + " " + coord[1].ToString()); }
        if (boardManager == null) { Debug.LogWarning("cock " + coord[0].ToString() + " " + coord[1].ToString()); }
        UpdateHighlights += UpdateHighlight;
        // Every button in a tile adds the tile's highlight handler, so that handler runs once for
        // each such button when UpdateHighlights fires.
        UpdateHighlights += tileHighlightManager.UpdateTileHighlight;
    }

    private void Start()
    {
        GUIButton.UpdateBoard += UpdatePiece;
        GUIButton.UpdateBoard += UpdateHighlight;
    }

    public void OnButtonPush()
    {
        MoveNode.MoveProperties properties = MoveNode.MoveProperties.NONE;

        switch (GameManager.instance.boardState)
        {
            case GameManager.BoardState.PLAY_GAME:
                // Comparing against the last move's board stops play while an earlier move is
                // being viewed.
                if (!GameManager.instance.board.Equals(GameManager.instance.game.moves.LastMove().board))
                {
                    Debug.Log("You can only view past moves, not edit them.");
                    break;
                }
                if (!GameManager.instance.board.IsValidMove(coord[0], coord[1]))
                {
                    Debug.Log("Invalid Move");
                    break;
                }
                // The free-move flag is read before PlacePiece, which changes currentTile.
                if(GameManager.instance.game.moves.LastMove().board.currentTile == 9)
                {
                    properties |= MoveNode.MoveProperties.FREE_MOVE;
                }
                GameManager.instance.board.PlacePiece(coord[0], coord[1]);
                // After PlacePiece the side has switched, so GetPlayer(true) is the player who
                // just moved; a won digit equal to it means this move won the tile.
                if (GameManager.instance.board.GetBit(coord[0], 9) == GameManager.instance.board.GetPlayer(true))
                {
                    properties |= MoveNode.MoveProperties.CHECK;
                    tileManager.UpdateTile(GetPlayerPiece());
                }
                if (GameManager.instance.board.GetBit(9, 9) == GameManager.instance.board.GetPlayer(true))
                {
                    properties |= MoveNode.MoveProperties.CHECKMATE;
                    boardManager.UpdateBoard(GetPlayerPiece());
                }
                cellManager.UpdatePiece(GetPlayerPiece());
                GameManager.instance.previousTile = coord[0];
                GameManager.instance.previousCell = coord[1];
                UpdateHighlights += UpdateHighlight;
                UpdateHighlights?.Invoke();
                // The board is cloned so the stored snapshot stays fixed while play continues on
                // the live board.
                GameManager.instance.game.moves.LastMove().AddMove(coord[0], coord[1], GameManager.instance.board.Clone(), properties);
                GameManager.instance.currentMove = GameManager.instance.game.moves.LastMove().GetPosition();
                MovesListManager.UpdateMoves?.Invoke();
                break;
            case GameManager.BoardState.ANALYSIS:
                if (!GameManager.instance.board.IsValidMove(coord[0], coord[1]))
                {
                    Debug.Log("Invalid Move");
                    break;
                }
                if(GameManager.instance.board.currentTile == 9)
                {
                    properties |= MoveNode.MoveProperties.FREE_MOVE;
                }
                GameManager.instance.board.PlacePiece(coord[0], coord[1]);
                if (GameManager.instance.board.GetBit(coord[0], 9) == GameManager.instance.board.GetPlayer(true))
                {
                    properties |= MoveNode.MoveProperties.CHECK;
                    tileManager.UpdateTile(GetPlayerPiece());
                }
                if (GameManager.instance.board.GetBit(9, 9) == GameManager.instance.board.GetPlayer(true))
                {
                    properties |= MoveNode.MoveProperties.CHECKMATE;
                    boardManager.UpdateBoard(GetPlayerPiece());
                }
                cellManager.UpdatePiece(GetPlayerPiece());
                GameManager.instance.previousTile = coord[0];
                GameManager.instance.previousCell = coord[1];
                UpdateHighlights += UpdateHighlight;
                UpdateHighlights?.Invoke();
                // currentMove is passed as the list itself, so AddMove rewrites it to point at the
                // added or matching node.
                GameManager.instance.game.moves.GetMove(GameManager.instance.currentMove).AddMove(coord[0], coord[1], GameManager.instance.board.Clone(), properties, GameManager.instance.currentMove);
                MovesListManager.UpdateMoves?.Invoke();
                break;
            case GameManager.BoardState.BOARD_EDITOR:
                GameManager.instance.board.SetPiece(coord[0], coord[1]);
                var value = GameManager.instance.board.editValue;
                // With left Alt held, the edit colour alternates after each placement and the
                // required tile follows the cell just set, as in play.
                if (Input.GetKey(KeyCode.LeftAlt))
                {
                    if (value == Board.BoardEdit.WHITE || value == Board.BoardEdit.BLACK)
                    {
                        GameManager.instance.board.editValue = (value == Board.BoardEdit.WHITE) ? Board.BoardEdit.BLACK : Board.BoardEdit.WHITE;
                        GameManager.instance.board.currentTile = GameManager.instance.board.IsTileFull(coord[1]) ? 9 : coord[1];
                    }
                }
                GUIButton.UpdateBoardEvent();
                break;
        }
            
    }

    private Sprite GetPlayerPiece()
    {
        return GameManager.instance.board.GetPlayer(true) switch
        {
            Board.Player.WHITE => SpriteManager.instance.x,
            Board.Player.BLACK => SpriteManager.instance.o,
            _ => null
        };
    }

    private void UpdateHighlight()
    {
        cellHighlightManager.UpdateHighlight(coord[0], coord[1]);
    }

    private void UpdatePiece()
    {
        // Draws whatever this cell holds on the live board, or clears the sprite when the cell is
        // empty.
        cellManager.UpdatePiece(GameManager.instance.board.GetBit(coord[0], coord[1]) switch
        {
            Board.Player.WHITE => SpriteManager.instance.x,
            Board.Player.BLACK => SpriteManager.instance.o,
            _ => null
        }) ;
    }
}
