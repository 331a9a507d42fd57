/*
 * Tints a cell with the previous-move colour when its tile and cell match the previous move
 * recorded in GameManager, and makes it transparent otherwise; returns whether it highlighted, or
 * false when there is no Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellHighlightManager : MonoBehaviour
{
    private Image highlight;

    void Awake()
    {
        highlight = GetComponent<Image>();
    }

    public bool UpdateHighlight(int tile, int cell)
    {
        if(highlight == null)
        {
            return false;
        }
        if (GameManager.instance.previousTile == tile && GameManager.instance.previousCell == cell)
        {
            highlight.sprite = null;
            highlight.color = SpriteManager.instance.previousMoveColor;
            return true;
        }
        highlight.sprite = null;
        highlight.color = new Color(1, 1, 1, 0);
        return false;
    }
}
