using UnityEngine;
using UnityEngine.Events;
using TMPro;

namespace Telrotor.MiniGames.FloodCleanup
{
    /// <summary>
    /// Order controller untuk mode multiplayer Flood Cleanup: memilih jumlah
    /// pemain (1–4), lalu menampilkan N minigame secara bersamaan di panel tetap
    /// sebanyak slot yang disiapkan (1, 2, 3 berdampingan, atau 4 berupa 2x2).
    ///
    /// Setiap slot memakai prefab FloodCleanupController yang sama (tanpa
    /// duplikasi logika). Saat semua pemain yang ikut selesai bermain, manager
    /// menunjukkan layar hasil yang berisi skor tiap pemain.
    /// </summary>
    public class MultiplayerFloodManager : MonoBehaviour
    {
        [Header("Panel Pemain")]
        [Tooltip("Container tiap pemain, urut dari Pemain 1.")]
        public RectTransform[] panelPemain = new RectTransform[4];

        [Tooltip("Controller di dalam tiap panel. Urutannya harus sama dengan daftar di atas.")]
        public FloodCleanupController[] pemain = new FloodCleanupController[4];

        [Header("Layar")]
        public GameObject panelPilihJumlah;
        public GameObject panelHasil;

        [Header("Isi Layar Hasil")]
        [Tooltip("Satu baris hasil per pemain, urut. Baris pemain yang tidak ikut akan disembunyikan.")]
        public GameObject[] barisHasil = new GameObject[4];
        public TextMeshProUGUI[] teksSkorHasil = new TextMeshProUGUI[4];

        [Header("Tata Letak")]
        [Tooltip("Jarak antar panel dalam piksel, supaya area tiap anak terlihat terpisah.")]
        public float jarakPanel = 10f;

        [Header("Events")]
        public UnityEvent onSemuaSelesai;

        private int jumlahMain;
        private int selesai;
        private bool sedangMain;

        /// <summary>Jumlah pemain yang sedang bermain pada ronde saat ini.</summary>
        public int JumlahMain => jumlahMain;

        private void Start()
        {
            SembunyikanSemuaPanel();
            if (panelHasil != null) panelHasil.SetActive(false);
            // Tampilkan layar pemilihan jumlah pemain di awal.
            if (panelPilihJumlah != null) panelPilihJumlah.SetActive(true);
        }

        // Tombol di layar pemilihan jumlah pemain dapat dihubungkan
        // langsung tanpa parameter (Mulai1Pemain/Mulai2Pemain/...), atau
        // langsung memanggil Mulai dengan Dynamic int.
        public void Mulai1Pemain() { Mulai(1); }
        public void Mulai2Pemain() { Mulai(2); }
        public void Mulai3Pemain() { Mulai(3); }
        public void Mulai4Pemain() { Mulai(4); }

        /// <summary>
        /// Mulai ronde dengan jumlah pemain tertentu. Panel yang tidak ikut
        /// akan dinonaktifkan supaya tidak berjalan sama sekali.
        /// </summary>
        public void Mulai(int jumlah)
        {
            // A second press while a round runs is ignored, so the finished count cannot be reset
            // mid-round.
            if (sedangMain) return;

            // Clamping to the panel array length means a request of 0 or 7 becomes 1 or 4 (with
            // four slots); every later loop relies on jumlahMain never exceeding that length.
            jumlahMain = Mathf.Clamp(jumlah, 1, panelPemain.Length);
            selesai = 0;
            sedangMain = true;

            if (panelPilihJumlah != null) panelPilihJumlah.SetActive(false);
            if (panelHasil != null) panelHasil.SetActive(false);

            AturTataLetak(jumlahMain);

            for (int i = 0; i < panelPemain.Length; i++)
            {
                bool ikut = i < jumlahMain;

                // The pemain array is indexed with the same i as panelPemain, so it must be at
                // least as long as panelPemain or this throws.
                if (pemain[i] != null)
                {
                    // Lepas dulu untuk mencegah listener tertinggal dari ronde
                    // sebelumnya jika Mulai dipanggil berulang kali.
                    pemain[i].onWin.RemoveListener(PemainSelesai);
                    pemain[i].onLose.RemoveListener(PemainSelesai);

                    if (ikut)
                    {
                        // Win and lose both count as finishing; a player who fires both, or fires
                        // one twice, is counted twice toward selesai.
                        pemain[i].onWin.AddListener(PemainSelesai);
                        pemain[i].onLose.AddListener(PemainSelesai);
                    }
                }

                if (panelPemain[i] != null)
                {
                    panelPemain[i].gameObject.SetActive(ikut);
                }
                if (ikut && pemain[i] != null) pemain[i].StartGame();
            }
        }

