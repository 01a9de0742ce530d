/*
 * Holds at most one SubmitPuzzlePiece. A piece dropped here sends any previous occupant back to
 * its start and snaps into place. IsCorrect reports whether the current occupant matches
 * expectedPieceID.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SubmitPuzzleSlot : MonoBehaviour, IDropHandler
{
    [Header("Slot Settings")]
    [Tooltip("The ID of the piece this slot expects. Used to verify correctness.")]
    public int expectedPieceID = 0; // Corresponds to pieceID in SubmitPuzzlePiece

    [HideInInspector] public SubmitPuzzlePiece currentPiece;

    public void OnDrop(PointerEventData eventData)
    {
        // Check what object was dropped on me
        if (eventData.pointerDrag != null)
        {
            SubmitPuzzlePiece piece = eventData.pointerDrag.GetComponent<SubmitPuzzlePiece>();
            if (piece != null)
            {
                // Kick out the old piece, if any
                if (currentPiece != null)
                {
                    // ReturnToStart calls RemovePiece on this slot before the replacement, which
                    // clears the old piece's link back to the slot.
                    currentPiece.ReturnToStart();
                }

                currentPiece = piece;
                currentPiece.SnapToSlot(this);
            }
        }
    }

    public void RemovePiece()
    {
        if (currentPiece != null)
        {
            currentPiece.currentSlot = null; // clear ref on piece
            currentPiece = null;         
        }
    }

    public bool IsCorrect()
    {
        if (currentPiece == null) return false;
        // An empty slot counts as wrong; for example, piece 2 in a slot expecting 2 is correct.
        return currentPiece.pieceID == expectedPieceID;
    }
}
