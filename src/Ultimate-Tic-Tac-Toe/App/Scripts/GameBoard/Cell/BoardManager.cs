/*
 * Shows the big board's winner as a half-transparent sprite over the board, or hides it with zero
 * alpha; the parameterless overload reads the winner from the live board and runs on every
 * UpdateBoard event.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoardManager : MonoBehaviour
{
    private Image wonBoard;

    void Awake()
    {
        wonBoard = GetComponent<Image>();
        GUIButton.UpdateBoard += UpdateBoard;
    }

    public void UpdateBoard(Sprite sprite)
    {
        if(wonBoard == null)
        {
            return;
        }
        wonBoard.sprite = sprite;
        wonBoard.color = (sprite != null) ? new Color(1, 1, 1, 0.5f) : new Color(1, 1, 1, 0);
    }

    public void UpdateBoard()
    {
        UpdateBoard(GameManager.instance.board.GetBit(9, 9) switch
        {
            Board.Player.WHITE => SpriteManager.instance.x,
            Board.Player.BLACK => SpriteManager.instance.o,
            _ => null
        });
    }
}
