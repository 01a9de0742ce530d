// Shared start for the scene tests: the stand-in's world is one static world, so tests run one at a time.
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public abstract class SceneTest
    {
        protected SceneTest()
        {
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs-" + System.Guid.NewGuid() + ".txt");
            Random.InitState(1);
        }

        /// <summary>Loads the scene as the example does.</summary>
        protected static void Load(string scene) => Assert.True(Runner.Start(scene));

        /// <summary>Runs a command and returns what it printed.</summary>
        protected static string Run(string command) => Runner.Run(command);

        /// <summary>The show line of the object with that show name, without its indentation.</summary>
        protected static string Line(string label) =>
            Runner.Show().Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(label + " @"));

        protected static T Get<T>(string label) => Runner.Find(label).GetComponent<T>();
    }
}
