using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMazeLine : MonoBehaviour
{
    public float thickness = 15f;
    public Color color = Color.red;
    
    // We store points in the local space of the canvas or container
    public List<Vector2> points = new List<Vector2>();
    
    // Internal list to track segments so we can clear them
    private List<GameObject> lineSegments = new List<GameObject>();

    public void Clear()
    {
        points.Clear();
        foreach (var seg in lineSegments)
        {
            if (seg != null) Destroy(seg);
        }
        lineSegments.Clear();
    }

    public void AddPoint(Vector2 point)
    {
        points.Add(point);
        if (points.Count >= 2)
        {
            Vector2 p1 = points[points.Count - 2];
            Vector2 p2 = points[points.Count - 1];
            
            CreateSegment(p1, p2);
        }
    }

    private void CreateSegment(Vector2 point1, Vector2 point2)
    {
        // Create a new empty GameObject for the segment
        GameObject segObj = new GameObject("Segment", typeof(RectTransform), typeof(Image));
        segObj.transform.SetParent(transform, false); // Parent to the line container
        
        // Setup Image (simple rectangle)
        Image img = segObj.GetComponent<Image>();
        img.color = this.color; // Inherit color
        img.raycastTarget = false; // Very Important: Don't block raycasts of the board!

        RectTransform rt = segObj.GetComponent<RectTransform>();
        
        // Center anchor/pivot to make math easier
        rt.anchorMin = new Vector2(0.5f, 0.5f);
        rt.anchorMax = new Vector2(0.5f, 0.5f);
        rt.pivot = new Vector2(0.5f, 0.5f);

        // Calculate Direction and Length
        Vector2 difference = point2 - point1;
        float distance = difference.magnitude;
        float angle = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;

        // Set Size: Length = distance, Width = thickness
        rt.sizeDelta = new Vector2(distance, thickness);

        // Set Position: Midpoint of p1 and p2
        rt.localPosition = (point1 + difference / 2f);

        // Set Rotation
        rt.localRotation = Quaternion.Euler(0, 0, angle);

        lineSegments.Add(segObj);
    }
}
