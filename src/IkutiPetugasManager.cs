using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using Telrotor.Dialog;

/// <summary>
/// Manager inti Game 4 — Ikuti Petugas.
///
/// Dinosaurus memimpin anak melewati jalur berjejak kaki ke tempat aman.
/// Jejak kaki menyala satu per satu; anak menyentuh jejak yang menyala untuk maju.
///
/// TIDAK ADA KESALAHAN. Menyentuh jejak yang benar memajukan satu langkah.
/// Menyentuh tempat lain HANYA memunculkan arahan lembut — tidak pernah
/// mengurangi progres.
///   - Langkah benar dipuji secara lisan oleh dinosaurus (setiap pujiSetiapLangkah langkah).
///   - "Keluar jalur" TIDAK mengurangi langkah anak; hanya diarahkan kembali dengan
///     nada mengajak.
/// </summary>
public class IkutiPetugasManager : MonoBehaviour
{
    [Header("Jalur")]
    [Tooltip("Jejak kaki berurutan dari titik awal ke tempat aman. Urutan array = urutan langkah.")]
    public FootprintStep[] jejak;

    [Tooltip("Objek tujuan (tenda/posko). Diaktifkan setelah semua jejak dilewati.")]
    public GameObject tempatAman;

    [Header("Tampilan Jalur")]
    [Tooltip("Tampilkan hanya jejak yang sedang giliran. Layar jadi sederhana dan fokus — disarankan untuk ABK.")]
    public bool tampilkanSatuPerSatu = true;

    [Tooltip("Jika tampilkanSatuPerSatu mati, jejak yang belum giliran tetap terlihat dengan warna ini.")]
    public Color warnaJejakBelum = new Color(0.5f, 0.8f, 0.5f, 0.35f);
    public Color warnaJejakAktif = new Color(0.3f, 0.9f, 0.4f, 1f);
    public Color warnaJejakSelesai = new Color(0.45f, 0.7f, 0.5f, 0.6f);

    [Header("Dialog")]
    public DialogManager dialogManager;

    [Tooltip("Dimainkan sekali saat game dimulai.")]
    public DialogData dialogIntro;

    [Tooltip("Pujian setelah melangkah benar.")]
    public DialogData dialogBenar;

    [Tooltip("Arahan lembut saat sentuhan meleset dari jejak.")]
    public DialogData dialogKeluarJalur;

    [Tooltip("Mainkan pujian setiap berapa langkah. 1 = tiap langkah, 2 = selang-seling. Terlalu sering bisa mengganggu.")]
    public int pujiSetiapLangkah = 2;

    [Tooltip("Jeda minimal antar arahan 'keluar jalur' (detik), agar tidak bertubi-tubi saat anak menyentuh berkali-kali.")]
    public float jedaArahanKeluarJalur = 4f;

    [Header("Audio")]
    public AudioSource audioSource;

    [Tooltip("Bunyi lembut tiap melangkah.")]
    public AudioClip suaraLangkah;

    [Tooltip("Bunyi saat sampai di tempat aman.")]
    public AudioClip suaraSelesai;

    [Header("Events")]
    public UnityEvent OnLangkahBenar;
    public UnityEvent OnKeluarJalur;
    public UnityEvent OnSelesai;

    private int langkahSekarang;
    private bool selesai;
    private bool menungguDialog;
    private float waktuArahanTerakhir = -999f;

    void Start()
    {
        // Disabling the component also stops later calls from indexing an empty array.
        if (jejak == null || jejak.Length == 0)
        {
            Debug.LogError("[IkutiPetugasManager] Array 'jejak' masih kosong. Isi di Inspector.");
            enabled = false;
            return;
        }

        if (dialogManager != null)
        {
            // The listener clears menungguDialog; without a DialogManager that flag is never set,
            // so input is never blocked.
            dialogManager.onDialogComplete.AddListener(TandaiDialogSelesai);
        }

        // Objek tujuan disembunyikan dulu. Baru muncul setelah semua langkah dilewati.
        if (tempatAman != null)
        {
            tempatAman.SetActive(false);
        }

        for (int i = 0; i < jejak.Length; i++)
        {
            if (jejak[i] == null)
            {
                Debug.LogError("[IkutiPetugasManager] Elemen jejak ke-" + i + " kosong.");
                continue;
            }
            // The index registered here is what JejakDisentuh compares against, so array order
            // defines the step order.
            jejak[i].Daftarkan(this, i);
        }

        langkahSekarang = 0;
        selesai = false;
        SegarkanTampilanJalur();

        if (dialogIntro != null)
        {
            // The intro blocks footprint and off-path touches until the dialog reports completion.
            MainkanDialog(dialogIntro);
        }
    }

    void OnDestroy()
    {
        if (dialogManager != null)
        {
            // Removes the listener so the dialog manager does not call into a destroyed manager.
            dialogManager.onDialogComplete.RemoveListener(TandaiDialogSelesai);
        }
    }

