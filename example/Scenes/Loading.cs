// Scene "loading": the first scene. The loading screen with its held progress bar, then the menu.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("loading")]
        static void Loading() => LoadingManager(true);

        /// <summary>
        /// The LoadingScreenManager on its own canvas with a hidden loading screen and its bar. The menu holds a
        /// copy too, so that it can load scenes when started by itself; arriving after the first, it removes itself.
        /// </summary>
        static LoadingScreenManager LoadingManager(bool loadOnStart)
        {
            var manager = Canvas("LoadingScreenManager").gameObject.AddComponent<LoadingScreenManager>();
            var screen = Image("LoadingScreen", manager.transform, 0, 0, 1920, 1080, new Color(0.1f, 0.1f, 0.2f));
            Tmp("LoadingText", screen.transform, 0, 60, "Memuat...");
            manager.loadingScreen = screen.gameObject;
            manager.loadingSlider = Slider("LoadingSlider", screen.transform, 0, -40, 800, 40);
            manager.minimumLoadingTime = 2f;
            manager.loadOnStart = loadOnStart;
            manager.sceneToLoadOnStart = "MainMenu";
            return manager;
        }
    }
}
