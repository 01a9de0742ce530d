using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Telrotor.Utilities
{
    /// <summary>
    /// Activates one GameObject at a time from a list, one step ahead of the current index per call.
    /// Shows only ONE object in the list at a time.
    /// </summary>
    public class SequentialObjectActivator : MonoBehaviour
    {
        [Header("Objects")]
        [Tooltip("List of GameObjects to cycle through. Only the active index will be shown.")]
        public GameObject[] objects;

        [Header("Settings")]
        [Tooltip("Index to show on Start.")]
        public int startIndex = 0;

        [Tooltip("If true the list wraps around (last → first and first → last).")]
        public bool loop = false;

        [Header("Events")]
        [Tooltip("Fired every time the active object changes. Passes the new index.")]
        public UnityEvent<int> OnIndexChanged;

        [Tooltip("Fired when the first object in the list becomes active.")]
        public UnityEvent OnReachedFirst;

        [Tooltip("Fired when the last object in the list becomes active.")]
        public UnityEvent OnReachedLast;

        // ---------------------------------------------------------------------
        private int _currentIndex = 0;

        private void Start()
        {
            if (objects == null || objects.Length == 0)
            {
                Debug.LogWarning("[SequentialObjectActivator] The objects array is empty.");
                return;
            }
            // An out-of-range startIndex is clamped rather than rejected, so a value of 10 on a
            // 3-item list starts at index 2.
            _currentIndex = Mathf.Clamp(startIndex, 0, objects.Length - 1);
            // Start forces the single-active-object state, whatever was left active in the scene.
            ShowOnly(_currentIndex);
        }

        /// <summary>
        /// Go to the NEXT object in the list. 
        /// The previous object is automatically deactivated. 
        /// If loop is false and already at the last object, nothing happens.
        /// </summary>
        public void Next()
        {
            if (objects == null || objects.Length == 0) return;

            // Uses >= so an index already past the end, for example after the array was shrunk, is
            // still treated as the last item.
            if (_currentIndex >= objects.Length - 1)
            {
                if (loop)
                    _currentIndex = 0;
                else
                {
                    Debug.Log("[SequentialObjectActivator] Already at the last object.");
                    return;
                }
            }
            else
            {
                _currentIndex++;
            }

            ShowOnly(_currentIndex);
        }

        /// <summary>
        /// Go to the PREVIOUS object in the list. 
        /// The current object is automatically deactivated. 
        /// If loop is false and already at the first object, nothing happens.
        /// </summary>
        public void Previous()
        {
            if (objects == null || objects.Length == 0) return;

            // Uses <= so a negative index is also treated as the first item.
            if (_currentIndex <= 0)
            {
                if (loop)
                    _currentIndex = objects.Length - 1;
                else
                {
                    Debug.Log("[SequentialObjectActivator] Already at the first object.");
                    return;
                }
            }
            else
            {
                _currentIndex--;
            }

            ShowOnly(_currentIndex);
        }

        /// <summary>
        /// Jump directly to a specific index in the list.
        /// All other objects are deactivated.
        /// </summary>
        public void GoTo(int index)
        {
            if (objects == null || objects.Length == 0) return;

            // Unlike startIndex, an out-of-range GoTo target is ignored and the current object
            // stays shown.
            if (index < 0 || index >= objects.Length)
            {
                Debug.LogWarning($"[SequentialObjectActivator] Index {index} is out of range.");
                return;
            }

            _currentIndex = index;
            ShowOnly(_currentIndex);
        }

        /// <summary>Returns the index of the currently active object.</summary>
        public int CurrentIndex => _currentIndex;

        // ---------------------------------------------------------------------
        private void ShowOnly(int index)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                // Null entries are skipped but still take up an index, so navigation can land on
                // an empty slot.
                if (objects[i] != null)
                    objects[i].SetActive(i == index);
            }

            Debug.Log($"[SequentialObjectActivator] Showing index {index} / {objects.Length - 1}");

            OnIndexChanged?.Invoke(index);

            // With a single object both events fire on every show, because index 0 is also the
            // last index.
            if (index == 0) OnReachedFirst?.Invoke();
            if (index == objects.Length - 1) OnReachedLast?.Invoke();
        }
    }
}
