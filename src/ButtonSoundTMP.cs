using UnityEngine;
using TMPro;

/// <summary>
/// Shows this GameObject's name on a TMP_Text and plays the attached AudioSource
/// when OnButtonClick is called.
/// </summary>
public class ButtonSoundTMP : MonoBehaviour
{
    public TMP_Text displayText;
    public AudioSource audioSource;
    private string objectName;

    void Start()
    {
        // The name is read once here, so renaming the GameObject later does not change the label.
        objectName = gameObject.name;
        displayText.text = objectName;

        // Auto-grab AudioSource if not assigned
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
    }

    public void OnButtonClick()
    {
        if (audioSource != null)
        {
            audioSource.Play();
        }
        if (displayText != null)
        {
            // Rewrites the name cached in Start, restoring the label if anything else changed the
            // text.
            displayText.text = objectName;
        }
    }
}
