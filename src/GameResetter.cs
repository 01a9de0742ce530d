using UnityEngine;
using UnityEngine.SceneManagement;

public class GameResetter : MonoBehaviour
{
    /// <summary>
    /// Fungsi ini akan menghapus seluruh memori game (PlayerPrefs) 
    /// dan memuat ulang scene yang sedang aktif agar semua objek 
    /// di scene kembali ke nilai awal.
    /// </summary>
    public void ResetEverything()
    {
        Debug.Log("<color=red><b>GAME RESETTER:</b> Menghapus seluruh PlayerPrefs dan memuat ulang scene.</color>");
        
        // 1. Hapus semua data yang tersimpan di memori permanen (PlayerPrefs)
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save(); // Pastikan perubahan tersimpan di disk

        // 2. Muat ulang scene saat ini. 
        // Semua objek di scene dibuat ulang dan diinisialisasi dari awal.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Fungsi ini memuat ulang scene saat ini tanpa menghapus PlayerPrefs.
    /// Berguna untuk misalnya kembali ke awal level tanpa kehilangan data tersimpan.
    /// </summary>
    public void ReloadCurrentScene()
    {
        // Objects kept with DontDestroyOnLoad are not rebuilt by this reload.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
