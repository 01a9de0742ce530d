// Scene "MainMenu": music across scenes and its mute under the options popup, default preferences, an animated
// play button with its level popup, a colour swap, a label and sound button, reset and reload, quit.
using System.Linq;
using Ricimi;
using Telrotor.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("MainMenu")]
        static void MainMenu()
        {
            Runner.AddDescriber(AnimatorWords);
            new GameObject("InitialPlayerPrefs").AddComponent<InitialPlayerPrefs>();
            var music = new GameObject("BackgroundMusic").AddComponent<BackgroundMusic>();
            // The AudioSource is fetched, not added, so BackgroundMusic's object must already have
            // one at this point.
            var source = music.GetComponent<AudioSource>();
            source.clip = Clip("musik", 60);
            LoadingManager(false);

            var canvas = Canvas();
            Tmp("Title", canvas, 0, 420, "Menu Utama", 600);

            // Built without a parent and kept as a prefab; the opener makes a copy when the button
            // is pressed.
            var playPopup = Image("PlayPopup", null, 0, 0, 800, 500, new Color(1f, 0.9f, 0.6f));
            Tmp("LevelText", playPopup.transform, 0, 150, "Level 1");
            var stars = playPopup.gameObject.AddComponent<PlayPopup>();
            // Three stars at x -200, 0 and 200, named Star1 to Star3.
            stars.stars = new[] { -200, 0, 200 }.Select((x, i) => Image("Star" + (i + 1), playPopup.transform, x, 0, 120, 120, new Color(1f, 0.85f, 0.2f)).gameObject).ToArray();
            var play = AnimatedButton("PlayButton", canvas, 0, 200, "Main");
            var opener = play.gameObject.AddComponent<PlayPopupOpener>();
            opener.popupPrefab = Prefab(playPopup.gameObject);
            opener.starsObtained = 2;
            play.onClick.AddListener(opener.OpenPopup);
            // Same OpenPopup as PlayButton, but the button is not interactable.
            var locked = AnimatedButton("LockedButton", canvas, 0, 60, "Terkunci");
            locked.interactable = false;
            locked.onClick.AddListener(opener.OpenPopup);

            var options = Image("OptionsPopup", null, 0, 0, 700, 400, new Color(0.8f, 0.9f, 1f));
            Tmp("OptionsText", options.transform, 0, 120, "Pengaturan");
            // MuteBackgroundMusic sits on the options prefab, so it exists only in an open copy of
            // the popup.
            options.gameObject.AddComponent<MuteBackgroundMusic>();
            var optionsButton = Button("OptionsButton", canvas, -300, -100, null, "Pengaturan", 220);
            var popupOpener = optionsButton.gameObject.AddComponent<PopupOpener>();
            popupOpener.popupPrefab = Prefab(options.gameObject);
            optionsButton.onClick.AddListener(popupOpener.OpenPopup);

            var swap = Button("SoundButton", canvas, 300, -100, null, "Suara").gameObject.AddComponent<ColorSwapper>();
            swap.enabledColor = new Color(0.4f, 0.8f, 0.4f);
            swap.disabledColor = new Color(0.5f, 0.5f, 0.5f);
            // The image starts in enabledColor, one of the swapper's two colours.
            swap.GetComponent<Image>().color = swap.enabledColor;
            swap.GetComponent<Button>().onClick.AddListener(swap.SwapColor);

            // The label starts empty; ButtonSoundTMP writes to it through displayText.
            var cat = Button("Kucing", canvas, 0, -100, null, "");
            var sound = cat.gameObject.AddComponent<ButtonSoundTMP>();
            // Finds the label that Button created as a child.
            sound.displayText = cat.GetComponentInChildren<TMPro.TMP_Text>();
            sound.audioSource = cat.gameObject.AddComponent<AudioSource>();
            sound.audioSource.clip = Clip("kucing");
            cat.onClick.AddListener(sound.OnButtonClick);

            var resetter = new GameObject("GameResetter").AddComponent<GameResetter>();
            Button("ResetButton", canvas, -300, -300, resetter.ResetEverything, "Reset");
            Button("ReloadButton", canvas, 0, -300, resetter.ReloadCurrentScene, "Muat Ulang", 220);
            var quit = new GameObject("QuitGameHandler").AddComponent<QuitGameHandler>();
            Button("QuitButton", canvas, 300, -300, quit.Quit, "Keluar");
        }

        /// <summary>An AnimatedButton on an Image with an Animator and a label.</summary>
        static AnimatedButton AnimatedButton(string name, Transform parent, float x, float y, string label)
        {
            var img = Image(name, parent, x, y, 300, 100, new Color(0.3f, 0.6f, 1f));
            Tmp("Label", img.transform, 0, 0, label, 300, 100);
            // The Animator is added before AnimatedButton, on the same object.
            img.gameObject.AddComponent<Animator>();
            return img.gameObject.AddComponent<AnimatedButton>();
        }

        static string AnimatorWords(GameObject go)
        {
            var words = "";
            var b = go.GetComponent<AnimatedButton>();
            // Returns "" when there is nothing to say, and show skips empty words; words are
            // joined by a space.
            if (b != null && !b.interactable) words = "interactable=off";
            var a = go.GetComponent<Animator>();
            if (a != null && a.triggers.Count > 0) words += (words.Length > 0 ? " " : "") + "triggers=" + string.Join(",", a.triggers);
            return words;
        }
    }
}
