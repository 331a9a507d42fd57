/*
 * Shows the printed move tree in a TextMeshPro text and rewrites it each time the static
 * UpdateMoves delegate is invoked.
 */
using TMPro;
using UnityEngine;

public class MovesListManager : MonoBehaviour
{
    public static System.Action UpdateMoves;
    private TextMeshProUGUI movesList;

    void Awake()
    {
        movesList = GetComponent<TextMeshProUGUI>();
        UpdateMoves += UpdateMovesList;
    }

    void OnDestroy()
    {
        UpdateMoves -= UpdateMovesList;
    }

    private void UpdateMovesList()
    {
        movesList.text = GameManager.instance.game.moves.PrintAllMoves();
    }
}
