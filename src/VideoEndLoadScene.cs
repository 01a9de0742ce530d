/*
 * When the video player reaches its end point, loads nextSceneName; if no player is assigned, it
 * uses the VideoPlayer on this object.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class VideoEndLoadScene : MonoBehaviour
{
    [Header("References")]
    public VideoPlayer videoPlayer;

    [Header("Scene")]
    public string nextSceneName = "MainMenu";

    private void Start()
    {
        if (videoPlayer == null)
        {
            videoPlayer = GetComponent<VideoPlayer>();
        }

        // daftarkan event video selesai
        videoPlayer.loopPointReached += OnVideoFinished;
    }

    void OnVideoFinished(VideoPlayer vp)
    {
        SceneManager.LoadScene(nextSceneName);
    }

    private void OnDestroy()
    {
        if (videoPlayer != null)
        {
            // Unsubscribing stops the player from calling back into this component after it is
            // destroyed.
            videoPlayer.loopPointReached -= OnVideoFinished;
        }
    }
}
