// Scene "matching": draw lines from the terms (top row, in order) to their definitions (bottom row, shuffled).
using System.Linq;
using Telrotor.MiniGames.DefinitionMatching;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("matching")]
        static void Matching()
        {
            var canvas = Canvas();
            var game = new GameObject("MatchingGame").AddComponent<MatchingGameController>();
            // Terms sit 250 above centre and definitions 250 below, each row laid out by a Row.
            game.termContainerLeft = Ui("Terms", canvas, 0, 250, 1200, 120).AddComponent<Row>().transform;
            game.definitionContainerRight = Ui("Definitions", canvas, 0, -250, 1200, 120).AddComponent<Row>().transform;
            game.lineDrawingContainer = (RectTransform)Stretch("Lines", canvas).transform;

            var term = Prefab(Image("TermNode", null, 0, 0, 260, 100).gameObject).AddComponent<UITermNode>();
            term.itemText = Tmp("TermText", term.transform, 0, 0, "", 260, 100);
            // The term's anchor is at its bottom edge (−50 on a 100-high node) and the
            // definition's at its top edge (+50), so the two anchors face each other.
            term.connectionAnchor = (RectTransform)Ui("Anchor", term.transform, 0, -50, 0, 0).transform;
            game.termNodePrefab = term.gameObject;
            var def = Prefab(Image("DefinitionNode", null, 0, 0, 260, 100).gameObject).AddComponent<UIDefinitionNode>();
            def.itemText = Tmp("DefText", def.transform, 0, 0, "", 260, 100);
            def.connectionAnchor = (RectTransform)Ui("Anchor", def.transform, 0, 50, 0, 0).transform;
            game.definitionNodePrefab = def.gameObject;
            // A zero-width, 8-high Image; UILineConnection is added to the prefab after it is
            // made.
            game.lineConnectionPrefab = Prefab(Image("Line", null, 0, 0, 0, 8).gameObject);
            game.lineConnectionPrefab.AddComponent<UILineConnection>();

            // Three pairs; each tuple gives the asset id, the term and the definition.
            game.matchingPairs = new[] { ("banjir", "Banjir", "Air meluap"), ("gempa", "Gempa", "Tanah bergoyang"), ("api", "Kebakaran", "Api membakar") }
                .Select(p => Asset<MatchItemData>(p.Item1, d => { d.id = p.Item1; d.term = p.Item2; d.definition = p.Item3; })).ToList();
            game.successSound = Clip("benar");
            game.errorSound = Clip("salah");
            var done = Tmp("Selesai", canvas, 0, 0, "Hebat!").gameObject;
            done.SetActive(false);
            game.OnMatchingComplete.AddListener(() => done.SetActive(true));

            // The line's ends on screen, and a shaking term's tilt.
            Runner.AddDescriber(go =>
            {
                if (go.GetComponent<UILineConnection>() is UILineConnection line)
                {
                    var rt = (RectTransform)line.transform;
                    // The line's ends are the midpoints of its rect's left and right edges, in
                    // screen space.
                    Vector2 a = rt.TransformPoint(new Vector3(rt.rect.xMin, 0)), b = rt.TransformPoint(new Vector3(rt.rect.xMax, 0));
                    return $"from={Mathf.RoundToInt(a.x)},{Mathf.RoundToInt(a.y)} to={Mathf.RoundToInt(b.x)},{Mathf.RoundToInt(b.y)}";
                }
                float z = go.transform.localEulerAngles.z;
                // localEulerAngles.z runs 0 to 360, so anything over 180 is shown negative: 350
                // prints tilt=-10. Only terms report a tilt, and never a zero one.
                return go.GetComponent<UITermNode>() != null && z != 0 ? "tilt=" + Mathf.RoundToInt(z > 180 ? z - 360 : z) : null;
            });
        }
    }
}
