// Scene "spline": move the character with the arrow keys along one L-shaped path to its end; a button resets it.
using System.Linq;
using Telrotor.MiniGames.MazeSpline;
using UnityEngine;
using UnityEngine.Splines;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("spline")]
        static void SplineScene()
        {
            var canvas = Canvas();
            var game = new GameObject("MazeSpline").AddComponent<MazeSplineController>();
            game.splineContainer = SplinePath("Jalur", canvas, new Vector2(-500, -200), new Vector2(300, -200), new Vector2(300, 300));
            game.character = Image("Karakter", canvas, 0, 0, 100, 100).transform;
            game.startDistance = 100;
            var audio = game.gameObject.AddComponent<AudioSource>();
            var menang = Clip("menang");
            game.onReachGoal.AddListener(() => audio.PlayOneShot(menang));
            Button("Ulang", canvas, 700, -400, game.ResetToStart, "Ulang");
        }

        /// <summary>
        /// A SplineContainer on a UI object at the parent's centre, its knots at these points from there; show
        /// prints each path's knots as screen points.
        /// </summary>
        public static SplineContainer SplinePath(string name, Transform parent, params Vector2[] knots)
        {
            var path = Ui(name, parent, 0, 0, 0, 0).AddComponent<SplineContainer>();
            foreach (var k in knots) path.Spline.Add(new BezierKnot((Vector3)k));
            Runner.AddDescriber(DescribePath);
            return path;
        }

        static string DescribePath(GameObject go) =>
            go.GetComponent<SplineContainer>() is SplineContainer sc
                ? "path=" + string.Join("-", sc.Spline.Knots.Select(k => (Vector2)go.transform.TransformPoint(k.Position)).Select(p => $"{p.x:0},{p.y:0}"))
                : null;
    }
}
