/*
 * Keeps a single persistent instance holding the piece sprites and highlight colours that other
 * scripts read; a second copy destroys its own GameObject in Awake, and the first is kept.
 */
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
    public static SpriteManager instance = null;
    public Sprite x;
    public Sprite o;
    public Sprite validMoveHighlight;
    public Sprite validTileHighlight;
    public Color previousMoveColor;
    public Color validMoveColor;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        DontDestroyOnLoad(this);
    }
}
