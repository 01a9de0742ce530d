using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Single scene manager keeping score, lives and a single popup for the maze game.
/// </summary>
public class MazeGameManager : MonoBehaviour
{
    public static MazeGameManager Instance;

    [Header("Game State")]
    public int totalTargets = 4;
    private int currentScore = 0;

    [Header("Lives / Nyawa")]
    public int maxLives = 3;
    private int currentLives;
    private bool isGameOver = false;

    [Header("Popups Prefabs")]
    public GameObject correctPrefab;  // Assign "PopUpBenar" from Canvas
    public GameObject tryAgainPrefab; // Assign "PopUpSalah" from Canvas
    public GameObject losePrefab;     // Assign "PopUpLose" or similar from Canvas
    public Transform popupParent;     // Where to spawn? Usually Canvas root if they are UI.
    
    private GameObject currentPopupInstance; // To track and destroy

    [Header("Events")]
    public UnityEvent OnOneCorrect;   // Play "Next Goal" Audio
    public UnityEvent OnAllCorrect;   // Play "Win" Audio
    public UnityEvent OnIncorrect;    // Play "Try Again" Audio
    public UnityEvent OnGameOver;     // Play "Lose" Audio (blackout)

    void Awake()
    {
        // A second copy is destroyed but still runs the rest of Awake; Instance stays on the first
        // one.
        if (Instance == null) Instance = this;
        else Destroy(gameObject);
        
        currentLives = maxLives;
    }

    public void CheckGoal(MazeDrawer drawer, string goalId)
    {
        // After game over only RestartGame clears this flag.
        if (isGameOver) return; // No interaction after game over

        if (drawer.activityId == goalId)
        {
            // Correct!
            if (drawer.isLocked) return; // Already counted?

            // Lock this drawer so the successful line stays
            drawer.isLocked = true;

            currentScore++;
            Debug.Log($"Correct Target Reached! Score: {currentScore}/{totalTargets}");

            // Uses >= so the win is still shown if totalTargets is set below the number of
            // drawers.
            if (currentScore >= totalTargets)
            {
                // ALL HIT!
                // Reuse correctPrefab for the final win popup
                ShowPopup(correctPrefab);
                
                OnAllCorrect?.Invoke();
                Debug.Log("ALL TARGETS REACHED! You Win!");
            }
            else
            {
                // No popup, just the event
                OnOneCorrect?.Invoke();
            }
        }
        else
        {
            // Wrong goal reached: counts as a failed attempt
            if (drawer != null)
            {
                // Destroy line after a delay (time to show popup)
                drawer.StartCoroutine(DestroyLineWithDelay(drawer, 1f));
            }

            TriggerIncorrect();
            Debug.Log("Wrong Target Reached! (Or hit wall)");
        }
    }
    
    public void CheckWallHit(MazeDrawer drawer)
    {
        // Only trigger if no popup is currently showing
        if (currentPopupInstance != null) return;

        // Ignore if drawer is already successfully locked (e.g. lingering cursor)
        if (drawer.isLocked) return;

        // Show Lose Popup
        if (drawer != null)
        {
            drawer.StartCoroutine(DestroyLineWithDelay(drawer, 0.2f)); // Small visual delay
        }

        // Wall hits show the lose popup and fire OnIncorrect but take no life and never set game
        // over.
        ShowPopup(losePrefab);
        OnIncorrect?.Invoke();
        Debug.Log("Wall Hit! Lose Popup instantiated.");
    }

    // ==========================================
    // Lives / Nyawa System
    // ==========================================
    private void TriggerIncorrect()
    {
        currentLives--;
        Debug.Log($"Lives remaining: {currentLives}/{maxLives}");
        OnIncorrect?.Invoke(); // Trigger audio feedback

        // With maxLives 3, the third wrong goal brings lives to 0 and ends the game.
        if (currentLives <= 0)
        {
            // GAME OVER!
            isGameOver = true;
            ShowPopup(losePrefab); // Show "YOU LOSE" popup
            OnGameOver?.Invoke();  // Trigger blackout event
            Debug.Log("GAME OVER! No lives remaining.");
        }
        else
        {
            // Still have lives, show "Try Again"
            ShowPopup(tryAgainPrefab);
        }
    }

    private void ShowPopup(GameObject prefab)
    {
        if (prefab == null) 
        {
            Debug.LogError("Popup Prefab is null! Check Inspector.");
            return;
        }

        // Only one popup exists at a time; the newest replaces the old one.
        ClosePopups(); // Close any existing first

        // Default to Canvas root if no parent assigned
        if (popupParent == null)
        {
            // The found canvas is stored, so later popups reuse it without searching again.
            Canvas canvas = FindFirstObjectByType<Canvas>();
            if (canvas != null)
            {
                popupParent = canvas.transform;
                Debug.Log($"PopupParent was null, found Canvas: {canvas.name}");
            }
            else
            {
                Debug.LogError("No Canvas found in scene! UI Popup won't render.");
                return;
            }
        }

        currentPopupInstance = Instantiate(prefab, popupParent);

        // Force it to be visible and centered (UI Canvas space usually starts at 0,0 center)
        RectTransform rect = currentPopupInstance.GetComponent<RectTransform>();
        if (rect != null)
        {
            // The prefab's own offset and scale are replaced so the popup shows centred at normal
            // size.
            rect.anchoredPosition = Vector2.zero;
            rect.localScale = Vector3.one;
        }

        Debug.Log($"Popup instantiated: {prefab.name}");
    }
    
    System.Collections.IEnumerator DestroyLineWithDelay(MazeDrawer drawer, float delay)
    {
        yield return new WaitForSeconds(delay);
        
        // The drawer may have been locked or reset during the delay; a locked line stays.
        if (drawer != null && !drawer.isLocked)
        {
            drawer.DestroyLine();
        }
    }

    public void ClosePopups()
    {
        if (currentPopupInstance != null)
        {
            Destroy(currentPopupInstance);
            currentPopupInstance = null;
        }
    }

    // ==========================================
    // Restart System (for UI Button)
    // ==========================================
    public void RestartGame()
    {
        // Reset game state (including lives for fresh restart)
        isGameOver = false;
        // Lives go back to maxLives, and every line is destroyed even on drawers that had scored.
        currentLives = maxLives;
        currentScore = 0;
        
        // Find all MazeDrawers and unlock them
        MazeDrawer[] drawers = FindObjectsByType<MazeDrawer>(FindObjectsSortMode.None);
        foreach (MazeDrawer drawer in drawers)
        {
            drawer.isLocked = false;
            drawer.DestroyLine();
        }
        
        // Close any lingering popups
        ClosePopups();
        
        Debug.Log("Game Fully Restarted!");
    }
    
    // Public getters for UI display (optional)
    public int GetCurrentLives() => currentLives;
    public int GetMaxLives() => maxLives;
}
