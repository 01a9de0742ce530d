using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One start point per path; activityId must equal the goalId of its correct MazeGoal.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class MazeDrawer : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Header("Drawing Setup")]
    public string activityId; // "A", "B", "C"
    public GameObject linePrefab; // Prefab with UIMazeLine component
    public Transform lineContainer; // Where lines are spawned
    
    [Header("State")]
    public Color lineColor = Color.black; // Set in inspector per spawner
    [HideInInspector] public bool isLocked = false; // Set true when goal is reached
    
    // Internal State
    private GameObject currentLineObj;
    private UIMazeLine currentLine;
    private bool isDrawing = false;
    private RectTransform canvasRect; // To calculate local position

    void Start()
    {
        // Get Canvas reference automatically
        Canvas canvas = GetComponentInParent<Canvas>();
        if (canvas != null)
        {
            canvasRect = canvas.GetComponent<RectTransform>();
        }
        else
        {
            Debug.LogError("MazeDrawer must be on a UI element inside a Canvas!");
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (isLocked) return;
        
        isDrawing = true;
        // A new line cancels the delayed clean-up of the old one, which runs on this drawer.
        StopAllCoroutines();

        // Clear previous line completely
        if (currentLineObj != null)
        {
            // Only one line per drawer; a new drag replaces the old one.
            Destroy(currentLineObj);
        }

        // Close any popups (like Try Again) when starting a new drag
        if (MazeGameManager.Instance != null)
        {
            MazeGameManager.Instance.ClosePopups();
        }

        // Spawn new line
        if (linePrefab != null && lineContainer != null)
        {
            currentLineObj = Instantiate(linePrefab, lineContainer);
            currentLine = currentLineObj.GetComponent<UIMazeLine>();
            
            if (currentLine != null)
            {
                // Overrides lineColor, so the inspector color is not used for the drawn line.
                currentLine.color = Color.red; // Drawn line is always red
                
                // Fill Canvas and position at 0,0
                RectTransform rt = currentLineObj.GetComponent<RectTransform>();
                if (rt != null)
                {
                    // Stretching to the container puts the line's local space at the container's
                    // centre, which is the space AddPointFromEvent converts into.
                    rt.anchorMin = Vector2.zero;
                    rt.anchorMax = Vector2.one;
                    rt.sizeDelta = Vector2.zero;
                    rt.anchoredPosition = Vector2.zero;
                }

                currentLine.Clear(); // Ensure no previous points
                
                // Add first point immediately
                AddPointFromEvent(eventData);
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // No check for isLocked here because we destroy the line when locked.
        if (isDrawing && currentLine != null)
        {
            AddPointFromEvent(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDrawing = false;
        // Wait until the end of the frame so a goal drop can lock us first
        StartCoroutine(CheckDropSuccess());
    }

    System.Collections.IEnumerator CheckDropSuccess()
    {
        yield return new WaitForEndOfFrame();
        
        // If no goal locked us, the drop missed the goal
        if (!isLocked && currentLineObj != null)
        {
             if (MazeGameManager.Instance != null)
             {
                 // A drop anywhere but a goal is handled the same as hitting a wall.
                 MazeGameManager.Instance.CheckWallHit(this);
             }
             else
             {
                 // Failsafe
                 DestroyLine();
             }
        }
    }

    public void TriggerWallHit()
    {
        // Stop drawing immediately
        if (!isDrawing) return;
        isDrawing = false;
        
        // Trigger System Wall Hit
        if (MazeGameManager.Instance != null && currentLine != null)
        {
            MazeGameManager.Instance.CheckWallHit(this);
        }
    }
    
    public void DestroyLine()
    {
        isDrawing = false;
        if (currentLineObj != null)
        {
            Destroy(currentLineObj);
        }
    }

    private void AddPointFromEvent(PointerEventData eventData)
    {
        // Convert Screen Position to Local Position of the line itself
        Vector2 localPoint;
        // The point is mapped into the line object's own rect, to match the space UIMazeLine
        // places segments in.
        RectTransform targetRect = currentLineObj.GetComponent<RectTransform>(); // Rect of the line itself (full screen)
        
        if (targetRect != null && RectTransformUtility.ScreenPointToLocalPointInRectangle(
            targetRect, 
            eventData.position, 
            eventData.pressEventCamera, 
            out localPoint))
        {
            // Check distance to avoid too many points
            if (currentLine.points.Count == 0 || 
                Vector2.Distance(currentLine.points[currentLine.points.Count - 1], localPoint) > 5f)
            {
                currentLine.AddPoint(localPoint);
            }
        }
    }
}
