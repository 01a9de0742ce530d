/*
 * Exercises the main menu scene. It covers background music across reloads and under the options
 * popup, the PlayerPrefs music_on and sound_on keys, the press delay on buttons and popup
 * creation. It also covers the colour swap, sound labels, reset, reload and quit. Runner.Show
 * prints a PlayerPrefs line, which tests match to see which keys are stored.
 */
using System.IO;
using System.Linq;
using Example;
using Ricimi;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MainMenuTests : SceneTest
    {
        [Fact]
        public void MusicPlaysOnceAcrossLoadsAndFadesUnderTheOptionsPopup()
        {
            Load("MainMenu");
            // With nothing saved, both music_on and sound_on read as 1.
            Assert.Contains("PlayerPrefs: music_on=1 sound_on=1", Runner.Show());
            Get<BackgroundMusic>("BackgroundMusic").SetVolume(0.5f);
            Run("click OptionsButton");
            // After 0.6 s with the options popup open, the music still plays at volume 0.
            Run("wait 0.6");
            Assert.NotNull(Line("OptionsPopup(Clone)"));
            Assert.EndsWith("playing volume=0", Line("BackgroundMusic"));
            // Reload closes the popup and keeps one BackgroundMusic object. 0.6 s after the new
            // scene, the volume is back to the 0.5 set earlier, and played has one entry, so the
            // track did not start again.
            Run("click ReloadButton");
            Assert.Null(Line("OptionsPopup(Clone)"));
            Assert.Null(Line("BackgroundMusic#2"));
            Run("wait 0.6");
            Assert.EndsWith("playing volume=0.5", Line("BackgroundMusic"));
            Assert.Single(Get<AudioSource>("BackgroundMusic").played);
        }

        [Fact]
        public void SavedChoiceIsKeptAndMusicOffStaysSilent()
        {
            // music_on saved as 0 before Load must survive startup and keep the music from
            // playing.
            PlayerPrefs.SetInt("music_on", 0);
            PlayerPrefs.Save();
            Load("MainMenu");
            Assert.Contains("PlayerPrefs: music_on=0 sound_on=1", Runner.Show());
            Assert.False(Get<AudioSource>("BackgroundMusic").isPlaying);
        }

        [Fact]
        public void PressTriggersThenClicksAfterADelayUnlessNotInteractable()
        {
            Load("MainMenu");
            // LockedButton is not interactable, so the click records no trigger even after 0.2 s.
            Run("click LockedButton");
            Run("wait 0.2");
            Assert.DoesNotContain("triggers", Line("LockedButton"));
            // PlayButton records the Pressed trigger at once but opens PlayPopup only after a
            // delay of at most 0.1 s.
            Run("click PlayButton");
            Assert.Contains("triggers=Pressed", Line("PlayButton"));
            Assert.Null(Line("PlayPopup(Clone)"));
            Run("wait 0.1");
            Assert.NotNull(Line("PlayPopup(Clone)"));
        }

        [Fact]
        public void PopupOpensOnceUnderTheCanvasAtFullSizeWithItsStars()
        {
            Load("MainMenu");
            // Calling OpenPopup directly makes exactly one clone, parented to Canvas, at scale
            // one.
            Run("call PlayButton OpenPopup");
            var popups = Runner.Listing().Where(e => e.go.name == "PlayPopup(Clone)").ToList();
            Assert.Single(popups);
            Assert.Equal("Canvas", popups[0].go.transform.parent.name);
            Assert.Equal(Vector3.one, popups[0].go.transform.localScale);
            Assert.NotNull(Line("Star2"));
            Assert.Null(Line("Star3"));
        }

        [Fact]
        public void ColourSwapsToDisabledFirstThenBack()
        {
            Load("MainMenu");
            // The first click shows the grey of the disabled state; the second shows the green
            // again.
            Run("click SoundButton");
            Assert.Contains("color=#808080FF", Line("SoundButton"));
            Run("click SoundButton");
            Assert.Contains("color=#66CC66FF", Line("SoundButton"));
        }

        [Fact]
        public void LabelShowsTheNameAndAClickPlaysTheSound()
        {
            Load("MainMenu");
            // displayText shows the object's name, and a click plays the kucing sound.
            Assert.Equal("Kucing", Get<ButtonSoundTMP>("Kucing").displayText.text);
            Assert.Contains("[sound] kucing (Kucing)", Run("click Kucing"));
        }

        [Fact]
        public void ResetDeletesAndSavesPrefsButReloadKeepsThem()
        {
            Load("MainMenu");
            // These prefs are set after Load and not saved.
            PlayerPrefs.SetInt("music_on", 0);
            PlayerPrefs.SetInt("level", 3);
            // Reload keeps the values, including the extra level key.
            Assert.Contains("[scene] MainMenu", Run("click ReloadButton"));
            Assert.Contains("PlayerPrefs: level=3 music_on=0 sound_on=1", Runner.Show());
            // Reset removes every key, after which the load shows only the defaults of 1. The
            // prefs file is empty, so the deletion was saved before the defaults were set again.
            Assert.Contains("[scene] MainMenu", Run("click ResetButton"));
            Assert.Contains("PlayerPrefs: music_on=1 sound_on=1\n", Runner.Show());
            Assert.Equal("", File.ReadAllText(PlayerPrefs.FilePath));
        }

        [Fact]
        public void QuitLogsAndEndsTheRun()
        {
            Load("MainMenu");
            // Quitting logs its message before the quit marker and sets Host.QuitRequested.
            Assert.Contains("[log] [QuitGameHandler] Quitting application...\n[quit]", Run("click QuitButton"));
            Assert.True(Host.QuitRequested);
        }
    }
}
