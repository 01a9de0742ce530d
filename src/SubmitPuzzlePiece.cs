/*
 * Makes a UI piece draggable inside its canvas and works together with SubmitPuzzleSlot. A slot's
 * drop handler snaps the piece onto the slot, and both sides record the pairing. Dropping the
 * piece anywhere else makes it glide back to where it was at Start. Dragging a piece out of a slot
 * clears both references. When isLocked is set from outside, the piece cannot be grabbed or moved.
 * While dragged, the piece is partly transparent and lets raycasts pass through it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(CanvasGroup))]
public class SubmitPuzzlePiece : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Header("Piece Settings")]
    [Tooltip("The ID of this piece. It will be checked against the target slot.")]
    public int pieceID = 0; // Set typical index: 0, 1, 2, 3

    [Header("Audio")]
    public AudioSource audioSource;
    public AudioClip grabSound;
    public AudioClip dropSound;

    [HideInInspector] public SubmitPuzzleSlot currentSlot;
    [HideInInspector] public bool isLocked = false;

    private RectTransform rectTransform;
    private CanvasGroup canvasGroup;
    private Canvas canvas;
    
    [HideInInspector] public Vector2 startPosition;
    private Coroutine returnRoutine;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
        canvas = GetComponentInParent<Canvas>();

        if (canvas == null)
        {
            Debug.LogError("SubmitPuzzlePiece must be inside a Canvas!");
        }
    }

    /// <summary>
    /// The position is read in Start, after layout has placed the piece, and it is the target for
    /// every return.
    /// </summary>
    void Start()
    {
        // Record the starting position of this piece
        startPosition = rectTransform.anchoredPosition;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isLocked) return;
        
        if (audioSource && grabSound)
        {
            audioSource.PlayOneShot(grabSound);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (isLocked) return;

        // Stop any ongoing return animation when grabbed again
        if (returnRoutine != null)
        {
            StopCoroutine(returnRoutine);
            returnRoutine = null;
        }

        // If we were in a slot, dragging out frees the slot up
        if (currentSlot != null)
        {
            currentSlot.RemovePiece();
            currentSlot = null;
        }

        canvasGroup.alpha = 0.6f;
        // Without this, the piece would cover the slot under the pointer, and the slot would never
        // receive the drop.
        canvasGroup.blocksRaycasts = false;
        // Moving the piece to the last sibling draws it above its siblings while it is dragged.
        transform.SetAsLastSibling();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isLocked) return;
        // The pointer delta is in screen pixels, so it is divided by the canvas scale; at
        // scaleFactor 2, a 10 pixel move shifts the piece by 5 units.
        rectTransform.anchoredPosition += eventData.delta / canvas.scaleFactor;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        canvasGroup.alpha = 1f;
        // Alpha and raycasts are restored even for a locked piece, so it never stays faded or
        // unclickable.
        canvasGroup.blocksRaycasts = true;

        if (isLocked) return;

        // If not dropped on a valid slot, return to start
        if (currentSlot == null)
        {
            ReturnToStart();
        }
    }

    public void SnapToSlot(SubmitPuzzleSlot slot)
    {
        currentSlot = slot;
        // Instant snap
        transform.position = slot.GetComponent<RectTransform>().position;

        // Play drop sound
        if (audioSource && dropSound)
        {
            audioSource.PlayOneShot(dropSound);
        }
    }

    public void ReturnToStart()
    {
        // If we had a slot, release it
        if (currentSlot != null)
        {
            currentSlot.RemovePiece(); 
            currentSlot = null;
        }

        // Coroutines cannot start on an inactive object, so an inactive piece jumps straight back.
        if (gameObject.activeInHierarchy)
        {
            if (returnRoutine != null)
            {
                StopCoroutine(returnRoutine);
            }
            returnRoutine = StartCoroutine(SmoothReturn());
        }
        else
        {
            rectTransform.anchoredPosition = startPosition;
        }
    }

    System.Collections.IEnumerator SmoothReturn()
    {
        float duration = 0.25f;
        float elapsed = 0f;
        Vector2 currentPos = rectTransform.anchoredPosition;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            rectTransform.anchoredPosition = Vector2.Lerp(currentPos, startPosition, elapsed / duration);
            yield return null;
        }

        // Lerp clamps at 1 once elapsed passes 0.25, and this final assignment lands exactly on
        // startPosition.
        rectTransform.anchoredPosition = startPosition;
        returnRoutine = null;
    }
}
