/*
 * Draws one small board's winner over it at half opacity, or hides it; Awake subscribes the
 * parameterless UpdateTile, which reads GetBit(tile, 9) and passes the matching sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileManager : MonoBehaviour
{
    [SerializeField]
    private int tile;
    private Image wonTile;

    void Awake()
    {
        wonTile = GetComponent<Image>();
        GUIButton.UpdateBoard += UpdateTile;
    }

    public void UpdateTile(Sprite sprite)
    {
        if(wonTile == null)
        {
            return;
        }
        wonTile.sprite = sprite;
        // Alpha 0 for no sprite is what makes the scene's text view treat the tile as not won.
        wonTile.color = (sprite != null) ? new Color(1, 1, 1, 0.5f) : new Color(1, 1, 1, 0);
    }

    public void UpdateTile()
    {
        UpdateTile(GameManager.instance.board.GetBit(tile, 9) switch
        {
            Board.Player.WHITE => SpriteManager.instance.x,
            Board.Player.BLACK => SpriteManager.instance.o,
            _ => null
        });
    }
}
