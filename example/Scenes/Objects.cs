// Scene "objects": step through objects one at a time, looping (GameObjectManager) or not (SequentialObjectActivator).
using System.Linq;
using Telrotor.Utilities;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("objects")]
        static void Objects()
        {
            var canvas = Canvas();
            var manager = Ui("Manager", canvas, -400, 0, 600, 600).AddComponent<GameObjectManager>();
            foreach (var n in new[] { "Apel", "Bola", "Cangkir" })
                manager.objects.Add(Tmp(n, manager.transform, 0, 0, n).gameObject);
            Button("ManagerNext", canvas, -300, -300, manager.Next, "Next");
            Button("ManagerPrev", canvas, -500, -300, manager.Prev, "Prev");

            var activator = Ui("Activator", canvas, 400, 0, 600, 600).AddComponent<SequentialObjectActivator>();
            activator.objects = new[] { "Gajah", "Harimau", "Ikan" }
                .Select(n => Tmp(n, activator.transform, 0, 0, n).gameObject).ToArray();
            Button("ActivatorNext", canvas, 500, -300, activator.Next, "Next");
            Button("ActivatorPrevious", canvas, 300, -300, activator.Previous, "Previous");
        }
    }
}