    /// <summary>
    /// Dipanggil FootprintStep saat anak menyentuh jejak kaki yang menyala.
    /// Ini satu-satunya cara memajukan langkah. Jejak yang bukan gilirannya
    /// tidak memajukan apa pun.
    /// </summary>
    public void JejakDisentuh(FootprintStep langkah)
    {
        // Touches during a dialog are dropped rather than queued, so the child taps again once it
        // ends.
        if (selesai || menungguDialog)
        {
            return;
        }

        // Jejak yang belum aktif jarang lolos, tapi jika lolos kita tolak diam-diam.
        if (langkah == null || langkah.urutan != langkahSekarang)
        {
            return;
        }

        Bunyikan(suaraLangkah);
        langkahSekarang++;
        SegarkanTampilanJalur();

        OnLangkahBenar?.Invoke();

        // The last step skips praise and goes straight to the finish sequence.
        if (langkahSekarang >= jejak.Length)
        {
            StartCoroutine(SelesaikanJalur());
            return;
        }

        // Pujian tidak diulang di setiap langkah — bisa mengganggu saat langkah banyak.
        if (pujiSetiapLangkah > 0 && (langkahSekarang % pujiSetiapLangkah) == 0)
        {
            MainkanDialog(dialogBenar);
        }
    }

    /// <summary>
    /// Dipanggil saat anak menyentuh area di luar jalur.
    /// TIDAK memajukan atau mengurangi langkah — hanya memberi arahan lembut.
    /// </summary>
    public void KeluarJalurDisentuh()
    {
        if (selesai || menungguDialog)
        {
            return;
        }

        // Batasi agar tidak bertubi-tubi saat anak menekan berkali-kali di area luar.
        if (Time.time - waktuArahanTerakhir < jedaArahanKeluarJalur)
        {
            return;
        }
        waktuArahanTerakhir = Time.time;

        OnKeluarJalur?.Invoke();
        MainkanDialog(dialogKeluarJalur);
    }

    private IEnumerator SelesaikanJalur()
    {
        // Set first so taps arriving during the 0.4-second wait are rejected.
        selesai = true;
        Bunyikan(suaraSelesai);

        // Tempat aman langsung muncul; OnSelesai dipanggil setelah jeda singkat.
        if (tempatAman != null)
        {
            tempatAman.SetActive(true);
        }

        // OnSelesai fires 0.4 seconds after the goal appears; UlangiDariAwal cancels it through
        // StopAllCoroutines.
        yield return new WaitForSeconds(0.4f);

        OnSelesai?.Invoke();

        Debug.Log("[IkutiPetugasManager] Sampai di tempat aman.");
    }

    private void SegarkanTampilanJalur()
    {
        for (int i = 0; i < jejak.Length; i++)
        {
            if (jejak[i] == null) continue;

            // Every step's state comes from langkahSekarang alone, so this can be called again at
            // any point and gives the same result.
            if (i < langkahSekarang)
            {
                jejak[i].SetStatus(FootprintStep.Status.Selesai, warnaJejakSelesai, true);
            }
            else if (i == langkahSekarang)
            {
                jejak[i].SetStatus(FootprintStep.Status.Aktif, warnaJejakAktif, true);
            }
            else
            {
                // Jejak di depan disembunyikan bila tampilkanSatuPerSatu aktif; bila tidak, tampil redup.
                jejak[i].SetStatus(FootprintStep.Status.Belum, warnaJejakBelum, !tampilkanSatuPerSatu);
            }
        }
    }

    private void MainkanDialog(DialogData data)
    {
        if (dialogManager == null || data == null)
        {
            return;
        }
        // The block is lifted only by the onDialogComplete callback, so a dialog that never
        // completes leaves input blocked.
        menungguDialog = true;
        dialogManager.Play(data);
    }

    private void TandaiDialogSelesai()
    {
        menungguDialog = false;
    }

    private void Bunyikan(AudioClip klip)
    {
        if (audioSource != null && klip != null)
        {
            audioSource.PlayOneShot(klip);
        }
    }

    /// <summary>
    /// Menjalankan ulang permainan dari awal: langkah kembali ke nol,
    /// tempat aman disembunyikan lagi, dan jejak disegarkan.
    /// </summary>
    public void UlangiDariAwal()
    {
        // Stops any pending SelesaikanJalur so OnSelesai cannot fire after a restart.
        StopAllCoroutines();
        langkahSekarang = 0;
        selesai = false;
        // Clears the dialog block even if a dialog is still running.
        menungguDialog = false;
        waktuArahanTerakhir = -999f;
        if (tempatAman != null)
        {
            tempatAman.SetActive(false);
        }
        SegarkanTampilanJalur();
    }

    // Properti read-only untuk debug / progress singkat.
    public int LangkahSelesai { get { return langkahSekarang; } }
    public int TotalLangkah { get { return jejak == null ? 0 : jejak.Length; } }
    public bool SudahSelesai { get { return selesai; } }
}
