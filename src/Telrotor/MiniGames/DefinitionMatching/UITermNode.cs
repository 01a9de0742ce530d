/*
 * Left-column draggable term. Beginning a drag borrows a line from the controller, and each drag
 * event stretches that line from the node's anchor to the pointer. On release, the node looks for
 * a definition under the pointer and asks the controller to validate the pair. A correct match
 * keeps the line and locks this node; a wrong target returns the line and shakes the node;
 * releasing over nothing just returns the line. Setup must run before any drag, because it
 * supplies the controller.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

namespace Telrotor.MiniGames.DefinitionMatching
{
    public class UITermNode : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public TextMeshProUGUI itemText;
        public RectTransform connectionAnchor;

        [HideInInspector] public string assignedId;
        /// <summary>
        /// Once set, all three drag handlers return early, so a matched term cannot be dragged
        /// again.
        /// </summary>
        [HideInInspector] public bool isMatched = false;

        private RectTransform rectTransform;
        private MatchingGameController controller;
        /// <summary>
        /// The line held during the current drag; it is cleared once it is either kept as a match
        /// or returned to the pool.
        /// </summary>
        private UILineConnection activeLine;

        private void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
        }

        public void Setup(string id, string text, MatchingGameController manager)
        {
            assignedId = id;
            if (itemText != null) itemText.text = text;
            controller = manager;
            isMatched = false;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (isMatched) return;

            // Resets a reused line to the default colour before it follows the pointer.
            activeLine = controller.GetLineFromPool();
            activeLine.SetColorState(0);
            activeLine.gameObject.SetActive(true);

            UpdateLineEnd(eventData.position, eventData.pressEventCamera);
        }

        public void OnDrag(PointerEventData eventData)
        {
            // activeLine is null if the drag began while the node was already matched.
            if (isMatched || activeLine == null) return;
            UpdateLineEnd(eventData.position, eventData.pressEventCamera);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (isMatched || activeLine == null) return;

            // The raycast hit may be a child, such as the text, so the definition is looked up
            // through the parents.
            GameObject target = eventData.pointerCurrentRaycast.gameObject;
            UIDefinitionNode targetDef = null;

            if (target != null)
            {
                targetDef = target.GetComponentInParent<UIDefinitionNode>();
            }

            if (targetDef != null)
            {
                bool isCorrect = controller.ValidateMatch(this, targetDef, activeLine);
                if (isCorrect)
                {
                    isMatched = true;
                    activeLine = null;
                }
                else
                {
                    ResetLine();
                    PlayShakeAnimation();
                }
            }
            else
            {
                ResetLine();
            }
        }

        /// <summary>
        /// The start is recomputed from the anchor on every call, so the line follows the node if
        /// it moves; the end is the pointer position converted with the press camera.
        /// </summary>
        private void UpdateLineEnd(Vector2 screenPos, Camera eventCam)
        {
            Vector3 localStart = controller.lineDrawingContainer.InverseTransformPoint(
                connectionAnchor.position
            );

            Vector2 localCurrent;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                controller.lineDrawingContainer,
                screenPos,
                eventCam,
                out localCurrent
            );

            activeLine.DrawLine(localStart, localCurrent);
        }

        /// <summary>
        /// Does nothing when no line is held, so it can be called at any time.
        /// </summary>
        public void ResetLine()
        {
            if (activeLine != null)
            {
                controller.ReturnLineToPool(activeLine);
                activeLine = null;
            }
        }

        private void PlayShakeAnimation()
        {
            StartCoroutine(ShakeRoutine());
        }

        private IEnumerator ShakeRoutine()
        {
            // Only the Z rotation is restored; the shake sets X and Y to zero on every frame.
            float originalRotationZ = transform.localEulerAngles.z;
            float elapsed = 0f;
            float duration = 0.3f;
            float magnitude = 5f;

            while (elapsed < duration)
            {
                float currentZ = Mathf.Sin(elapsed * 40f) * magnitude;
                // Rotation swings about ±5 degrees around the original angle at 40 rad/s over
                // 0.3 s, then returns to that angle.
                transform.localEulerAngles = new Vector3(0f, 0f, originalRotationZ + currentZ);
                elapsed += Time.deltaTime;
                yield return null;
            }
            // Restores the exact starting angle, because the last sine sample is usually not zero.
            transform.localEulerAngles = new Vector3(0f, 0f, originalRotationZ);
        }
    }
}
