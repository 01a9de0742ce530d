using UnityEngine;

namespace Telrotor.Utilities
{
    /// <summary>
    /// Mengelola logika keluar dari game/aplikasi.
    /// Pastikan komponen ini dipasangkan pada GameObject yang aktif di scene (misal: di Canvas atau Script_Manager).
    /// </summary>
    public class QuitGameHandler : MonoBehaviour
    {
        /// <summary>
        /// Memanggil perintah keluar dari game dengan mensyaratkan adanya input Button OnClick() dari Unity UI atau pemanggilan metode langsung lainnya.
        /// </summary>
        public void Quit()
        {
            Debug.Log("[QuitGameHandler] Quitting application...");
            // Application.Quit has no effect in the Unity Editor, so only the log line shows up
            // there.
            Application.Quit();
        }
    }
}
