/*
 * Holds a game's metadata and its move tree. Each MoveNode keeps a board snapshot, its parent and
 * an ordered list of replies, where index 0 is the main line and later entries are variations. A
 * position list addresses a node: every element but the last picks a reply at a branch point, with
 * single-reply stretches skipped, and the last element counts main-line steps. GetMove reads a
 * position, GetPosition builds one, and the positional AddMove updates one in place. PrintAllMoves
 * turns the tree into numbered text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Game
{
    public string variant;
    public string termination;
    public bool isRated;
    public Player whiteP;
    public Player blackP;
    public TimeControl whiteTC;
    public TimeControl blackTC;
    /// <summary>
    /// The root has tile and cell -1 and an empty board; it is not a move and prints as empty text.
    /// </summary>
    public MoveNode moves = new MoveNode() { board = new Board(), cell = -1, tile = -1 };

    public Game()
    {   
        variant = "standard";
        termination = "";
        isRated = false;
        whiteP = null;
        blackP = null;
        whiteTC = new TimeControl() { time = -1, perMove = 0, delay = 0, increments = new List<TimeControl.Increment>() };
        blackTC = new TimeControl() { time = -1, perMove = 0, delay = 0, increments = new List<TimeControl.Increment>() };
    }
}

public class MoveNode
{
    private MoveNode previousMove;
    private List<MoveNode> nextMoves = new List<MoveNode>();
    public int tile;
    public int cell;
    public Board board;
    public MoveProperties properties;
    /// <summary>
    /// This counter is static, so one count is shared by every recursive PrintAllMoves call; it
    /// caps how many moves are printed for each root reply.
    /// </summary>
    public static int printedMoves = 0;

    [Flags]
    public enum MoveProperties
    {
        NONE = 0,
        FREE_MOVE = 1,
        CHECK = 2,
        CHECKMATE = 4
    }

    public MoveNode FirstMove()
    {
        MoveNode currentMove = this;

        while(currentMove.previousMove != null)
        {
            currentMove = currentMove.PreviousMove();
        }

        return currentMove;
    }

    public MoveNode PreviousMove()
    {
        // At the root this returns the node itself, not null.
        return previousMove ?? this;
    }

    public MoveNode NextMove()
    {
        // Follows only the main line; at a line's end the node itself is returned.
        return nextMoves.Count > 0 ? nextMoves[0] : this;
    }

    public MoveNode LastMove()
    {
        MoveNode currentMove = this;

        while(currentMove.nextMoves.Count > 0)
        {
            currentMove = currentMove.NextMove();
        }

        return currentMove;
    }

    /// <summary>
    /// Example: if the root leads by single replies to node B, whose replies are C and D, and D has
    /// reply E, then {1, 1} skips to B, takes reply 1 (D) and steps once to E. {0} is the root and
    /// {3} is three main-line moves deep. Returns null when the last count runs past the end of the
    /// line.
    /// </summary>
    public MoveNode GetMove(List<int> position)
    {
        MoveNode currentMove = FirstMove();

        if (position.Count > 0)
        {
            for (int i = 0; i < position.Count - 1; i++)
            {
                // Single-reply nodes are skipped because a position records choices only at branch
                // points.
                while (currentMove.nextMoves.Count == 1)
                {
                    currentMove = currentMove.NextMove();
                }

                currentMove = currentMove.nextMoves[position[i]];
            }

            for(int moveNum = 0; moveNum < position[position.Count - 1]; moveNum++)
            {
                if(currentMove.nextMoves.Count == 0)
                {
                    return null;
                }
                currentMove = currentMove.NextMove();
            }
        }
        
        return currentMove;
    }

    public List<int> GetPosition()
    {
        List<int> position = new List<int> { 0 }; // start at 0
        MoveNode currentMove = this;

        while (currentMove.previousMove != null)
        {
            MoveNode oldMove = currentMove;
            currentMove = currentMove.PreviousMove();

            // At a branch point the index of the reply taken is put in front; steps are counted
            // only until the first branch is met, because GetMove skips the stretches between
            // branches.
            if (currentMove.nextMoves.Count > 1)
            {
                for (int i = 0; i < currentMove.nextMoves.Count; i++)
                {
                    if (currentMove.nextMoves[i] == oldMove)
                    {
                        position.Insert(0, i);
                        break;
                    }
                }
            }
            else
            {
                if (position.Count == 1)
                {
                    position[0]++;
                }
            }
        }

        return position;
    }

    public MoveNode AddMove(int tile, int cell, Board board, MoveProperties properties)
    {
        for (int i = 0; i < nextMoves.Count; i++)
        {
            // == compares Board references, so only the same board object counts as a duplicate.
            if (nextMoves[i].cell == cell && nextMoves[i].tile == tile && nextMoves[i].board == board)
            {
                return nextMoves[i];
            }
        }
        MoveNode addMove = new MoveNode() { tile = tile, cell = cell, board = board, properties = properties, previousMove = this };
        nextMoves.Add(addMove);
        return addMove;
    }

    public MoveNode AddMove(int tile, int cell, Board board, MoveProperties properties, List<int> position)
    {
        MoveNode parent = GetMove(position);

        // With one reply, a matching move just advances along the line by incrementing the last
        // count.
        if(parent.nextMoves.Count == 1)
        {
            if (parent.nextMoves[0].cell == cell && parent.nextMoves[0].tile == tile && parent.nextMoves[0].board.Equals(board))
            {
                position[position.Count - 1]++;
                return parent.NextMove();
            }
        }
        else
        {
            for(int i = 0; i < parent.nextMoves.Count; i++)
            {
                // A match among several replies turns the last element into that reply's index and
                // starts a new count of 0 after it.
                if(parent.nextMoves[i].cell == cell && parent.nextMoves[i].tile == tile && parent.nextMoves[i].board.Equals(board))
                {
                    position[position.Count - 1] = i;
                    position.Add(0);
                    return parent.nextMoves[i];
                }
            }
        }

        MoveNode addMove = new MoveNode() { tile = tile, cell = cell, board = board, properties = properties, previousMove = parent };

        // Example: at position {2} on a node with one reply X, adding Y gives {1, 0}: reply 1 at
        // the first branch, then zero further steps. With no replies the count just grows, so {2}
        // becomes {3}.
        if (position.Count > 0)
        {
            if (parent.nextMoves.Count == 0)
            {
                position[position.Count - 1]++;
            }
            else
            {
                position[position.Count - 1] = parent.nextMoves.Count;
                position.Add(0);
            }
        }
        else
        {
            position.Add(1);
        }

        parent.nextMoves.Add(addMove);

        return addMove;
    }

    public void MakeMoveMainLine()
    {
        MoveNode currentNode = this;

        while (currentNode.previousMove != null)
        {
            // At each branch point on the way to the root, the ancestor on this path is swapped
            // with the reply at index 0, so the former main reply takes its old index instead of
            // shifting down.
            if (currentNode.previousMove.nextMoves.Count > 1)
            {
                int currentIndex = currentNode.previousMove.nextMoves.FindIndex(p => p == currentNode);
                currentNode.previousMove.nextMoves[currentIndex] = currentNode.previousMove.nextMoves[0];
                currentNode.previousMove.nextMoves[0] = currentNode;
            }

            currentNode = currentNode.PreviousMove();
        }
    }

    public string PrintMove()
    {
        string move = "";
        // Example: a free move in tile 4, cell 0 that wins the tile prints c:nw+; a move that also
        // wins the game prints # instead of +.
        if (properties.HasFlag(MoveProperties.FREE_MOVE))
        {
            move += tile switch
            {
                0 => "nw",
                1 => "n",
                2 => "ne",
                3 => "w",
                4 => "c",
                5 => "e",
                6 => "sw",
                7 => "s",
                8 => "se",
                _ => ""
            } + ":";
        }
        move += cell switch
        {
            0 => "nw",
            1 => "n",
            2 => "ne",
            3 => "w",
            4 => "c",
            5 => "e",
            6 => "sw",
            7 => "s",
            8 => "se",
            _ => ""
        };
        if (properties.HasFlag(MoveProperties.CHECK) && !properties.HasFlag(MoveProperties.CHECKMATE))
        {
            move += "+";
        }
        else if (properties.HasFlag(MoveProperties.CHECKMATE))
        {
            move += "#";
        }
        return move;
    }

    public string PrintAllMoves()
    {
        // takes in the first node of a linked list
        // to print the moves
        System.Text.StringBuilder fullMove = new System.Text.StringBuilder(); // built string

        // Each reply of the root starts its own line, with the shared counter reset, at ply 2 so
        // that its first move is numbered 1.
        for (int i = 0; i < FirstMove().nextMoves.Count; i++)
        {
            if(i != 0)
            {
                fullMove.Append("\n");
            }
            printedMoves = 0;
            fullMove.Append(PrintAllMoves(FirstMove().nextMoves[i], 0, 2));
        }

        return fullMove.ToString();
    }
    public static string PrintAllMoves(MoveNode currentNode, int indent, int ply)
    {
        // takes in any node, put FirstMove() as the root if finding all moves from the first ply/move
        // indent in tabs
        // knows where to start printing the move number if ply % 2 == 1
        System.Text.StringBuilder moves = new System.Text.StringBuilder(); // built string
        for (int i = 0; i < indent; i++)
        {
            moves.Append("\t");
        }
        // An odd ply means the line starts with black's move, so the number is written as, for
        // example, 1... for ply 3.
        if(ply % 2 == 1)
        {
            moves.Append((ply / 2) + "... ");
        }
        // Each pass prints this node's move and steps to reply 0; the loop ends at a leaf or once
        // the shared counter passes 100, and the node reached is printed after the loop.
        while (currentNode.nextMoves.Count > 0 && printedMoves <= 100)
        {
            switch (currentNode.nextMoves.Count)
            {
                case 1:
                    if (ply % 2 == 0)
                    {
                        moves.Append((ply / 2) + ". ");
                    }
                    moves.Append(currentNode.PrintMove() + " ");
                    currentNode = currentNode.NextMove();
                    ply++;
                    break;
                case 2:
                    if (ply % 2 == 0)
                    {
                        moves.Append((ply / 2) + ". ");
                    }
                    moves.Append(currentNode.PrintMove() + " ");
                    // With exactly two replies, the variation is printed inline in braces at ply +
                    // 1, the same ply as the main reply.
                    moves.Append("{" + PrintAllMoves(currentNode.nextMoves[1], 0, ply + 1) + "} ");
                    currentNode = currentNode.NextMove();
                    ply++;
                    break;
                default:
                    if (ply % 2 == 0)
                    {
                        moves.Append((ply / 2) + ". ");
                    }
                    moves.Append(currentNode.PrintMove() + " ");
                    // With three or more replies, each variation goes on its own line, one tab
                    // deeper.
                    for(int i = 1; i < currentNode.nextMoves.Count; i++)
                    {
                        moves.Append("\n" + PrintAllMoves(currentNode.nextMoves[i], indent + 1, ply + 1));
                    }
                    moves.Append("\n");
                    currentNode = currentNode.NextMove();
                    ply++;
                    break;
            }
            printedMoves++;
        }

        if (ply % 2 == 0)
        {
            moves.Append((ply / 2) + ". ");
        }
        moves.Append(currentNode.PrintMove());

        return moves.ToString();
    }

    public void DebugPosition(List<int> position)
    {
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        foreach (int i in position)
        {
            text.Append(i + " ");
        }
        Debug.Log(text.ToString());
    }
}
