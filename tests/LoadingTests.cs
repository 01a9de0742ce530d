/*
 * Checks the loading scene, where the slider fills over a minimum time before MainMenu loads. It
 * also checks that LoadingScreenManager calls made from the menu load scenes through the loading
 * screen and report unknown names.
 */
using System.Linq;
using Example;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LoadingTests : SceneTest
    {
        [Fact]
        public void BarIsHeldForTheMinimumTimeThenTheMenuLoads()
        {
            Load("loading");
            Run("wait 1");
            // After 1 s the bar is about half full.
            Assert.InRange(Get<Slider>("LoadingSlider").value, 0.4f, 0.6f);
            // The bar is full at the end of the next 1.1 s, but the scene still has not changed;
            // the change follows within 0.5 s.
            Assert.DoesNotContain("[scene]", Run("wait 1.1"));
            Assert.Equal(1f, Get<Slider>("LoadingSlider").value);
            Assert.Contains("[scene] MainMenu", Run("wait 0.5"));
            Assert.Null(Line("LoadingScreen"));
            // After the switch exactly one manager object remains, it is the static Instance, and
            // its loadOnStart is still set.
            var managers = Runner.Listing().Where(e => e.go.GetComponent<LoadingScreenManager>() != null).ToList();
            Assert.Single(managers);
            Assert.Same(LoadingScreenManager.Instance, managers[0].go.GetComponent<LoadingScreenManager>());
            Assert.True(LoadingScreenManager.Instance.loadOnStart);
        }

        [Fact]
        public void MenuLoadsByNameOrIndexThroughTheScreenAndReportsAnUnknownName()
        {
            Load("MainMenu");
            Run("call LoadingScreenManager LoadSceneByName video");
            Assert.NotNull(Line("LoadingScreen"));
            // Loading by name shows LoadingScreen, and the switch happens between 2 and 2.5 s
            // later.
            Assert.DoesNotContain("[scene]", Run("wait 2"));
            Assert.Contains("[scene] video", Run("wait 0.5"));
            // Index 1 is expected to lead back to MainMenu.
            Run("call LoadingScreenManager LoadSceneByIndex 1");
            Assert.Contains("[scene] MainMenu", Run("wait 2.5"));
            // An unknown name logs the error at once.
            Assert.Contains("[error] Failed to load scene nowhere", Run("call LoadingScreenManager LoadSceneByName nowhere"));
        }
    }
}
