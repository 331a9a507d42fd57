/*
 * Stores an ultimate tic-tac-toe position as ten base-3 numbers and applies the game rules to it.
 * Entries 0 to 8 are the small tiles and entry 9 is the big board. Digit k of an entry (weight
 * 3^k, the PosValue of cell k) holds 0 for empty, 1 for white or 2 for black. Digit 9 holds who
 * won that tile, and digit k of entry 9 holds who won tile k. PlacePiece checks IsValidMove, sets
 * the digit and calls WhoWonTile, which records a tile win and then checks the big board; SetPiece
 * edits digits directly for the board editor.
 */
using System;

public class Board
{
    private int[] board;
    public bool isPlayerWhite;
    /// <summary>
    /// The tile the next move must be played in; 9 means any tile that is not full.
    /// </summary>
    public int currentTile;
    public BoardEdit editValue;
    public readonly PosValue[] POS = (PosValue[])Enum.GetValues(typeof(PosValue));
    public readonly PosValue[,] WINNING_CONFIGURATIONS = new PosValue[,] { { PosValue.TOP_LEFT, PosValue.TOP_EDGE, PosValue.TOP_RIGHT },
                                                                           { PosValue.TOP_LEFT, PosValue.LEFT_EDGE, PosValue.BOTTOM_LEFT },
                                                                           { PosValue.TOP_LEFT, PosValue.CENTER, PosValue.BOTTOM_RIGHT },
                                                                           { PosValue.TOP_EDGE, PosValue.CENTER, PosValue.BOTTOM_EDGE },
                                                                           { PosValue.TOP_RIGHT, PosValue.CENTER, PosValue.BOTTOM_LEFT },
                                                                           { PosValue.TOP_RIGHT, PosValue.RIGHT_EDGE, PosValue.BOTTOM_RIGHT },
                                                                           { PosValue.LEFT_EDGE, PosValue.CENTER, PosValue.RIGHT_EDGE },
                                                                           { PosValue.BOTTOM_LEFT, PosValue.BOTTOM_EDGE, PosValue.BOTTOM_RIGHT }};

    public enum Player
    {
        NONE = 0,
        WHITE = 1,
        BLACK = 2
    }

    public enum PosValue
    {
        TOP_LEFT = 1,
        TOP_EDGE = 3,
        TOP_RIGHT = 9,
        LEFT_EDGE = 27,
        CENTER = 81,
        RIGHT_EDGE = 243,
        BOTTOM_LEFT = 729,
        BOTTOM_EDGE = 2187,
        BOTTOM_RIGHT = 6561,
        WON_TILE = 19683
    }

    public enum BoardEdit
    {
        DELETE = 0,
        WHITE = 1,
        BLACK = 2,
        TILE = 3
    }

    public Board()
    {
        board = new int[Enum.GetValues(typeof(PosValue)).Length]; // all zero (not won, spaces are blank)
        isPlayerWhite = true; // white player
        currentTile = 9;
        editValue = BoardEdit.DELETE;
    }

    public Board(int[] board, bool isPlayerWhite, int currentTile, BoardEdit editValue)
    {
        this.board = (int[])board.Clone();
        this.isPlayerWhite = isPlayerWhite;
        this.currentTile = currentTile;
        this.editValue = editValue;
    }

    public bool IsValidMove(int tile, int cell)
    {
        if (IsTileFull(tile)) 
        {
            return false;
        }

        if (GetBit(tile, cell) != Player.NONE) 
        {
            return false;
        }

        if(tile != currentTile &&
           currentTile != 9)
        {
            return false; // asking for a tile that is not currentTile when currentTile is not the always can move Tile (boardState)
        }

        if(GetBit(9, 9) != Player.NONE)
        {
            return false; // if there is a winner in the board
        }

        return true;
    }

    public bool PlacePiece(int tile, int cell)
    {
        if (!IsValidMove(tile, cell))
        {
            return false;
        }

        // Adding player times 3^cell fills an empty digit; for example, black in cell 1 of an
        // empty tile gives 2 * 3 = 6.
        board[tile] += ((isPlayerWhite) ? (int)Player.WHITE : (int)Player.BLACK) * (int)POS[cell];

        // check for win/draw
        WhoWonTile(tile);

        isPlayerWhite = !isPlayerWhite;
        // The cell just played names the tile the opponent must play in next, unless that tile is
        // won or drawn, which gives a free move.
        switch (IsTileFull(cell))
        {
            case true:
                currentTile = 9;
                break;
            case false:
                currentTile = cell;
                break;
        }
        return true;
    }

