/*
 * Runs a tap-in-order counting game: it spawns numberOfButtonsToSpawn buttons numbered 1 to N from
 * a prefab, and only the button one above currentCount moves the count forward. A correct tap
 * plays that number's clip, updates the count text and button states, and fires OnCountEvent. A
 * wrong tap only plays the error clip and never lowers the count. At N the game locks, fires
 * OnMaxCountReached and schedules ResetGame, which respawns the buttons from zero. Button look and
 * clickability come from currentCount, so UpdateButtonsInteractable must run after every count
 * change.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class CountingGame : MonoBehaviour
{
    [Header("Spawning Settings")]
    public GameObject buttonPrefab;
    public Transform buttonContainer;
    public int numberOfButtonsToSpawn = 5;

    [Header("UI References")]
    public TextMeshProUGUI countText;

    [Header("Audio & Text Content")]
    public AudioSource audioSource;
    /// <summary>
    /// Clip i plays when the count reaches i + 1; a missing or null entry stays silent.
    /// </summary>
    public AudioClip[] numberSounds;
    public AudioClip errorSound;
    /// <summary>
    /// Entry i labels button i + 1; if the array is null or short, later buttons get an empty name.
    /// </summary>
    public string[] numberNames;

    [Header("Auto Restart")]
    [Tooltip("Berapa detik sebelum game restart otomatis")]
    public float restartDelay = 1.5f;

    [Header("Events")]
    public UnityEngine.Events.UnityEvent OnCountEvent;
    public UnityEngine.Events.UnityEvent OnMaxCountReached;

    /// <summary>
    /// Holds only the latest spawn, in number order, so index i is button i + 1;
    /// UpdateButtonsInteractable relies on that order.
    /// </summary>
    private List<Button> spawnedButtons = new List<Button>();
    private int currentCount = 0;
    private bool isGameComplete = false;
    /// <summary>
    /// Taken from the prefab rather than a spawned button, because UpdateButtonsInteractable
    /// overwrites the spawned buttons' colors.
    /// </summary>
    private ColorBlock originalButtonColors;
    private bool colorsCached = false;

    void Start()
    {
        StartGame();
    }

    private void StartGame()
    {
        currentCount = 0;
        isGameComplete = false;
        UpdateUI();
        SpawnButtons();
    }

    private void SpawnButtons()
    {
        if (buttonPrefab == null || buttonContainer == null)
        {
            Debug.LogError("Button Prefab atau Button Container belum diisi!");
            return;
        }

        // Cache original button colors from the prefab
        if (!colorsCached)
        {
            Button prefabButton = buttonPrefab.GetComponent<Button>();
            if (prefabButton != null)
            {
                originalButtonColors = prefabButton.colors;
                colorsCached = true;
            }
        }

        // Destroy is deferred to the end of the frame, so the list below is cleared and refilled
        // instead of being read back from the container.
        foreach (Transform child in buttonContainer)
        {
            Destroy(child.gameObject);
        }

        spawnedButtons.Clear();

        for (int i = 0; i < numberOfButtonsToSpawn; i++)
        {
            // Each iteration gets its own local, so each listener keeps its own number; capturing
            // i would give every listener the value left when the loop ends.
            int buttonIndex = i + 1;
            GameObject btnObj = Instantiate(buttonPrefab, buttonContainer);
            Button btnComponent = btnObj.GetComponent<Button>();
            
            // Handle text for both numbers and names
            string namePart = "";
            if (numberNames != null && i < numberNames.Length)
            {
                namePart = numberNames[i];
            }
            
            SetButtonText(btnObj, buttonIndex.ToString(), namePart);
            
            if (btnComponent != null)
            {
                spawnedButtons.Add(btnComponent);
                btnComponent.onClick.AddListener(() => OnButtonClicked(btnComponent, buttonIndex));
            }
        }

        UpdateButtonsInteractable();
    }

    private void SetButtonText(GameObject buttonObj, string numberString, string latinString)
    {
        // Handle TextMeshPro
        TextMeshProUGUI[] tmpTexts = buttonObj.GetComponentsInChildren<TextMeshProUGUI>();
        // One text shows the number and the name on two lines; with two or more, the first takes
        // the number, the second the name, and the rest are untouched.
        if (tmpTexts.Length == 1)
        {
            tmpTexts[0].text = numberString + "\n" + latinString; 
        }
        else if (tmpTexts.Length >= 2)
        {
            tmpTexts[0].text = numberString;
            tmpTexts[1].text = latinString;
        }
        else
        {
            // Fallback to regular Unity Text if no TMP is found
            Text[] textComponents = buttonObj.GetComponentsInChildren<Text>();
            if (textComponents.Length == 1)
            {
                textComponents[0].text = numberString + "\n" + latinString;
            }
            else if (textComponents.Length >= 2)
            {
                textComponents[0].text = numberString;
                textComponents[1].text = latinString;
            }
        }
    }

    private void OnButtonClicked(Button clickedButton, int buttonIndex)
    {
        // Ignores taps made between completion and the scheduled reset.
        if (isGameComplete) return;

        // Example: with currentCount 2, only button 3 counts; tapping 4 or 5 takes the else
        // branch.
        if (buttonIndex == currentCount + 1)
        {
            currentCount++;
            PlayNumberSound(currentCount);
            UpdateUI();
            OnCountEvent?.Invoke();

            // At N every number is at most currentCount, so the refresh below turns all buttons
            // off.
            if (currentCount >= numberOfButtonsToSpawn)
            {
                isGameComplete = true;
                UpdateButtonsInteractable();
                OnMaxCountReached?.Invoke();
                
                // Runs ResetGame after restartDelay seconds, 1.5 by default.
                Invoke(nameof(ResetGame), restartDelay);
            }
            else
            {
                UpdateButtonsInteractable();
            }
        }
        else
        {
            // A wrong number changes nothing: count, text and buttons stay as they are.
            Debug.Log("Salah! Harusnya " + (currentCount + 1) + ", tapi klik " + buttonIndex);
            
            if (audioSource != null && errorSound != null)
            {
                audioSource.PlayOneShot(errorSound);
            }
        }
    }

    private void PlayNumberSound(int count)
    {
        // Count 1 plays numberSounds[0]; counts past the array's end play nothing.
        int soundIndex = count - 1;
        if (soundIndex >= 0 && soundIndex < numberSounds.Length)
        {
            if (audioSource != null && numberSounds[soundIndex] != null)
            {
                audioSource.PlayOneShot(numberSounds[soundIndex]);
            }
        }
    }

    public void ResetGame()
    {
        // Cancels a pending automatic reset, so an earlier manual call isn't followed by a second
        // reset.
        CancelInvoke();
        currentCount = 0;
        isGameComplete = false;
        UpdateUI();
        
        SpawnButtons();
    }

    private void UpdateUI()
    {
        if (countText != null)
        {
            countText.text = currentCount.ToString();
        }
    }

    private void UpdateButtonsInteractable()
    {
        for (int i = 0; i < spawnedButtons.Count; i++)
        {
            int btnNumber = i + 1;
            
            if (spawnedButtons[i] != null)
            {
                Button btn = spawnedButtons[i];

                // Show all buttons so kids know they need to complete up to numberOfButtonsToSpawn
                btn.gameObject.SetActive(true);

                // Counted numbers can't be pressed again, but every higher number stays pressable,
                // so a wrong tap still reaches OnButtonClicked and plays the error sound.
                if (btnNumber <= currentCount)
                {
                    btn.interactable = false;
                }
                else
                {
                    btn.interactable = true;
                }

                // Highlight the next number to click
                bool isNextTarget = (btnNumber == currentCount + 1);

                // Example with currentCount 2 of 5: buttons 1 and 2 are off, 3 keeps the prefab
                // colors, and 4 and 5 stay clickable but show the disabled tint in every state.
                if (colorsCached)
                {
                    ColorBlock colors = btn.colors;

                    if (isNextTarget)
                    {
                        // Normal colors for the next clickable number
                        colors.normalColor = originalButtonColors.normalColor;
                        colors.highlightedColor = originalButtonColors.highlightedColor;
                        colors.pressedColor = originalButtonColors.pressedColor;
                        colors.selectedColor = originalButtonColors.selectedColor;
                    }
                    else
                    {
                        // Disabled colors for all other numbers
                        colors.normalColor = originalButtonColors.disabledColor;
                        colors.highlightedColor = originalButtonColors.disabledColor;
                        colors.pressedColor = originalButtonColors.disabledColor;
                        colors.selectedColor = originalButtonColors.disabledColor;
                    }

                    // ColorBlock is a struct, so the edited copy has to be assigned back.
                    btn.colors = colors;
                }
            }
        }
    }
}
