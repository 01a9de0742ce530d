using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Satu jejak kaki (stepping stone) dalam jalur Game 4.
/// Pasang komponen ini pada objek yang sama dengan Image jejak kaki.
///
/// Status diatur oleh IkutiPetugasManager. Objek ini cukup menjalankan perintah:
///   - Belum   : warna "belum", tidak bisa disentuh.
///   - Aktif   : terang dan berdenyut pelan, bisa disentuh (ini giliran anak).
///   - Selesai : warna selesai, tidak bisa disentuh lagi.
///
/// Denyut memakai skala lokal dan dimainkan pelan (tanpa kedip), supaya tidak
/// mengagetkan anak. Bila kuatDenyut = 0, denyut dimatikan.
///
/// Perubahan status memakai warna + ukuran, BUKAN kedip saja.
/// </summary>
[RequireComponent(typeof(Image))]
public class FootprintStep : MonoBehaviour, IPointerClickHandler
{
    public enum Status { Belum, Aktif, Selesai }

    [Header("Status")]
    [Tooltip("Diatur otomatis oleh IkutiPetugasManager. Hanya untuk dilihat saat debug.")]
    [SerializeField] private Status status = Status.Belum;

    [Header("Denyut saat aktif")]
    [Tooltip("Seberapa besar jejak membesar-mengecil saat menjadi giliran. 0 = tidak berdenyut.")]
    public float kuatDenyut = 0.12f;
    [Tooltip("Kecepatan denyut. Sengaja pelan agar tenang dan tidak mengagetkan.")]
    public float kecepatanDenyut = 2.0f;

    [HideInInspector] public int urutan = -1;

    private IkutiPetugasManager manager;
    private Image gambar;
    private Vector3 skalaAwal;

    public Status StatusSekarang { get { return status; } }

    void Awake()
    {
        gambar = GetComponent<Image>();
        // The scale at Awake is the base for the pulse and for resets, so scale changes made
        // afterwards are overwritten.
        skalaAwal = transform.localScale;
    }

    void Update()
    {
        if (status != Status.Aktif || kuatDenyut <= 0f)
        {
            return;
        }
        // With the defaults the scale swings between 0.88 and 1.12 of the base, about one cycle
        // every 3.1 seconds.
        float skala = 1f + Mathf.Sin(Time.time * kecepatanDenyut) * kuatDenyut;
        transform.localScale = skalaAwal * skala;
    }

    /// <summary>
    /// Dipanggil manager saat jalur dibangun, agar jejak tahu siapa pemiliknya
    /// dan nomor urutannya.
    /// </summary>
    public void Daftarkan(IkutiPetugasManager pemilik, int nomorUrut)
    {
        manager = pemilik;
        urutan = nomorUrut;
    }

    /// <summary>
    /// Menetapkan status + warna + visibilitas.
    /// </summary>
    public void SetStatus(Status baru, Color warna, bool terlihat)
    {
        // A step saved inactive has not run Awake yet, so its image and base scale are read here.
        if (gambar == null) Awake();
        status = baru;
        if (gambar != null)
        {
            gambar.color = warna;
            // Only the active step catches raycasts, so touches on other steps fall through to
            // whatever lies behind them.
            gambar.raycastTarget = (baru == Status.Aktif);
        }
        if (status != Status.Aktif)
        {
            // Resets the size so a step that stops being active does not stay frozen mid-pulse.
            transform.localScale = skalaAwal;
        }
        // Hiding the object also stops its Update, so a hidden step never pulses.
        gameObject.SetActive(terlihat);
    }

    /// <summary>
    /// Dipanggil saat jejak ditekan. Hanya yang berstatus Aktif yang diteruskan.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (manager == null)
        {
            return;
        }
        // Second guard on top of raycastTarget, because a click can still reach a step whose
        // status changed in the same frame.
        if (status != Status.Aktif)
        {
            return;
        }
        manager.JejakDisentuh(this);
    }
}
