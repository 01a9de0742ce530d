/*
 * Drop target for food cards: any dragged object carrying a DraggableFoodItem is snapped into this
 * zone, and grading compares the card against this zone's zoneCategory.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Telrotor.MiniGames.GIClassification
{
    public class UIDropZone : MonoBehaviour, IDropHandler
    {
        [Tooltip("Is this the High GI or Low GI zone?")]
        public GICategory zoneCategory;

        public void OnDrop(PointerEventData eventData)
        {
            // Drops of objects without the component are ignored.
            if (eventData.pointerDrag != null)
            {
                DraggableFoodItem draggable = eventData.pointerDrag.GetComponent<DraggableFoodItem>();
                if (draggable != null)
                {
                    draggable.SetAssignedZone(this);
                }
            }
        }
    }
}