    public void SetPiece(int tile, int cell)
    {
        switch (editValue)
        {
            case BoardEdit.DELETE:
                if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftShift)) // delete tile
                {
                    board[tile] = 0;
                }
                else
                {
                    // Subtracting digit times weight zeroes a digit. This branch clears the cell,
                    // the tile's won mark, the tile's mark on the big board and the big board's
                    // winner, and WhoWonTile below re-marks a tile win that still stands.
                    board[tile] -= (int)GetBit(tile, cell) * (int)POS[cell];
                    board[tile] -= (int)GetBit(tile, 9) * (int)POS[9];
                    board[9] -= (int)GetBit(9, tile) * (int)POS[tile];
                    board[9] -= (int)GetBit(9, 9) * (int)POS[9];
                }
                break;
            case BoardEdit.WHITE:
                // The old digit is cleared first so overwriting a piece of the other colour does
                // not carry into the next digit.
                board[tile] -= (int)GetBit(tile, cell) * (int)POS[cell];
                board[tile] += (int)Player.WHITE * (int)POS[cell];
                break;
            case BoardEdit.BLACK:
                board[tile] -= (int)GetBit(tile, cell) * (int)POS[cell];
                board[tile] += (int)Player.BLACK * (int)POS[cell];
                break;
            case BoardEdit.TILE:
                if (IsTileFull(tile))
                {
                    currentTile = 9;
                }
                else if (currentTile == tile)
                {
                    currentTile = 9;
                }
                else
                {
                    currentTile = tile;
                }
                break;
        }

        WhoWonTile(tile);
    }

    public int WhoWonTile(int tile)
    {
        // Dividing by 3^9 reads the won digit; once it is set, the stored winner is returned
        // without rescanning.
        if((int)Math.Floor(board[tile] / (decimal)PosValue.WON_TILE) > 0)
        {
            return (int)Math.Floor(board[tile] / (decimal)PosValue.WON_TILE);
        }

        for (int i = 0; i < WINNING_CONFIGURATIONS.GetLength(0) ; i++)
        {
            int[] currentConfiguration = new int[WINNING_CONFIGURATIONS.GetLength(1)];
            for (int configNum = 0; configNum < WINNING_CONFIGURATIONS.GetLength(1); configNum++)
            {
                // Taking the value modulo 3 * weight and then dividing by weight extracts one
                // digit. Example: white on TOP_LEFT, CENTER and BOTTOM_RIGHT of tile 4 gives 1 +
                // 81 + 6561 = 6643, which reads 1, 1, 1 for the diagonal configuration.
                currentConfiguration[configNum] = board[tile] % ((int)WINNING_CONFIGURATIONS[i, configNum] * 3);
                currentConfiguration[configNum] = (int)Math.Floor(currentConfiguration[configNum] / (decimal)WINNING_CONFIGURATIONS[i, configNum]);
                // A line is abandoned at its first empty cell or at the first digit that differs
                // from the previous one.
                if (currentConfiguration[configNum] == (int)Player.NONE || (configNum > 0 && currentConfiguration[configNum] != currentConfiguration[configNum - 1]))
                {
                    break;
                }
                else if(configNum == 2 && currentConfiguration[configNum] == currentConfiguration[0])
                {
                    // Marks the tile as won (6643 + 19683 = 26326 in the example above), then sets
                    // this tile's digit on the big board and checks whether that completes a
                    // big-board line; for tile 9 only its own won digit is set.
                    board[tile] += (int)PosValue.WON_TILE * currentConfiguration[0];
                    if(tile != 9)
                    {
                        board[9] += (int)POS[tile] * currentConfiguration[0];
                        WhoWonTile(9);
                    }
                    return currentConfiguration[0];
                }
            }
        }

         return 0;
    }

    public bool IsTileFull(int tile)
    {
        // WhoWonTile records any win it finds, so this check can write to the board; a won tile
        // counts as full, and otherwise the tile is full only when all nine cells are taken.
        if (WhoWonTile(tile) == 0) // no one won
        {
            for (int pos = 0; pos < POS.Length - 1; pos++)
            {
                if (GetBit(tile, pos) == Player.NONE)
                {
                    return false;
                }
            }
        }
        return true; // either someone won or there's no where left to go (draw)
    }

    public Player GetBit(int tile, int cell)
    {
        // Example: an entry of 7 (1 + 2 * 3) with cell 1 gives 7 % 9 / 3 = 2, black.
        return (Player)(board[tile] % ((int)POS[cell] * 3) / (int)POS[cell]);
    }

    public Player GetPlayer(bool hasPlayerDoneTurn)
    {
        // After PlacePiece flips isPlayerWhite, true yields the player who just moved and false
        // yields the player to move; with isPlayerWhite false, true gives WHITE.
        return (!(isPlayerWhite ^ hasPlayerDoneTurn)) ? Player.BLACK : Player.WHITE;
    }

    /// <summary>
    /// Compares the ten entries, currentTile and the side to move; editValue is ignored.
    /// </summary>
    public bool Equals(Board compare)
    {
        for(int tile = 0; tile < board.Length; tile++)
        {
            if(board[tile] != compare.board[tile])
            {
                return false;
            }
        }
        if(currentTile != compare.currentTile)
        {
            return false;
        }
        if(isPlayerWhite != compare.isPlayerWhite)
        {
            return false;
        }
        return true;
    }

    public void Remap(int[] map)
    {
        // moves each tile and each cell to map[index]; map[9] is 9, so won tiles and the big board move along
        int[] remapped = new int[board.Length];
        for (int tile = 0; tile < board.Length; tile++)
        {
            for (int cell = 0; cell < POS.Length; cell++)
            {
                // Each digit moves to the mapped cell of the mapped tile, so the big board's
                // per-tile digits follow their tiles.
                remapped[map[tile]] += (int)GetBit(tile, cell) * (int)POS[map[cell]];
            }
        }
        board = remapped;
        currentTile = map[currentTile];
    }

    public Board Clone()
    {
        // The constructor copies the array, so the clone and this board change independently.
        return new Board(board, isPlayerWhite, currentTile, editValue);
    }
}
