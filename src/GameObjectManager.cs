using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages a list of GameObjects and allows cycling through them using Next/Prev.
/// Attach this to any GameObject. You can call Next() and Prev() from button events.
/// </summary>
public class GameObjectManager : MonoBehaviour
{
    [Header("Objects List")]
    public List<GameObject> objects = new List<GameObject>();
    public bool loop = true; 

    [Header("Settings")]
    public int currentIndex = 0;

    void Start()
    {
        ShowObject(currentIndex);
    }

    /// <summary>
    /// Moves to the next object in the list, wrapping around or stopping at the end.
    /// </summary>
    public void Next()
    {
        // Guards the wrap arithmetic below, which would give index -1 on an empty list.
        if (objects.Count == 0) return;

        currentIndex++;

        if (currentIndex >= objects.Count)
        {
            // With loop off the index clamps to the last item, e.g. 3 items: index 2 stays at 2.
            currentIndex = loop ? 0 : (objects.Count - 1);
        }

        ShowObject(currentIndex);
    }

    /// <summary>
    /// Moves to the previous object in the list, wrapping around or stopping at the start.
    /// </summary>
    public void Prev()
    {
        if (objects.Count == 0) return;

        currentIndex--;

        if (currentIndex < 0)
        {
            // With loop on, stepping back from 0 over 3 items lands on 2.
            currentIndex = loop ? (objects.Count - 1) : 0;
        }

        ShowObject(currentIndex);
    }

    private void ShowObject(int index)
    {
        // Exactly one object is active afterwards; an out-of-range index hides them all, and a
        // null entry throws.
        for (int i = 0; i < objects.Count; i++)
        {
            objects[i].SetActive(i == index);
        }
    }
}
