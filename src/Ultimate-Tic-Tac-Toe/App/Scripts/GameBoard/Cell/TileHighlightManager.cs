/*
 * Shows or hides one small board's valid-tile highlight: Awake caches the Image and subscribes to
 * GUIButton.UpdateBoard, so each board update recomputes it from GameManager's board.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileHighlightManager : MonoBehaviour
{
    [SerializeField]
    private int tile;
    private Image highlight;

    void Awake()
    {
        highlight = GetComponent<Image>();
        GUIButton.UpdateBoard += UpdateTileHighlight;
    }

    public void UpdateTileHighlight()
    {
        if(highlight == null)
        {
            return;
        }
        Board board = GameManager.instance.board;
        // Lit when this is the tile to play in, or when currentTile is 9 and this tile is not
        // full, and only while GetBit(9, 9) is NONE.
        if ((board.currentTile == tile || (board.currentTile == 9 && !board.IsTileFull(tile))) && board.GetBit(9, 9) == Board.Player.NONE)
        {
            highlight.sprite = SpriteManager.instance.validTileHighlight;
            highlight.color = SpriteManager.instance.validMoveColor;
            return;
        }
        highlight.sprite = null;
        highlight.color = new Color(1, 1, 1, 0);
    }
}
