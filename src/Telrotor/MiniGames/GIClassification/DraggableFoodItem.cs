/*
 * Makes a UI card draggable onto drop zones. OnBeginDrag remembers the card's container spot and
 * lifts it one level up the hierarchy, OnDrag follows the pointer, a UIDropZone claims the card
 * through SetAssignedZone, and OnEndDrag sends it back when no zone claimed it.
 * GIMiniGameController grades the card by reading CurrentZone.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace Telrotor.MiniGames.GIClassification
{
    [RequireComponent(typeof(CanvasGroup))]
    public class DraggableFoodItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Header("UI Elements")]
        public Image iconImage;
        public TextMeshProUGUI nameText;

        // Internal logic
        public GIMiniGameItemData ItemData { get; private set; }
        public UIDropZone CurrentZone { get; private set; }
        private CanvasGroup canvasGroup;
        private RectTransform rectTransform;
        private Transform originalParent;
        private Vector2 originalPosition;

        private void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            canvasGroup = GetComponent<CanvasGroup>();
        }

        public void Setup(GIMiniGameItemData data)
        {
            ItemData = data;
            if (iconImage != null && data.itemImage != null)
                iconImage.sprite = data.itemImage;
            if (nameText != null)
                nameText.text = data.itemName;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // The origin is recorded only when a drag starts outside a zone, so a card dragged off
            // a zone and dropped nowhere returns to its container, not to that zone.
            if (CurrentZone == null)
            {
                originalParent = transform.parent;
                originalPosition = rectTransform.anchoredPosition;
            }
            
            CurrentZone = null;
            canvasGroup.alpha = 0.6f;
            // Lets raycasts pass through the card so the zone underneath receives OnDrop.
            canvasGroup.blocksRaycasts = false;
            transform.SetAsLastSibling();
            
            if (transform.parent.parent != null)
                transform.SetParent(transform.parent.parent);
        }

        public void OnDrag(PointerEventData eventData)
        {
            // The pointer delta is in screen pixels and is divided by the canvas scale factor, so
            // a 10 px move at scale factor 2 shifts the card 5 units.
            rectTransform.anchoredPosition += eventData.delta / GetCanvasScaleFactor();
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            canvasGroup.alpha = 1f;
            canvasGroup.blocksRaycasts = true;

            // The zone's OnDrop runs before OnEndDrag, so a successful drop has already set
            // CurrentZone by this point.
            if (CurrentZone == null)
            {
                ReturnToOrigin();
            }
        }

        public void SetAssignedZone(UIDropZone newZone)
        {
            CurrentZone = newZone;
            transform.SetParent(newZone.transform);
            // Puts the card's pivot on the zone's origin.
            rectTransform.localPosition = Vector3.zero;
        }

        public void ReturnToOrigin()
        {
            CurrentZone = null;
            if (originalParent != null)
            {
                transform.SetParent(originalParent);
                rectTransform.anchoredPosition = originalPosition;
            }
        }

        private float GetCanvasScaleFactor()
        {
            Canvas parentCanvas = GetComponentInParent<Canvas>();
            return parentCanvas != null ? parentCanvas.scaleFactor : 1f;
        }
    }
}
