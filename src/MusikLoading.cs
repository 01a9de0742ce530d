using System.Collections;
using UnityEngine;
using Ricimi;

// ==========================================================================
// Meredam backsound PERLAHAN saat scene ini aktif.
// Hanya volume BackgroundMusic yang diturunkan; efek suara lain tetap berbunyi.
// BackgroundMusic punya volume SENDIRI, jadi SetVolume(vol) yang menangani.
// ==========================================================================
public class MusikLoading : MonoBehaviour
{
    [Header("Redam")]
    [Tooltip("Turunkan volume perlahan, bukan langsung senyap.")]
    public bool pakaiFade = true;
    [Tooltip("Lama fade menuju senyap (detik).")]
    public float durasiFade = 0.4f;

    [Header("Pulihkan")]
    [Tooltip("Kembalikan volume saat scene ini ditinggalkan. Matikan hanya bila scene berikutnya mengatur musiknya sendiri.")]
    public bool pulihkanSaatKeluar = true;

    /// <summary>
    /// -1 means the volume was never read; OnDestroy then leaves the volume alone.
    /// </summary>
    float volumeAsli = -1f;

    void Start()
    {
        BackgroundMusic bgm = BackgroundMusic.Instance;
        if (bgm == null) return;

        volumeAsli = bgm.GetVolume();
        // Already silent, so volumeAsli is kept and OnDestroy just sets the same volume back.
        if (volumeAsli <= 0f) return;    // sudah senyap, tidak perlu apa-apa

        if (pakaiFade && durasiFade > 0f)
            StartCoroutine(RedamPerlahan(bgm));
        else
            bgm.SetVolume(0f);
    }

    IEnumerator RedamPerlahan(BackgroundMusic bgm)
    {
        float mulai = volumeAsli;
        float t = 0f;
        // t / durasiFade climbs past 1 on the last step; the set after the loop makes sure it ends
        // at exactly 0.
        while (t < durasiFade)
        {
            // unscaled: fade tetap jalan meski game/video di-pause
            t += Time.unscaledDeltaTime;
            bgm.SetVolume(Mathf.Lerp(mulai, 0f, t / durasiFade));
            yield return null;
        }
        bgm.SetVolume(0f);
    }

    void OnDestroy()
    {
        // Restores the volume read in Start, even if the fade did not finish.
        if (!pulihkanSaatKeluar || volumeAsli < 0f) return;
        
        BackgroundMusic bgm = BackgroundMusic.Instance;
        if (bgm != null) bgm.SetVolume(volumeAsli);
    }
}
