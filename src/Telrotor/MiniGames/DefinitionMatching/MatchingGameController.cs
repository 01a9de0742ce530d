/*
 * Runs the definition-matching mini-game. It spawns one term node per pair on the left in list
 * order and one definition node per pair on the right in shuffled order, and gives each term node
 * a reference to itself. Term nodes drive each drag: they borrow a line from this controller's
 * pool, then call ValidateMatch on drop. A correct match leaves the line drawn and counted, while
 * a wrong one sends the line back to the pool. When the count reaches the number of pairs, the
 * controller raises the global mini-game success event and its own completion UnityEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using Telrotor.Events;
using UnityEngine.Events;

namespace Telrotor.MiniGames.DefinitionMatching
{
    public class MatchingGameController : MonoBehaviour
    {
        [Header("Data Source")]
        public List<MatchItemData> matchingPairs;

        [Header("UI Containers")]
        public Transform termContainerLeft;
        public Transform definitionContainerRight;
        public RectTransform lineDrawingContainer;

        [Header("Prefabs")]
        public GameObject termNodePrefab;
        public GameObject definitionNodePrefab;
        public GameObject lineConnectionPrefab;

        [Header("Audio (Optional)")]
        public AudioClip successSound;
        public AudioClip errorSound;
        private AudioSource audioSource;

        [Header("Events")]
        [Tooltip("Fired once all pairs have been correctly matched.")]
        public UnityEvent OnMatchingComplete;

        /// <summary>
        /// Lines are reused rather than destroyed; a pooled line counts as free when its GameObject
        /// is inactive in the hierarchy.
        /// </summary>
        private List<UILineConnection> linePool = new List<UILineConnection>();
        /// <summary>
        /// Counts correct matches in the current round and is reset by InitializeGame.
        /// </summary>
        private int matchCount = 0;
        private Camera mainCam;

        private void Start()
        {
            mainCam = Camera.main;
            audioSource = GetComponent<AudioSource>();
            if (audioSource == null) audioSource = gameObject.AddComponent<AudioSource>();

            InitializeGame();
        }

        /// <summary>
        /// Can be called again to restart: old nodes are destroyed and pooled lines are hidden
        /// before new nodes are spawned. Destroy is deferred to the end of the frame, so the old
        /// children still exist while the new ones are created.
        /// </summary>
        public void InitializeGame()
        {
            ClearContainers();
            matchCount = 0;

            foreach (var pair in matchingPairs)
            {
                GameObject go = Instantiate(termNodePrefab, termContainerLeft);
                UITermNode node = go.GetComponent<UITermNode>();
                if (node != null) node.Setup(pair.id, pair.term, this);
            }

            // Only a copy is shuffled, so matchingPairs keeps its order and the left column stays
            // in list order on every restart.
            List<MatchItemData> shuffledPairs = new List<MatchItemData>(matchingPairs);
            ShuffleList(shuffledPairs);

            foreach (var pair in shuffledPairs)
            {
                GameObject go = Instantiate(definitionNodePrefab, definitionContainerRight);
                UIDefinitionNode node = go.GetComponent<UIDefinitionNode>();
                if (node != null) node.Setup(pair.id, pair.definition);
            }
        }

        /// <summary>
        /// Returns the first inactive pooled line, reactivated and moved last among its siblings so
        /// it draws above earlier lines. A new line is instantiated and added to the pool only when
        /// every pooled line is in use.
        /// </summary>
        public UILineConnection GetLineFromPool()
        {
            foreach (var line in linePool)
            {
                if (!line.gameObject.activeInHierarchy)
                {
                    line.gameObject.SetActive(true);
                    line.transform.SetAsLastSibling();
                    return line;
                }
            }

            GameObject go = Instantiate(lineConnectionPrefab, lineDrawingContainer);
            UILineConnection newLine = go.GetComponent<UILineConnection>();
            linePool.Add(newLine);
            return newLine;
        }

        public void ReturnLineToPool(UILineConnection line)
        {
            if (line != null) line.gameObject.SetActive(false);
        }

        /// <summary>
        /// Called by a term node on drop. A definition that is already matched is rejected with the
        /// error sound even when its id matches, so each definition holds at most one line.
        /// </summary>
        public bool ValidateMatch(UITermNode termNode, UIDefinitionNode definitionNode, UILineConnection activeLine)
        {
            if (definitionNode.isMatched)
            {
                PlayError();
                return false;
            }

            // On a correct pair, the line is redrawn between the two anchors after converting them
            // from world space into the container's local space, so it snaps from the pointer
            // position onto the definition.
            if (termNode.assignedId == definitionNode.assignedId)
            {
                definitionNode.MarkAsMatched();
                PlaySuccess();

                activeLine.SetColorState(1);

                Vector3 startPos = termNode.connectionAnchor.position;
                Vector3 endPos = definitionNode.connectionAnchor.position;

                Vector3 localStart = lineDrawingContainer.InverseTransformPoint(startPos);
                Vector3 localEnd = lineDrawingContainer.InverseTransformPoint(endPos);

                activeLine.DrawLine(localStart, localEnd);

                // Keeps a finished line non-raycastable so it never catches a later drop meant for
                // a definition node beneath it.
                var img = activeLine.GetComponent<UnityEngine.UI.Image>();
                if (img != null) img.raycastTarget = false;

                CheckGameComplete();
                return true;
            }
            else
            {
                PlayError();
                return false;
            }
        }

        /// <summary>
        /// Counts one correct match. For example, with 3 pairs the third correct drop makes
        /// matchCount 3, which meets matchingPairs.Count and fires both completion events. An empty
        /// list never fires them, because this method only runs after a match.
        /// </summary>
        private void CheckGameComplete()
        {
            matchCount++;
            if (matchCount >= matchingPairs.Count)
            {
                Debug.Log("[MatchingGame] PERFECT SCORE! Triggering event bus.");
                GameEventManager.TriggerMiniGameSuccess("DefinitionMatch");
                OnMatchingComplete?.Invoke();
            }
        }

        /// <summary>
        /// Converts a screen point into the line container's local space; eventCam should be the
        /// event's press camera, or null for a screen-space overlay canvas.
        /// </summary>
        public Vector2 GetLocalPointInLineContainer(Vector3 position, Camera eventCam)
        {
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                lineDrawingContainer,
                position,
                eventCam,
                out localPoint
            );
            return localPoint;
        }

        private void ClearContainers()
        {
            foreach (Transform child in termContainerLeft) Destroy(child.gameObject);
            foreach (Transform child in definitionContainerRight) Destroy(child.gameObject);
            // Pooled lines are only hidden, not destroyed, so they stay available after a restart.
            foreach (var line in linePool) line.gameObject.SetActive(false);
        }

        private void PlaySuccess()
        {
            if (successSound != null && audioSource != null)
                audioSource.PlayOneShot(successSound);
        }

        private void PlayError()
        {
            if (errorSound != null && audioSource != null)
                audioSource.PlayOneShot(errorSound);
        }

        /// <summary>
        /// Fisher–Yates shuffle: at step i, an index from i to count-1 is picked and swapped into
        /// place. Random.Range with int bounds excludes the upper bound, so with 4 items step 0
        /// picks from 0..3.
        /// </summary>
        private void ShuffleList<T>(List<T> list)
        {
            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                int randomIndex = i + Random.Range(0, count - i);
                T temp = list[randomIndex];
                list[randomIndex] = list[i];
                list[i] = temp;
            }
        }
    }
}
