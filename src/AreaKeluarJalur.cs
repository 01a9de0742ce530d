using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Pasang pada objek di LUAR jalur (di luar setiap jejak kaki): rumput, pagar, atau
/// seluruh permukaan permainan. Saat anak menyentuh area ini, petugas memberi arahan lembut
/// agar kembali ke jejak kaki yang menyala.
///
/// Objek ini perlu memiliki komponen grafis (mis. Image dengan Raycast Target aktif) agar
/// bisa menerima sentuhan. Tanpa itu, OnPointerClick tidak akan pernah terpanggil.
///
/// Area ini tidak mengubah progres jalur: anak tetap mencoba mendarat di jejak yang
/// menyala. Dinosaurus hanya memberi ajakan verbal.
/// </summary>
public class AreaKeluarJalur : MonoBehaviour, IPointerClickHandler
{
    [Tooltip("Manager Game 4. Bila dikosongkan, dicari otomatis di scene saat Start.")]
    public IkutiPetugasManager manager;

    void Start()
    {
        if (manager == null)
        {
            // Takes the first manager found, so a scene with several managers may bind to the
            // wrong one.
            manager = FindFirstObjectByType<IkutiPetugasManager>();
        }
        if (manager == null)
        {
            Debug.LogWarning("[AreaKeluarJalur] IkutiPetugasManager tidak ditemukan di scene.");
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A missing manager makes the touch a silent no-op rather than an error.
        if (manager != null)
        {
            // Progress is never changed here; the manager only plays a throttled hint.
            manager.KeluarJalurDisentuh();
        }
    }
}
