/*
 * A tappable item in the play field that forwards clicks to its controller and runs its own
 * animations. CollectIntoBag marks the item collected, stops it catching taps and tweens it into
 * the bag, then reparents it there and calls the controller's callback. RejectBounce plays a short
 * fading wobble that can be restarted midway without drifting. Setup must run before taps have any
 * effect.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Telrotor.MiniGames.SiagaBag
{
    /// <summary>
    /// Satu benda di area main yang bisa diketuk. Tampil di playField,
    /// lalu saat diketuk dan penting akan terbang ke tas siaga.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class SiagaBagItem : MonoBehaviour, IPointerClickHandler
    {
        [Header("UI")]
        [Tooltip("Image sprite benda. Kosong = pakai Image di objek ini.")]
        public Image iconImage;

        /// <summary>
        /// Set only through Setup. The controller reads it to decide whether the item is important
        /// and which reaction to show.
        /// </summary>
        public SiagaItemData Data { get; private set; }

        RectTransform rect;
        SiagaBagController controller;
        bool collected;
        bool bouncing;
        /// <summary>
        /// The scale and position a running bounce started from, used to restore the item if that
        /// bounce is cut short.
        /// </summary>
        Vector3 bounceBaseScale;
        Vector2 bounceBasePos;

        void Awake()
        {
            rect = GetComponent<RectTransform>();
            if (iconImage == null) iconImage = GetComponent<Image>();
        }

        public void Setup(SiagaItemData data, SiagaBagController owner)
        {
            Data = data;
            controller = owner;
            // If the data has no sprite, the prefab's own image is kept.
            if (iconImage != null && data != null && data.sprite != null)
                iconImage.sprite = data.sprite;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (collected || controller == null) return;
            controller.OnItemTapped(this);
        }

        /// <summary>Terbang ke tas lalu panggil onDone. Menjadi anak tas di akhir.</summary>
        public void CollectIntoBag(RectTransform bag, float duration, float finalScale, System.Action onDone)
        {
            collected = true;
            // Turning off raycastTarget lets taps pass through to items beneath while this one
            // flies.
            if (iconImage != null) iconImage.raycastTarget = false;
            StartCoroutine(CollectRoutine(bag, duration, finalScale, onDone));
        }

        IEnumerator CollectRoutine(RectTransform bag, float dur, float finalScale, System.Action onDone)
        {
            Vector3 start = rect.position;
            Vector3 startScale = rect.localScale;
            Vector3 target = bag != null ? bag.position : start;
            // A final scale of zero or less falls back to half the current size.
            float fs = finalScale <= 0f ? 0.5f : finalScale;
            Vector3 endScale = startScale * fs;

            float t = 0f;
            dur = Mathf.Max(0.01f, dur);
            while (t < dur)
            {
                t += Time.deltaTime;
                float p = t / dur;
                // Vector3.Lerp clamps p to 1, so the last frame's overshoot of t still lands
                // exactly on the bag.
                rect.position = Vector3.Lerp(start, target, p);
                rect.localScale = Vector3.Lerp(startScale, endScale, p);
                yield return null;
            }

            if (bag != null)
            {
                // Reparenting keeps the world position. The item is then placed in the middle part
                // of the bag rect, between -40 and 40 in x for a 200-wide bag centred on its
                // pivot, and tilted by up to 12 degrees.
                rect.SetParent(bag, true);
                // taruh berserakan di dalam tas
                var bounds = bag.rect;
                float rx = Random.Range(bounds.xMin * 0.4f, bounds.xMax * 0.4f);
                float ry = Random.Range(bounds.yMin * 0.35f, bounds.yMax * 0.4f);
                rect.anchoredPosition = new Vector2(rx, ry);
                rect.localScale = endScale;
                rect.localRotation = Quaternion.Euler(0f, 0f, Random.Range(-12f, 12f));
            }

            // Runs after landing, or straight after the tween when there is no bag.
            onDone?.Invoke();
        }

        /// <summary>Goyang singkat saat salah ketuk (tidak termasuk tas siaga).</summary>
        public void RejectBounce(float duration = 0.45f)
        {
            StopAllCoroutines();
            // A tap during a bounce first snaps the item back to the saved base values. Otherwise
            // the next bounce would start from a mid-wiggle size and position and drift.
            if (bouncing)
            {
                rect.localScale = bounceBaseScale;
                rect.anchoredPosition = bounceBasePos;
                bouncing = false;
            }
            StartCoroutine(BounceRoutine(duration));
        }

        IEnumerator BounceRoutine(float dur)
        {
            Vector3 baseScale = rect.localScale;
            Vector2 basePos = rect.anchoredPosition;
            bounceBaseScale = baseScale;
            bounceBasePos = basePos;
            bouncing = true;
            float t = 0f;
            dur = Mathf.Max(0.05f, dur);
            while (t < dur)
            {
                t += Time.deltaTime;
                float p = t / dur;
                // Three sine half-waves fade to zero. At p = 1/6, wiggle is about 0.83, giving
                // 1.125 times the scale and a lift of about 21 units.
                float wiggle = Mathf.Sin(p * Mathf.PI * 3f) * (1f - p); // tekan tiga kali, mereda
                rect.localScale = baseScale * (1f + 0.15f * wiggle);
                rect.anchoredPosition = basePos + new Vector2(0f, 25f * wiggle);
                yield return null;
            }
            rect.localScale = baseScale;
            rect.anchoredPosition = basePos;
            bouncing = false;
        }
    }
}
