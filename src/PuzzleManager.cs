using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Counts correctly placed puzzle pieces and fires events per piece and on completion.
/// </summary>
public class PuzzleManager : MonoBehaviour
{
    [Header("Puzzle Settings")]
    [Tooltip("Total number of pieces required to finish the puzzle.")]
    public int totalPiecesRequired;

    [Header("Events")]
    [Tooltip("Fires every time a single piece is placed correctly.")]
    public UnityEvent OnPiecePlacedEvent;
    [Tooltip("Fires when ALL pieces have been successfully placed.")]
    public UnityEvent OnPuzzleCompleteEvent;

    private int currentPiecesPlaced;

    void Start()
    {
        PuzzlePiece[] pieces = FindObjectsOfType<PuzzlePiece>();
        foreach (PuzzlePiece piece in pieces)
        {
            piece.puzzleManager = this;
            if (piece.GetComponent<CanvasGroup>() == null)
            {
                // The piece also declares RequireComponent for a CanvasGroup; this adds one to any
                // found piece that still lacks it.
                piece.gameObject.AddComponent<CanvasGroup>();
            }
        }

        // Use the number of pieces in the scene if no total was set
        if (totalPiecesRequired == 0 && pieces.Length != 0)
        {
            totalPiecesRequired = pieces.Length;
        }
    }

    public void PiecePlaced()
    {
        currentPiecesPlaced++;
        OnPiecePlacedEvent?.Invoke();

        // Uses >= so completion fires again for any piece placed beyond the total.
        if (currentPiecesPlaced >= totalPiecesRequired)
        {
            Debug.Log("Puzzle is Complete!");
            OnPuzzleCompleteEvent?.Invoke();
        }
    }
}
