using UnityEngine;

namespace Telrotor.Dialog
{
    /// <summary>
    /// Menyimpan identitas visual karakter secara umum agar panel dialog bisa
    /// dikontrol dari Inspector tanpa mengubah kode.
    ///
    /// Buat asset baru lewat:
    /// Create > Telrotor > Dialog > Dialog Character
    /// </summary>
    [CreateAssetMenu(fileName = "NewDialogCharacter", menuName = "Telrotor/Dialog/Dialog Character")]
    public class DialogCharacter : ScriptableObject
    {
        /// <summary>
        /// An empty name marks the narrator, so panels must handle an empty string.
        /// </summary>
        [Tooltip("Nama yang ditampilkan di UI, mis. \"Bima\" atau \"Tara\". Kosongkan untuk narator.")]
        public string characterName;

        [Tooltip("Gambar wajah/portrait karakter (opsional).")]
        public Sprite portrait;

        /// <summary>
        /// The default is white, so the name shows on dark panels without any setup.
        /// </summary>
        [Tooltip("Warna teks nama karakter di UI.")]
        public Color nameColor = Color.white;
    }
}
