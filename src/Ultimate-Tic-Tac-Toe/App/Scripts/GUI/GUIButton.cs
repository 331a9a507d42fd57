/*
 * Button handlers that change the shared GameManager state: resetting the game, stepping through
 * the move tree, rotating or mirroring the live board and changing edit, player and mode settings.
 * Most end by raising the static UpdateBoard event, whose subscribers redraw cells and the
 * won-board sprite and refresh the previous move from currentMove.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIButton : MonoBehaviour
{
    public static event Action UpdateBoard;

    public static void UpdateBoardEvent()
    {
        UpdateBoard?.Invoke();
    }

    public void CopyButton()
    {
        GUIUtility.systemCopyBuffer = GameManager.instance.game.moves.PrintAllMoves();
    }

    public void ResetGame()
    {
        // A previousTile and previousCell of -1 match no cell, so no last-move highlight remains,
        // and currentMove {0} addresses the new root.
        GameManager.instance.game = new Game();
        GameManager.instance.board = new Board();
        GameManager.instance.currentMove = new List<int> { 0 };
        GameManager.instance.previousTile = -1;
        GameManager.instance.previousCell = -1;
        UpdateBoard?.Invoke();
        MovesListManager.UpdateMoves?.Invoke();
    }

    public void RotateBoard()
    {
        // Only the live board is remapped; boards stored in the move tree keep their orientation.
        GameManager.instance.board.Remap(new int[] { 2, 5, 8, 1, 4, 7, 0, 3, 6, 9 }); // a quarter turn clockwise
        UpdateBoard?.Invoke();
    }

    public void ReflectBoard()
    {
        GameManager.instance.board.Remap(new int[] { 2, 1, 0, 5, 4, 3, 8, 7, 6, 9 }); // left to right
        UpdateBoard?.Invoke();
    }

    public void FirstMove()
    {
        // Each navigation step resolves the current node, moves from it and stores the new node's
        // position; at the ends of the tree the step returns the same node, so nothing changes.
        GameManager.instance.currentMove = GameManager.instance.game.moves.GetMove(GameManager.instance.currentMove).FirstMove().GetPosition();
        // The board is cloned so later moves or edits on the live board do not alter the snapshot
        // kept in the tree.
        GameManager.instance.board = GameManager.instance.game.moves.GetMove(GameManager.instance.currentMove).board.Clone();
        UpdateBoard?.Invoke();
    }

    public void PreviousMove()
    {
        GameManager.instance.currentMove = GameManager.instance.game.moves.GetMove(GameManager.instance.currentMove).PreviousMove().GetPosition();
        GameManager.instance.board = GameManager.instance.game.moves.GetMove(GameManager.instance.currentMove).board.Clone();
        UpdateBoard?.Invoke();
    }

    public void NextMove()
    {
        GameManager.instance.currentMove = GameManager.instance.game.moves.GetMove(GameManager.instance.currentMove).NextMove().GetPosition();
        GameManager.instance.board = GameManager.instance.game.moves.GetMove(GameManager.instance.currentMove).board.Clone();
        UpdateBoard?.Invoke();
    }

    public void LastMove()
    {
        GameManager.instance.currentMove = GameManager.instance.game.moves.GetMove(GameManager.instance.currentMove).LastMove().GetPosition();
        GameManager.instance.board = GameManager.instance.game.moves.GetMove(GameManager.instance.currentMove).board.Clone();
        UpdateBoard?.Invoke();
    }

    public void SetBoardEditValue(int value)
    {
        // 0 deletes, 1 places white, 2 places black and 3 picks the tile to play in.
        GameManager.instance.board.editValue = (Board.BoardEdit)value;
    }

    public void ToggleStartingPlayer()
    {
        GameManager.instance.board.isPlayerWhite = !GameManager.instance.board.isPlayerWhite;
    }

    public void SetBoardState(int boardState)
    {
        GameManager.instance.boardState = (GameManager.BoardState)boardState;
    }

    public void LoadScene(string scene)
    {
        SceneManager.instance.LoadScene(scene);
    }

    public void Quit()
    {
        Application.Quit();
    }
}
