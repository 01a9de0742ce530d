/*
 * Defines a dialog asset, created from the editor's Create menu, that holds an ordered array of
 * lines. Each line has an optional speaker, its text, an optional voice clip and a pause flag, and
 * DialogManager reads all of these.
 */
using UnityEngine;

namespace Telrotor.Dialog
{
    /// <summary>
    /// Data/script dialog yang dimainkan oleh DialogManager.
    ///
    /// Contoh pemakaian:
    ///   dialogManager.Play(dialogDataReference);
    /// </summary>
    [CreateAssetMenu(fileName = "NewDialogData", menuName = "Telrotor/Dialog/Dialog Data")]
    public class DialogData : ScriptableObject
    {
        [Tooltip("Pengenal unik dialog (opsional), mis. \"minigame-intro\".")]
        public string dialogId;

        [TextArea(1, 2)]
        [Tooltip("Judul/keterangan singkat dialog untuk memudahkan di editor.")]
        public string title;

        [Tooltip("Urutan baris dialog yang akan dimainkan dari atas ke bawah.")]
        public DialogLine[] lines;

        /// <summary>
        /// Count is 0 when lines is null, so callers can test for an empty dialog without a
        /// separate null check on the array.
        /// </summary>
        public int Count => lines == null ? 0 : lines.Length;
    }

    /// <summary>
    /// Satu baris/kalimat dalam dialog.
    /// </summary>
    [System.Serializable]
    public class DialogLine
    {
        [Tooltip("Karakter yang mengucapkan baris ini. Kosongkan untuk baris narator.")]
        public DialogCharacter character;

        [TextArea(2, 5)]
        [Tooltip("Isi kalimat yang diucapkan.")]
        public string text;

        [Tooltip("Voice over penuh untuk baris ini (opsional).")]
        public AudioClip voiceOver;

        /// <summary>
        /// When set, DialogManager stops after this line is typed and ignores taps until
        /// LanjutkanSetelahJeda is called.
        /// </summary>
        [Tooltip("Berhenti setelah baris ini sampai guru menekan tombol lanjut. Dipakai untuk sesi tanya jawab dengan anak.")]
        public bool jedaTanyaJawab;

        /// <summary>
        /// A line with no character is narration: it gets an empty name, a white name color and no
        /// portrait.
        /// </summary>
        public string SpeakerName => character != null ? character.characterName : string.Empty;
        public Color SpeakerColor => character != null ? character.nameColor : Color.white;
        public Sprite Portrait => character != null ? character.portrait : null;
    }
}
