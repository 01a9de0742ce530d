/*
 * Right-column drop target. Setup stores the pair id and text and clears the matched flag; the
 * controller sets the flag on a correct match so this node rejects any further line.
 */
using UnityEngine;
using TMPro;

namespace Telrotor.MiniGames.DefinitionMatching
{
    public class UIDefinitionNode : MonoBehaviour
    {
        public TextMeshProUGUI itemText;
        public RectTransform connectionAnchor;

        [HideInInspector] public string assignedId;
        [HideInInspector] public bool isMatched = false;

        public void Setup(string id, string text)
        {
            assignedId = id;
            if (itemText != null) itemText.text = text;
            isMatched = false;
        }

        public void MarkAsMatched()
        {
            isMatched = true;
        }
    }
}
