/*
 * Exercises Board and MoveNode directly, without the scene: one test builds a three-move list and
 * reads it back in notation, the other checks which tile a move must go in and what changes once a
 * tile is won.
 */
using Xunit;

public class BoardTests
{
    [Fact]
    public void PlayedMovesReadBackInShortNotation()
    {
        Board board = new Board();
        MoveNode move = new Game().moves;
        foreach (int[] coord in new[] { new[] { 4, 4 }, new[] { 4, 0 }, new[] { 0, 4 } })
        {
            // Read before PlacePiece changes currentTile, so a move made while any tile is allowed
            // is marked FREE_MOVE.
            MoveNode.MoveProperties properties = (board.currentTile == 9) ? MoveNode.MoveProperties.FREE_MOVE : MoveNode.MoveProperties.NONE;
            Assert.True(board.PlacePiece(coord[0], coord[1]));
            move = move.AddMove(coord[0], coord[1], board.Clone(), properties);
        }

        Assert.Equal("1. c:c nw 2. c", move.PrintAllMoves());
        MoveNode reply = move.FirstMove().AddMove(4, 8, board.Clone(), MoveNode.MoveProperties.NONE, move.GetPosition());
        Assert.Same(move, reply.PreviousMove()); // added by its position from the first node
        Assert.Equal(Board.Player.BLACK, board.GetBit(4, 0));
    }

    [Fact]
    public void MovesGoToTheTileSentToUntilItIsWonThenAnywhere()
    {
        Board board = new Board();
        // Each move's cell names the next tile: 0 0 sends to 0, 0 3 to 3, 3 0 back to 0, 0 4 to 4,
        // 4 0 to 0, so O must play in tile 0.
        foreach (int[] coord in new[] { new[] { 0, 0 }, new[] { 0, 3 }, new[] { 3, 0 }, new[] { 0, 4 }, new[] { 4, 0 } })
        {
            board.PlacePiece(coord[0], coord[1]);
        }
        Assert.False(board.PlacePiece(1, 5)); // not the tile to play in
        Assert.False(board.PlacePiece(0, 4)); // taken
        Assert.True(board.PlacePiece(0, 5)); // O wins tile 0 on w c e

        // Tile 0's winner reads the same through GetBit(0, 9) and GetBit(9, 0).
        Assert.Equal(Board.Player.BLACK, board.GetBit(0, 9));
        Assert.Equal(Board.Player.BLACK, board.GetBit(9, 0));
        Assert.Equal(5, board.currentTile);
        Assert.True(board.PlacePiece(5, 0)); // sends O to the won tile 0: a free move
        Assert.Equal(9, board.currentTile);
        // With a free move, the won tile 0 still refuses a move on its empty cell 8.
        Assert.False(board.IsValidMove(0, 8));
        Assert.True(board.IsValidMove(8, 8));
    }
}
