/*
 * Grades the pieces in targetSlots when CheckAnswers is called. An empty slot fails the check at
 * once without moving any piece. Otherwise each slot's IsCorrect result is checked, wrong pieces
 * are optionally sent home, and only an all-correct result locks the placed pieces and fires
 * OnAllCorrectEvent.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Checks all slots when the player presses Submit and fires a correct or incorrect event.
/// </summary>
public class SubmitPuzzleManager : MonoBehaviour
{
    [Header("Puzzle Settings")]
    [Tooltip("Assign all the required Puzzle Slots here. (e.g. your 2 puzzle slots).")]
    public SubmitPuzzleSlot[] targetSlots;

    [Tooltip("If true, when you press 'Submit', incorrect pieces will fly back to their starting position.")]
    public bool returnIncorrectPieces = true;

    [Header("Event Calls")]
    [Tooltip("Fires if ALL slots have the correctly assigned piece ID.")]
    public UnityEvent OnAllCorrectEvent;
    [Tooltip("Fires if ANY of the slot pieces is incorrect when 'Submit' is pressed.")]
    public UnityEvent OnIncorrectEvent;

    public void CheckAnswers()
    {
        bool allFilled = true;
        foreach (SubmitPuzzleSlot slot in targetSlots)
        {
            if (slot.currentPiece == null)
            {
                allFilled = false;
                break;
            }
        }

        if (!allFilled)
        {
            Debug.Log("Not all slots are filled!");
            OnIncorrectEvent?.Invoke();
            return;
        }

        bool allCorrect = true;
        // The loop doesn't stop at the first wrong slot, so one submit returns every incorrect
        // piece.
        foreach (SubmitPuzzleSlot slot in targetSlots)
        {
            if (!slot.IsCorrect())
            {
                allCorrect = false;
                if (returnIncorrectPieces)
                {
                    slot.currentPiece.ReturnToStart();
                }
            }
        }

        if (allCorrect)
        {
            Debug.Log("Puzzle is Correct!");
            foreach (SubmitPuzzleSlot slot in targetSlots)
            {
                if (slot.currentPiece != null)
                {
                    // After the answer is accepted, locking makes the pieces ignore further drags.
                    slot.currentPiece.isLocked = true;
                }
            }
            OnAllCorrectEvent?.Invoke();
            return;
        }

        Debug.Log("Puzzle is Incorrect!");
        OnIncorrectEvent?.Invoke();
    }
}
