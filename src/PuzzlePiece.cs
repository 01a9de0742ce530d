/*
 * Makes a UI element a draggable puzzle piece: a drag moves it in canvas units, and on release it
 * either stays where a PuzzleSlot snapped it or slides back to the anchored position recorded in
 * Start. PuzzleSlot calls SnapToTarget when the IDs match, which locks the piece, plays the
 * success clip and reports to the PuzzleManager that PuzzleManager assigned. Once isLocked is set,
 * the drag handlers ignore input.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A draggable UI puzzle piece. Snaps onto a matching slot or slides back to its start position.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class PuzzlePiece : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Header("Puzzle Settings")]
    [Tooltip("The ID of this puzzle piece. Must match the ID of its target slot.")]
    public int pieceID;

    [Header("Audio")]
    [Tooltip("The AudioSource to play sound from.")]
    public AudioSource audioSource;
    [Tooltip("Sound played when this piece is picked up (optional).")]
    public AudioClip grabSound;
    [Tooltip("Sound played when this piece is correctly placed.")]
    public AudioClip successSound;

    [HideInInspector] public PuzzleManager puzzleManager;
    [HideInInspector] public bool isLocked;

    private RectTransform rectTransform;
    private CanvasGroup canvasGroup;
    private Canvas canvas;
    private Vector2 startPosition;
    /// <summary>
    /// Keeps the running return animation so a new drag or a second return can stop it, instead of
    /// two animations fighting over the position.
    /// </summary>
    private Coroutine returnRoutine;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
        canvas = GetComponentInParent<Canvas>();
        if (canvas == null)
        {
            Debug.LogError("PuzzlePiece must be inside a Canvas!");
        }
    }

    void Start()
    {
        startPosition = rectTransform.anchoredPosition;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isLocked) return;

        if (audioSource != null && grabSound != null)
        {
            audioSource.PlayOneShot(grabSound);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (isLocked) return;

        if (returnRoutine != null)
        {
            StopCoroutine(returnRoutine);
            returnRoutine = null;
        }

        // Let raycasts pass through so slots can receive the drop
        canvasGroup.alpha = 0.6f;
        canvasGroup.blocksRaycasts = false;
        // Moves the piece to the end of its parent's children so it draws above its siblings while
        // being dragged.
        transform.SetAsLastSibling();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isLocked) return;

        // The pointer delta is in screen pixels, so dividing by the canvas scale factor turns it
        // into anchored units; at scale 2, a 10-pixel move shifts the piece 5 units.
        rectTransform.anchoredPosition += eventData.delta / canvas.scaleFactor;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // These are restored before the lock check because Unity sends the drop to the slot before
        // end-drag, and a piece that was just snapped and locked must not stay see-through.
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;

        if (isLocked) return;

        // An unlocked piece returns home here even if a slot's OnDrop already started a return;
        // ReturnToStart restarts the animation from the current position.
        ReturnToStart();
    }

    public void SnapToTarget(RectTransform targetTransform)
    {
        isLocked = true;
        // Copies the world position, so the snap works even when the slot has a different parent
        // or anchors.
        rectTransform.position = targetTransform.position;

        if (audioSource != null && successSound != null)
        {
            audioSource.PlayOneShot(successSound);
        }

        if (puzzleManager != null)
        {
            puzzleManager.PiecePlaced();
        }
    }

    public void ReturnToStart()
    {
        if (returnRoutine != null)
        {
            StopCoroutine(returnRoutine);
        }
        returnRoutine = StartCoroutine(SmoothReturn());
    }

    private IEnumerator SmoothReturn()
    {
        float duration = 0.25f;
        float elapsed = 0f;
        Vector2 currentPos = rectTransform.anchoredPosition;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // Moves over 0.25 s from the release point; at 0.125 s the piece is halfway home.
            rectTransform.anchoredPosition = Vector2.Lerp(currentPos, startPosition, elapsed / duration);
            yield return null;
        }

        rectTransform.anchoredPosition = startPosition;
        returnRoutine = null;
    }
}
