// Scene support, standing in for the layout group a Unity scene would use: arranges the active children of its
// object in one centred row, each frame.
using UnityEngine;

namespace Example
{
    public class Row : MonoBehaviour
    {
        public float spacing = 20f;

        void Update()
        {
            float total = -spacing, x;
            foreach (Transform c in transform)
                if (c.gameObject.activeSelf) total += ((RectTransform)c).sizeDelta.x + spacing;
            x = -total / 2;
            foreach (Transform c in transform)
            {
                if (!c.gameObject.activeSelf) continue;
                var rt = (RectTransform)c;
                rt.anchoredPosition = new Vector2(x + rt.sizeDelta.x / 2, 0);
                x += rt.sizeDelta.x + spacing;
            }
        }
    }
}
