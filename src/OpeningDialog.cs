/*
 * Types each entry of dialogLines letter by letter into dialogText, then pauses and moves on to
 * the next line. A line plays its matching voice-over clip if it has one; otherwise each letter
 * plays the typing sound. A mouse click either finishes the current line at once or skips the
 * pause. After the last line, the object deactivates itself. Update and the coroutines share
 * currentLineIndex and isTyping.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class OpeningDialog : MonoBehaviour
{
    [Header("UI References")]
    public TextMeshProUGUI dialogText;

    [Header("Dialog Settings")]
    [TextArea(3, 10)]
    public string[] dialogLines;
    public float typingSpeed = 0.05f;
    public float delayBetweenLines = 1.5f;

    [Header("Audio Settings")]
    public AudioSource audioSource;
    [Tooltip("Suara efek ketikan per huruf (kosongkan jika pakai Voice Over)")]
    public AudioClip typingSound;
    [Tooltip("Voice Over penuh untuk setiap baris dialog")]
    public AudioClip[] voiceOvers;

    private int currentLineIndex = 0;
    private bool isTyping = false;

    void Start()
    {
        // With no lines, nothing is typed, but a click still reaches NextLine, and that completes
        // the dialog.
        if (dialogLines.Length > 0)
        {
            StartCoroutine(TypeDialog());
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (isTyping)
            {
                // Skip typing instantly
                StopAllCoroutines();
                dialogText.text = dialogLines[currentLineIndex];
                isTyping = false;
                StartCoroutine(WaitBeforeNextLine());
            }
            else
            {
                // If already typed, immediately move to next line
                StopAllCoroutines();
                // Stopping all coroutines first ends any pending WaitBeforeNextLine, so each click
                // advances exactly one line, and the delay does not advance it again afterwards.
                NextLine();
            }
        }
    }

    IEnumerator TypeDialog()
    {
        isTyping = true;
        dialogText.text = "";
        string currentLine = dialogLines[currentLineIndex];

        // Play Voice Over if applicable
        if (voiceOvers.Length > currentLineIndex && voiceOvers[currentLineIndex] != null)
        {
            audioSource.clip = voiceOvers[currentLineIndex];
            audioSource.Play();
        }

        foreach (char letter in currentLine.ToCharArray())
        {
            dialogText.text += letter;

            // Play typing sound if no voice over for this line
            if (typingSound != null)
            {
                // The typing sound plays only for a line with no voice-over: either voiceOvers is
                // too short for this index or its slot is null.
                if (voiceOvers.Length <= currentLineIndex || voiceOvers[currentLineIndex] == null)
                {
                    audioSource.PlayOneShot(typingSound);
                }
            }

            yield return new WaitForSeconds(typingSpeed);
        }

        isTyping = false;
        yield return StartCoroutine(WaitBeforeNextLine());
    }

    IEnumerator WaitBeforeNextLine()
    {
        yield return new WaitForSeconds(delayBetweenLines);
        NextLine();
    }

    void NextLine()
    {
        // With three lines, index 2 becomes 3, which is not below 3, so the dialog completes.
        currentLineIndex++;
        if (currentLineIndex < dialogLines.Length)
        {
            StartCoroutine(TypeDialog());
        }
        else
        {
            OnDialogComplete();
        }
    }

    void OnDialogComplete()
    {
        Debug.Log("Opening Dialog Selesai!");
        // Disable the dialog object
        gameObject.SetActive(false);
    }
}
