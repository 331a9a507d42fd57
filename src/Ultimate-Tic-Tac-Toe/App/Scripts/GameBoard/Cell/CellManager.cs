/*
 * Shows a piece sprite on a cell's Image at full opacity, or hides it with zero alpha when the
 * sprite is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellManager : MonoBehaviour
{
    private Image piece;

    void Awake()
    {
        piece = GetComponent<Image>();
    }

    public void UpdatePiece(Sprite sprite)
    {
        if (piece == null)
        {
            return;
        }
        piece.sprite = sprite;
        piece.color = (sprite != null) ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0);
    }
}
