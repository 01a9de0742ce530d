/*
 * Pointer presses and drags on a RawImage are turned into pixel positions on an in-memory RGBA
 * texture, which is painted with filled circles in the brush color. A press stamps one circle and
 * records its pixel; each drag joins the recorded pixel to the new one with a row of circles, so
 * fast movement leaves no gaps; release clears the record so the next stroke starts on its own.
 * Painting can be limited to pixels where a mask's alpha reaches a threshold, and the same mask
 * and threshold drive a sampled coverage percentage. The texture and its transparent buffer are
 * built in Awake, reused by ClearCanvas and destroyed with the component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Draretec.MiniGames.Tracing
{

/// <summary>
/// Dynamic tracing surface for UI (Canvas) using a procedural white/transparent texture mapping.
/// Allows fluid tracing on a fixed-size virtual canvas (e.g. 512x512) mapped dynamically to any
/// screen-scaled RawImage size. Tracing flows fluidly using screen-position interpolation.
/// </summary>
[RequireComponent(typeof(RawImage))]
[RequireComponent(typeof(RectTransform))]
public class UITracingCanvas : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    [Header("Canvas Settings")]
    [SerializeField] private int textureWidth = 512;
    [SerializeField] private int textureHeight = 512;

    [Header("Brush Settings")]
    [SerializeField] private int brushRadius = 16;
    [SerializeField] private Color brushColor = new Color(0.2f, 0.8f, 0.4f, 1f);

    [Header("Optional Restrictions")]
    [Tooltip("Jika diisi, coretan hanya akan muncul di area huruf (alpha > threshold)")]
    [SerializeField] private bool restrictToMask = false;
    [SerializeField] private Texture2D activeMaskTexture;
    [Range(0.01f, 1.0f)]
    [SerializeField] private float maskAlphaThreshold = 0.1f;

    // Internal references
    private RawImage rawImage;
    private RectTransform rectTransform;
    private Texture2D drawingTexture;
    /// <summary>
    /// Kept after start-up so ClearCanvas can reset the texture without building a new array.
    /// </summary>
    private Color32[] clearPixels;
    /// <summary>
    /// Null between strokes; while set, the next drag draws a line from this pixel.
    /// </summary>
    private Vector2Int? lastPointerPixelPos = null;
    private Canvas parentCanvas;
    private Camera eventCamera;

    // Events
    public System.Action OnTracingStarted;
    public System.Action OnTracingEnded;

    private void Awake()
    {
        rawImage = GetComponent<RawImage>();
        rectTransform = GetComponent<RectTransform>();
        parentCanvas = GetComponentInParent<Canvas>();
        // Must run after rawImage is fetched, because the new texture is assigned to it.
        InitializeTexture();
    }

    private void Start()
    {
        UpdateEventCamera();
    }

    /// <summary>
    /// Memperbarui eventCamera berdasarkan RenderMode canvas induk.
    /// Wajib dipanggil di Start() dan setiap kali ada interaksi pointer.
    /// </summary>
    private void UpdateEventCamera()
    {
        if (parentCanvas != null && parentCanvas.renderMode != RenderMode.ScreenSpaceOverlay)
        {
            // Jika worldCamera kosong di Inspector, gunakan Camera.main sebagai fallback
            eventCamera = parentCanvas.worldCamera != null ? parentCanvas.worldCamera : Camera.main;
        }
        else
        {
            // Overlay canvases take a null camera in ScreenPointToLocalPointInRectangle, since
            // their coordinates are already screen space.
            eventCamera = null;
        }
    }

    private void InitializeTexture()
    {
        drawingTexture = new Texture2D(textureWidth, textureHeight, TextureFormat.RGBA32, false);
        drawingTexture.filterMode = FilterMode.Bilinear;
        drawingTexture.wrapMode = TextureWrapMode.Clamp;

        // One entry per texture pixel; at 512x512 that is 262144 transparent entries.
        clearPixels = new Color32[textureWidth * textureHeight];
        Color32 transparent = new Color32(0, 0, 0, 0);
        for (int i = 0; i < clearPixels.Length; i++)
        {
            clearPixels[i] = transparent;
        }

        drawingTexture.SetPixels32(clearPixels);
        drawingTexture.Apply();

        rawImage.texture = drawingTexture;
        // A white tint leaves the texture's own colors unchanged on screen.
        rawImage.color = Color.white;
    }

    /// <summary>
    /// Helper method to clear all traces on the canvas.
    /// </summary>
    public void ClearCanvas()
    {
        if (drawingTexture == null)
        {
            return;
        }

        drawingTexture.SetPixels32(clearPixels);
        drawingTexture.Apply();
        // Prevents the next drag from joining a line to a point from an earlier stroke.
        lastPointerPixelPos = null;
    }

    public void SetMaskTexture(Texture2D mask)
    {
        activeMaskTexture = mask;
    }

    public void SetBrushColor(Color color) => brushColor = color;
    public void SetBrushRadius(int radius) => brushRadius = Mathf.Max(1, radius);

    public void OnPointerDown(PointerEventData eventData)
    {
        // The camera is read again on each press, so a changed render mode or world camera takes
        // effect.
        UpdateEventCamera();
        if (TryGetPixelPosition(eventData, out Vector2Int pixelPos))
        {
            lastPointerPixelPos = pixelPos;
            DrawBrushCircle(pixelPos.x, pixelPos.y);
            drawingTexture.Apply();
            OnTracingStarted?.Invoke();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (TryGetPixelPosition(eventData, out Vector2Int pixelPos))
        {
            // No recorded pixel means the press did not map to a pixel, so only a circle is
            // stamped.
            if (lastPointerPixelPos.HasValue)
            {
                DrawLine(lastPointerPixelPos.Value, pixelPos);
            }
            else
            {
                DrawBrushCircle(pixelPos.x, pixelPos.y);
            }
            // One upload per drag event, covering every circle stamped along the line.
            drawingTexture.Apply();
            lastPointerPixelPos = pixelPos;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        lastPointerPixelPos = null;
        // Fires on every release, even when the press did not start a stroke.
        OnTracingEnded?.Invoke();
    }

    private bool TryGetPixelPosition(PointerEventData eventData, out Vector2Int pixelPos)
    {
        pixelPos = Vector2Int.zero;

        Vector2 localPoint;
        // eventCamera ditangani oleh ScreenPointToLocalPointInRectangle — jangan lakukan
        // screenToWorldPoint manual karena akan menyebabkan transformasi ganda
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(
            rectTransform,
            eventData.position,
            eventCamera,
            out localPoint))
        {
            return false;
        }

        Rect rect = rectTransform.rect;
        // Local points are shifted by the rect's lower-left corner. With a 256-wide rect, an
        // offset of 128 gives 0.5, which maps to pixel 256 on a 512-wide texture.
        float normalizedX = Mathf.Clamp01((localPoint.x - rect.x) / rect.width);
        float normalizedY = Mathf.Clamp01((localPoint.y - rect.y) / rect.height);

        // Clamping keeps the right edge inside the texture: 1.0 × 512 = 512, which becomes 511.
        int pixelX = Mathf.Clamp(Mathf.FloorToInt(normalizedX * textureWidth), 0, textureWidth - 1);
        int pixelY = Mathf.Clamp(Mathf.FloorToInt(normalizedY * textureHeight), 0, textureHeight - 1);

        pixelPos = new Vector2Int(pixelX, pixelY);
        return true;
    }

    private void DrawLine(Vector2Int from, Vector2Int to)
    {
        // One circle per pixel of distance. From (0,0) to (3,4) the distance is 5, so six circles
        // are stamped at t = 0, 0.2 … 1.
        int stepCount = Mathf.CeilToInt(Vector2Int.Distance(from, to));
        if (stepCount == 0)
        {
            DrawBrushCircle(from.x, from.y);
            return;
        }

        for (int i = 0; i <= stepCount; i++)
        {
            float t = (float)i / stepCount;
            int x = Mathf.RoundToInt(Mathf.Lerp(from.x, to.x, t));
            int y = Mathf.RoundToInt(Mathf.Lerp(from.y, to.y, t));
            DrawBrushCircle(x, y);
        }
    }

    private void DrawBrushCircle(int cx, int cy)
    {
        int r = brushRadius;
        int r2 = r * r;

        // The bounding box is clipped to the texture. A center at x = 5 with radius 16 scans x
        // from 0 to 21.
        int minX = Mathf.Max(0, cx - r);
        int maxX = Mathf.Min(textureWidth - 1, cx + r);
        int minY = Mathf.Max(0, cy - r);
        int maxY = Mathf.Min(textureHeight - 1, cy + r);

        for (int x = minX; x <= maxX; x++)
        {
            for (int y = minY; y <= maxY; y++)
            {
                int dx = x - cx;
                int dy = y - cy;
                int distSq = dx * dx + dy * dy;

                if (distSq <= r2)
                {
                    bool isAllowed = true;
                    if (restrictToMask && activeMaskTexture != null)
                    {
                        // Normalized coordinates let a mask of any resolution cover the whole
                        // canvas.
                        float u = (float)x / textureWidth;
                        float v = (float)y / textureHeight;
                        isAllowed = activeMaskTexture.GetPixelBilinear(u, v).a >= maskAlphaThreshold;
                    }

                    if (isAllowed)
                    {
                        // Callers must call Apply afterwards, or the change stays off screen.
                        drawingTexture.SetPixel(x, y, brushColor);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Menghitung persentase area mask yang sudah terisi gambar.
    /// </summary>
    public float CalculateCoveragePercentage()
    {
        // GetPixelBilinear only works on textures with Read/Write enabled.
        if (activeMaskTexture == null || !activeMaskTexture.isReadable)
        {
            Debug.LogWarning("[UITracingCanvas] ActiveMaskTexture null atau tidak set 'Read/Write Enabled' di Import Settings.");
            return 0f;
        }

        int totalMaskPixels = 0;
        int filledMaskPixels = 0;

        // Sampling every fourth pixel in both directions reads 128x128 = 16384 points on a 512x512
        // canvas.
        for (int y = 0; y < textureHeight; y += 4) // Step 4 for performance
        {
            for (int x = 0; x < textureWidth; x += 4)
            {
                float u = (float)x / textureWidth;
                float v = (float)y / textureHeight;

                if (activeMaskTexture.GetPixelBilinear(u, v).a >= maskAlphaThreshold)
                {
                    totalMaskPixels++;
                    // A point counts as filled when its alpha is above 0.1, whatever the brush
                    // color was.
                    if (drawingTexture.GetPixel(x, y).a > 0.1f)
                    {
                        filledMaskPixels++;
                    }
                }
            }
        }

        // A mask with no point reaching the threshold returns 0 instead of dividing by zero.
        if (totalMaskPixels == 0)
            return 0f;

        // For example, 400 filled out of 1600 mask points gives 25.
        return Mathf.Clamp01((float)filledMaskPixels / totalMaskPixels) * 100f;
    }

    private void OnDestroy()
    {
        if (drawingTexture != null)
        {
            // A texture created with new is not freed with the component, so it is destroyed here.
            Destroy(drawingTexture);
        }
    }
}

}
