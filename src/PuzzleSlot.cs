using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A drop target for puzzle pieces. Accepts only the piece with the same ID.
/// </summary>
public class PuzzleSlot : MonoBehaviour, IDropHandler
{
    [Header("Slot Settings")]
    [Tooltip("The ID of this slot. A PuzzlePiece with the exact same ID will fit here.")]
    public int slotID;

    public void OnDrop(PointerEventData eventData)
    {
        if (eventData.pointerDrag != null)
        {
            PuzzlePiece piece = eventData.pointerDrag.GetComponent<PuzzlePiece>();
            if (piece != null)
            {
                // A mismatched piece slides home immediately; a drop outside any slot returns
                // through OnEndDrag instead.
                if (piece.pieceID == slotID)
                {
                    piece.SnapToTarget(GetComponent<RectTransform>());
                    return;
                }
                piece.ReturnToStart();
            }
        }
    }
}
