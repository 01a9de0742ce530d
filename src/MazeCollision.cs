/*
 * When a pointer enters this wall while a drag is in progress, it looks for a MazeDrawer on the
 * dragged object and reports a wall hit to it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MazeCollision : MonoBehaviour, IPointerEnterHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Check if we are dragging
        if (eventData.dragging)
        {
            // Get the object being dragged
            GameObject draggedObject = eventData.pointerDrag;
            if (draggedObject != null)
            {
                MazeDrawer drawer = draggedObject.GetComponent<MazeDrawer>();
                if (drawer != null)
                {
                    Debug.Log("Hit Maze Wall!");
                    // The drawer acts only while it is still drawing and then stops, so later
                    // entries during the same drag do nothing.
                    drawer.TriggerWallHit();
                }
            }
        }
    }
}
