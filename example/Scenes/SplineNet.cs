// Scene "splinenet": three paths meet at one junction (a T); the joystick's push picks the branch. The goal is at
// the top of the upward branch, the downward one is a dead end.
using System.Collections.Generic;
using Telrotor.MiniGames.MazeSpline;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("splinenet")]
        static void SplineNet()
        {
            var canvas = Canvas();
            var game = new GameObject("MazeSplineNetwork").AddComponent<MazeSplineNetworkController>();
            game.segments = new List<UnityEngine.Splines.SplineContainer>
            {
                SplinePath("JalurKiri", canvas, new Vector2(-600, 0), Vector2.zero),
                SplinePath("JalurAtas", canvas, Vector2.zero, new Vector2(0, 350)),
                SplinePath("JalurBawah", canvas, Vector2.zero, new Vector2(0, -350)),
            };
            game.turnThreshold = 0.5f;
            game.goalMarker = Image("Tujuan", canvas, 0, 350, 80, 80, new Color(1f, 0.8f, 0.3f)).transform;
            game.character = Image("Karakter", canvas, 0, 0, 100, 100).transform;
            game.joystick = Joystick(canvas, -750, -350);
            var audio = game.gameObject.AddComponent<AudioSource>();
            var menang = Clip("menang");
            game.onReachGoal.AddListener(() => audio.PlayOneShot(menang));
        }
    }
}
