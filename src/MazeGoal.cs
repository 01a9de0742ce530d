/*
 * Receives drops on this goal and passes the dropped MazeDrawer, together with this goal's id, to
 * the game manager for scoring.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MazeGoal : MonoBehaviour, IDropHandler
{
    public string goalId; // "A", "B", "C"

    public void OnDrop(PointerEventData eventData)
    {
        // Check what was dropped on me
        if (eventData.pointerDrag != null)
        {
            MazeDrawer drawer = eventData.pointerDrag.GetComponent<MazeDrawer>();
            if (drawer != null && MazeGameManager.Instance != null)
            {
                // The manager compares goalId with the drawer's activityId.
                MazeGameManager.Instance.CheckGoal(drawer, goalId);
            }
        }
    }
}
