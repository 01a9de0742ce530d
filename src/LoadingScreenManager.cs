using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Lives across scene loads and shows a progress bar held for at least minimumLoadingTime.
/// </summary>
public class LoadingScreenManager : MonoBehaviour
{
    public static LoadingScreenManager Instance;

    [Header("UI References")]
    public GameObject loadingScreen;
    public Slider loadingSlider;
    
    [Header("Settings")]
    public float minimumLoadingTime = 2f;

    [Header("Startup Loading")]
    public bool loadOnStart = false;
    public string sceneToLoadOnStart;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Kept across loads so the coroutine, which runs on this object, survives its own
            // scene swap.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A copy arriving with a newly loaded scene removes itself; the first instance stays.
            Destroy(gameObject);
            return;
        }

        if (loadingScreen != null)
        {
            loadingScreen.SetActive(false);
        }
    }

    void Start()
    {
        if (loadOnStart && !string.IsNullOrEmpty(sceneToLoadOnStart))
        {
            LoadSceneByName(sceneToLoadOnStart);
        }
    }

    public void LoadSceneByName(string sceneName)
    {
        StartCoroutine(LoadSceneRoutine(sceneName));
    }

    public void LoadSceneByIndex(int sceneIndex)
    {
        StartCoroutine(LoadSceneRoutine(sceneIndex));
    }

    /// <summary>
    /// Accepts an int build index or a scene name string; any other type throws on the string cast.
    /// </summary>
    private IEnumerator LoadSceneRoutine(object sceneIdentifier)
    {
        // 1. Aktifkan Loading Screen
        if (loadingScreen != null)
        {
            loadingScreen.SetActive(true);
        }

        // Reset Slider
        if (loadingSlider != null)
        {
            loadingSlider.value = 0;
        }

        // 2. Mulai memuat Scene di Background
        AsyncOperation operation;
        if (sceneIdentifier is int)
        {
            operation = SceneManager.LoadSceneAsync((int)sceneIdentifier);
        }
        else
        {
            operation = SceneManager.LoadSceneAsync((string)sceneIdentifier);
        }

        if (operation == null)
        {
            Debug.LogError("Failed to load scene " + sceneIdentifier);
            yield break;
        }

        // Tahan perpindahan scene sampai waktu minimum tercapai
        operation.allowSceneActivation = false;

        float smoothProgress = 0f;
        float timeElapsed = 0f;

        while (!operation.isDone)
        {
            timeElapsed += Time.deltaTime;

            // Progress maksimal dari AsyncOperation itu sendiri secara internal adalah 0.9 (90%) saat hasil siap
            float actualProgress = Mathf.Clamp01(operation.progress / 0.9f);

            // Hitung progress berdasarkan waktu minimum yang diinginkan
            float timeProgress = Mathf.Clamp01(timeElapsed / minimumLoadingTime);

            // Progress yang ditunjukkan bar adalah yang paling lambat antara loading dan waktu
            // Jadi bar hanya akan 100% setelah waktu terpenuhi DAN scene telah siap
            actualProgress = Mathf.Min(actualProgress, timeProgress);

            // Jika ada Slider, perbarui tampilannya secara mulus
            smoothProgress = Mathf.MoveTowards(smoothProgress, actualProgress, Time.deltaTime * 2f);

            if (loadingSlider != null)
            {
                loadingSlider.value = Mathf.Clamp01(smoothProgress);
            }

            // Cek apakah load 0.9 DAN bar sudah 100%
            if (operation.progress >= 0.9f && smoothProgress >= 1f && timeElapsed >= minimumLoadingTime)
            {
                // Beri jeda sedikit setelah 100% (0.2 detik) biar lebih natural
                yield return new WaitForSeconds(0.2f);
                
                // After this the loop keeps running until isDone, which ends the routine.
                operation.allowSceneActivation = true;
            }
            else
            {
                // Lanjutkan loop
                yield return null;
            }
        }

        // Matikan loading screen setelah scene selesai dimuat
        if (loadingScreen != null)
        {
            loadingScreen.SetActive(false);
        }
    }
}
