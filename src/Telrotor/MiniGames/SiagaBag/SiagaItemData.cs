/*
 * Asset data for one item: its sprite, whether it counts toward the bag, and the reaction lines
 * shown when it is tapped.
 */
using UnityEngine;

namespace Telrotor.MiniGames.SiagaBag
{
    /// <summary>Data satu benda dalam mini-game Tas Siaga. Buat asset: Create > Telrotor > MiniGames > Siaga Item Data.</summary>
    [CreateAssetMenu(fileName = "NewSiagaItem", menuName = "Telrotor/MiniGames/Siaga Item Data")]
    public class SiagaItemData : ScriptableObject
    {
        public string id;
        public string itemName;
        public Sprite sprite;
        [Tooltip("Centang jika benda ini PENTING dibawa (boleh masuk tas siaga).")]
        public bool isImportant;
        [Tooltip("Reaksi Bima/Tara saat benda ini dipilih (ditampilkan di bubble).")]
        public SiagaSpeech[] reaction;
    }

    [System.Serializable]
    public class SiagaSpeech
    {
        /// <summary>
        /// Matched exactly against a DialogCharacter's characterName to pick the portrait and name
        /// colour.
        /// </summary>
        public string speaker;
        [TextArea(1, 3)] public string text;

        /// <summary>
        /// Restated because declaring the two-argument constructor removes the implicit
        /// parameterless one.
        /// </summary>
        public SiagaSpeech() { }
        public SiagaSpeech(string speaker, string text) { this.speaker = speaker; this.text = text; }
    }
}
