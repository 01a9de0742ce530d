/*
 * Draws a straight line as a stretched, rotated UI Image. The controller's pool hands it out, term
 * nodes redraw it while dragging, and its colour shows whether it is still in progress or matched.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Telrotor.MiniGames.DefinitionMatching
{
    [RequireComponent(typeof(RectTransform), typeof(Image))]
    public class UILineConnection : MonoBehaviour
    {
        public Color defaultColor = Color.white;
        public Color successColor = Color.green;
        public Color errorColor = Color.red;

        private RectTransform rectTransform;
        private Image lineImage;

        /// <summary>
        /// The pivot is set to left-middle so anchoredPosition marks the line's start and the width
        /// grows toward the end point.
        /// </summary>
        private void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            lineImage = GetComponent<Image>();
            lineImage.raycastTarget = false;
            rectTransform.pivot = new Vector2(0f, 0.5f);
            lineImage.color = defaultColor;
        }

        /// <summary>
        /// Both points must be in the parent container's local space. For example, from (0,0) to
        /// (30,40) gives a width of 50 and an angle of atan2(40,30), about 53.13 degrees.
        /// </summary>
        public void DrawLine(Vector2 posA, Vector2 posB)
        {
            rectTransform.anchoredPosition = posA;

            Vector2 diff = posB - posA;
            float distance = diff.magnitude;
            rectTransform.sizeDelta = new Vector2(distance, rectTransform.sizeDelta.y);

            float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
            rectTransform.localEulerAngles = new Vector3(0f, 0f, angle);
        }

        /// <summary>
        /// 0 means default, 1 success and 2 error; any other index leaves the colour unchanged.
        /// </summary>
        public void SetColorState(int stateIndex)
        {
            switch (stateIndex)
            {
                case 0:
                    lineImage.color = defaultColor;
                    break;
                case 1:
                    lineImage.color = successColor;
                    break;
                case 2:
                    lineImage.color = errorColor;
                    break;
            }
        }
    }
}