        /// <summary>
        /// Mengatur posisi tiap panel pemain. Untuk 2, 3, dan 4 pemain,
        /// ukurannya dibagi sama rata sesuai grid yang dipakai.
        /// </summary>
        private void AturTataLetak(int jumlah)
        {
            for (int i = 0; i < panelPemain.Length; i++)
            {
                var panel = panelPemain[i];
                if (panel == null) continue;

                Vector2 anchorMin, anchorMax;
                switch (jumlah)
                {
                    case 1:
                        anchorMin = Vector2.zero;
                        anchorMax = Vector2.one;
                        break;
                    case 2:
                        // 2 pemain: bagi layar menjadi dua kolom (kiri-kanan),
                        // masing-masing setinggi layar penuh.
                        anchorMin = new Vector2(i * 0.5f, 0f);
                        anchorMax = new Vector2((i + 1) * 0.5f, 1f);
                        break;
                    case 3:
                        // 3 pemain: tiga kolom berdampingan, masing-masing 1/3 lebar.
                        anchorMin = new Vector2(i / 3f, 0f);
                        anchorMax = new Vector2((i + 1) / 3f, 1f);
                        break;
                    // Four players use a 2x2 grid filled row by row from the top: i=0 top-left, 1
                    // top-right, 2 bottom-left, 3 bottom-right. Any count above 3 lands here.
                    default:
                        int col4 = i % 2;
                        int row4 = i / 2;
                        // Example for i=3: col4=1, row4=1, so anchors run from (0.5, 0) to (1,
                        // 0.5), the bottom-right quarter.
                        anchorMin = new Vector2(col4 * 0.5f, 0.5f - row4 * 0.5f);
                        anchorMax = new Vector2((col4 + 1) * 0.5f, 1f - row4 * 0.5f);
                        break;
                }

                panel.anchorMin = anchorMin;
                panel.anchorMax = anchorMax;
                panel.pivot = new Vector2(0.5f, 0.5f);

                // Jarak tetap per piksel agar panel yang berdekatan tidak
                // saling menempel (meski ukurannya proporsional).
                float setengahJarak = jarakPanel * 0.5f;
                panel.offsetMin = new Vector2(setengahJarak, setengahJarak);
                panel.offsetMax = new Vector2(-setengahJarak, -setengahJarak);

                panel.localScale = Vector3.one;
            }
        }

        private void PemainSelesai()
        {
            // Ignores finish events that arrive after the round has ended or before one starts.
            if (!sedangMain) return;
            selesai++;
            if (selesai >= jumlahMain)
            {
                // Cleared before the delayed results appear, so Mulai can be called again during
                // the 1.2 s wait.
                sedangMain = false;
                StartCoroutine(TampilkanHasil());
            }
        }

        private System.Collections.IEnumerator TampilkanHasil()
        {
            // Beri jeda singkat agar pemain bisa melihat state akhir terakhir.
            yield return new WaitForSeconds(1.2f);

            for (int i = 0; i < barisHasil.Length; i++)
            {
                bool tampil = i < jumlahMain;
                if (barisHasil[i] != null) barisHasil[i].SetActive(tampil);

                // teksSkorHasil and pemain are indexed with the barisHasil index, so both must be
                // at least as long as barisHasil.
                if (tampil && teksSkorHasil[i] != null && pemain[i] != null)
                {
                    teksSkorHasil[i].text = pemain[i].Score.ToString();
                }
            }

            SembunyikanSemuaPanel();
            if (panelHasil != null) panelHasil.SetActive(true);
            onSemuaSelesai.Invoke();
        }

        /// <summary>Kembali ke layar pemilihan jumlah pemain untuk ronde baru.</summary>
        public void MainLagi()
        {
            // Listeners from the last round stay attached here; they are only removed on the next
            // Mulai.
            sedangMain = false;
            jumlahMain = 0;
            selesai = 0;

            SembunyikanSemuaPanel();
            if (panelHasil != null) panelHasil.SetActive(false);
            if (panelPilihJumlah != null) panelPilihJumlah.SetActive(true);
        }

        private void SembunyikanSemuaPanel()
        {
            for (int i = 0; i < panelPemain.Length; i++)
            {
                if (panelPemain[i] != null) panelPemain[i].gameObject.SetActive(false);
            }
        }
    }
}
