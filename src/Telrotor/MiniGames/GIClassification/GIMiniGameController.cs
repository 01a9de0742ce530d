/*
 * Runs one round of the GI sorting game. It spawns a draggable card for each item asset in random
 * order. When Submit is pressed, it grades every card against the zone it sits in. It then shows
 * each mistake in a popup. spawnedItems holds every card for the round, and queuedMistakes holds
 * the cards whose feedback has not been shown yet, one of which is consumed per Next press.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Telrotor.MiniGames.GIClassification
{
    public class GIMiniGameController : MonoBehaviour
    {
        [Header("Data Source")]
        public List<GIMiniGameItemData> allGameItems;

        [Header("UI Generation")]
        public GameObject draggableItemPrefab;
        public Transform draggableItemContainer;

        [Header("Validation UI")]
        public Button submitButton;
        
        [Header("Feedback Popup")]
        public GameObject feedbackPopup;
        public TextMeshProUGUI feedbackItemNameText;
        public TextMeshProUGUI feedbackNoteText;
        public Image feedbackItemImage;
        public Button feedbackNextButton;

        private List<DraggableFoodItem> spawnedItems = new List<DraggableFoodItem>();
        private Queue<DraggableFoodItem> queuedMistakes = new Queue<DraggableFoodItem>();

        private void Start()
        {
            InitializeGame();
            if (submitButton != null)
                submitButton.onClick.AddListener(ValidateAnswers);
            if (feedbackNextButton != null)
                feedbackNextButton.onClick.AddListener(OnFeedbackNextClicked);
        }

        public void InitializeGame()
        {
            // Shuffles allGameItems in place, so the list keeps its new order afterwards.
            ShuffleList(allGameItems);
            foreach (var data in allGameItems)
            {
                GameObject itemObj = Instantiate(draggableItemPrefab, draggableItemContainer);
                DraggableFoodItem draggable = itemObj.GetComponent<DraggableFoodItem>();
                
                // Prefab instances without a DraggableFoodItem stay spawned but are never graded.
                if (draggable != null)
                {
                    draggable.Setup(data);
                    spawnedItems.Add(draggable);
                }
            }
        }

        public void ValidateAnswers()
        {
            int correctCount = 0;
            // Dropping any feedback still queued from an earlier submit keeps the popup in step
            // with the current grading.
            queuedMistakes.Clear();

            foreach(var draggable in spawnedItems)
            {
                // A card never placed in a zone counts as a mistake but is not moved.
                if (draggable.CurrentZone == null)
                {
                    queuedMistakes.Enqueue(draggable);
                    continue;
                }
                
                if (draggable.CurrentZone.zoneCategory == draggable.ItemData.correctCategory)
                {
                    correctCount++;
                }
                else
                {
                    queuedMistakes.Enqueue(draggable);
                    // Wrong cards go back to the container so the player can place them again,
                    // while correct ones stay in their zone.
                    draggable.ReturnToOrigin();
                }
            }

            Debug.Log($"[GIMiniGame] Validation complete. {correctCount}/{spawnedItems.Count} correct.");

            // With no spawned items both counts are 0, which counts as a perfect score.
            if (correctCount == spawnedItems.Count)
            {
                HandlePerfectScore();
            }
            else if (queuedMistakes.Count > 0)
            {
                ShowNextMistakeFeedback();
            }
        }

        private void ShowNextMistakeFeedback()
        {
            // An empty queue means every mistake has been shown, so the popup is hidden.
            if (queuedMistakes.Count == 0)
            {
                if(feedbackPopup != null) feedbackPopup.SetActive(false);
                return;
            }

            DraggableFoodItem mistake = queuedMistakes.Dequeue();
            // LowGI maps to one label and every other category maps to the other.
            string correctLabel = mistake.ItemData.correctCategory == GICategory.LowGI ? "Rendah" : "Tinggi";
            string feedback = $"Ayuk coba lagi, kamu dapat menaruh {mistake.ItemData.itemName} di indeks glikemik {correctLabel}!\n\n" + mistake.ItemData.educationalNote;
            
            if (feedbackItemNameText != null) feedbackItemNameText.text = mistake.ItemData.itemName;
            if (feedbackNoteText != null) feedbackNoteText.text = feedback;
            if (feedbackItemImage != null && mistake.ItemData.itemImage != null)
                feedbackItemImage.sprite = mistake.ItemData.itemImage;

            if (feedbackPopup != null) feedbackPopup.SetActive(true);
        }

        public void OnFeedbackNextClicked()
        {
            ShowNextMistakeFeedback();
        }

        private void HandlePerfectScore()
        {
            Debug.Log("[GIMiniGame] PERFECT SCORE! Triggering The Molecule Mapper Badge.");
            Telrotor.Events.GameEventManager.TriggerMiniGameSuccess("GIMiniGame");
        }

        /// <summary>
        /// Fisher–Yates shuffle: Random.Range with int bounds excludes the upper bound, so r lies
        /// in [i, n-1]. For n = 4 and i = 1, Range(0, 3) gives 0..2, so r is 1..3.
        /// </summary>
        private void ShuffleList<T>(List<T> list)
        {
            int n = list.Count;
            for (int i = 0; i < n; i++)
            {
                int r = i + UnityEngine.Random.Range(0, n - i);
                T temp = list[r];
                list[r] = list[i];
                list[i] = temp;
            }
        }
    }
}
