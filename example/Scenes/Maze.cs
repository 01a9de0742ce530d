// Scene "maze": draw a path from each start to its goal; straight drags from a start to the goal beside it are
// clear, the diagonal from B to A crosses both walls. Lives, walls and the three popups.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("maze")]
        static void Maze()
        {
            var canvas = Canvas();
            var lines = Stretch("Lines", canvas).transform;
            var manager = new GameObject("MazeGameManager").AddComponent<MazeGameManager>();
            manager.totalTargets = 2;
            manager.maxLives = 3;
            manager.popupParent = canvas;
            manager.correctPrefab = Popup("PopUpBenar", "Hebat! Semua benar!");
            manager.tryAgainPrefab = Popup("PopUpSalah", "Coba lagi!");
            manager.losePrefab = Popup("PopUpLose", "Kamu kalah!");
            var audio = manager.gameObject.AddComponent<AudioSource>();
            AudioClip next = Clip("lanjut"), win = Clip("menang"), again = Clip("coba_lagi"), lose = Clip("kalah");
            manager.OnOneCorrect.AddListener(() => audio.PlayOneShot(next));
            manager.OnAllCorrect.AddListener(() => audio.PlayOneShot(win));
            manager.OnIncorrect.AddListener(() => audio.PlayOneShot(again));
            manager.OnGameOver.AddListener(() => audio.PlayOneShot(lose));

            var linePrefab = Prefab(Ui("MazeLine", null));
            linePrefab.AddComponent<UIMazeLine>();
            foreach (var (id, y) in new[] { ("A", 200f), ("B", -200f) })
            {
                var drawer = Image("Start" + id, canvas, -700, y, 120, 120).gameObject.AddComponent<MazeDrawer>();
                drawer.activityId = id;
                drawer.linePrefab = linePrefab;
                drawer.lineContainer = lines;
                Image("Goal" + id, canvas, 700, y, 120, 120).gameObject.AddComponent<MazeGoal>().goalId = id;
            }
            Image("Wall1", canvas, -350, -100, 160, 120, new Color(0.5f, 0.5f, 0.5f)).gameObject.AddComponent<MazeCollision>();
            Image("Wall2", canvas, 350, 100, 160, 120, new Color(0.5f, 0.5f, 0.5f)).gameObject.AddComponent<MazeCollision>();
            Button("RestartButton", canvas, 800, -450, manager.RestartGame, "Ulangi");

            Runner.AddDescriber(go =>
                go.GetComponent<MazeGameManager>() is MazeGameManager m ? $"lives={m.GetCurrentLives()}/{m.GetMaxLives()}"
                : go.GetComponent<MazeDrawer>() is MazeDrawer d && d.isLocked ? "locked" : null);
        }

        /// <summary>A popup panel with its text, kept as a prefab for the manager to show.</summary>
        static GameObject Popup(string name, string text)
        {
            var panel = Image(name, null, 0, 0, 500, 260, new Color(1f, 1f, 0.8f));
            Tmp("Text", panel.transform, 0, 0, text, 460, 200);
            return Prefab(panel.gameObject);
        }
    }
}
