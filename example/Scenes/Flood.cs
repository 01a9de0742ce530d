// Scene "flood": tap the falling trash into the bin before the flood rises. FloodGame builds one player's whole
// set-up; the multiflood scene uses it for each of its panels.
using System.Collections.Generic;
using System.Linq;
using Telrotor.MiniGames.FloodCleanup;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("flood")]
        static void Flood() => FloodGame(Stretch("FloodGame", Canvas()), 15f, 1f);

        /// <summary>A flood clean-up over the whole of panel, its round lasting duration seconds; dialogScale sizes the end dialog.</summary>
        public static FloodCleanupController FloodGame(GameObject panel, float duration, float dialogScale)
        {
            // The multiflood scene calls this once per panel; the describer is still added only
            // once.
            Runner.AddDescriber(DescribeFlood);
            var t = panel.transform;
            var game = panel.AddComponent<FloodCleanupController>();
            game.itemPool = new List<FallingItemData>
            {
                FallingData("Botol Plastik", true), FallingData("Kantong Plastik", true), FallingData("Kulit Pisang", true),
                FallingData("Buku", false), FallingData("Sepatu", false), FallingData("Mainan", false),
            };
            var prefab = Image("FallingItem", null);
            game.fallingItemPrefab = prefab.gameObject.AddComponent<FallingItem>();
            Prefab(prefab.gameObject);

            game.floodWaterUI = Stretch("Water", t).AddComponent<UIWaterSurface>();
            // The water covers the whole panel; with raycasts off, taps go through it to the
            // items.
            game.floodWaterUI.raycastTarget = false;
            game.waterUIUsePosition = false;
            // Anchored to the parent's bottom-right corner, so the bin sits 110 left of and 170
            // above it.
            game.trashBin = At(Image("TrashBin", t, -110, 170, 160, 200), 1, 0);
            game.trashBinHole = (RectTransform)Ui("Hole", game.trashBin, 0, 70, 120, 50).transform;
            game.playField = (RectTransform)Stretch("PlayField", t).transform;
            game.floodSlider = Slider("FloodSlider", t, 0, -40, 300, 30);
            // The slider sits at top-centre, the score 120 in from the top-left corner and the
            // timer 120 in from the top-right.
            At(game.floodSlider, 0.5f, 1);
            game.scoreText = Tmp("Score", t, 120, -40, "", 200);
            At(game.scoreText, 0, 1);
            game.timerText = Tmp("Timer", t, -120, -40, "", 200);
            At(game.timerText, 1, 1);

            var bubble = Image("ReactionBubble", t, 280, -170, 480, 140);
            At(bubble, 0, 1);
            // Neither the bubble nor its portrait takes raycasts.
            bubble.raycastTarget = false;
            game.reactionBubble = bubble.gameObject;
            game.reactionImage = Image("ReactionPortrait", bubble.transform, -180, 0, 100, 100);
            game.reactionImage.raycastTarget = false;
            game.reactionNameText = Tmp("ReactionName", bubble.transform, 60, 40, "", 320, 40);
            game.reactionText = Tmp("ReactionText", bubble.transform, 60, -20, "", 320, 80);
            game.reactionCharacters = new[] { Bima, Tara };

            game.endDialogManager = DialogPanel(t, "EndDialog");
            // dialogScale shrinks the end dialog to fit a smaller panel.
            game.endDialogManager.transform.localScale = Vector3.one * dialogScale;
            game.winDialog = Dialog("FloodMenang", (Bima, "Hebat, banjir surut!"), (Tara, "Sampah ada di tempatnya."));
            game.loseDialog = Dialog("FloodKalah", (Tara, "Aduh, banjir!"), (Bima, "Ayo coba lagi."));
            game.gameDuration = duration;
            game.targetScore = 5;
            game.onWin.AddListener(() => Debug.Log("onWin"));
            game.onLose.AddListener(() => Debug.Log("onLose"));
            return game;
        }

        /// <summary>
        /// The name is used as asset name, id, item name and sprite name, so show's item= matches
        /// the id.
        /// </summary>
        static FallingItemData FallingData(string name, bool trash) =>
            Asset<FallingItemData>(name, d => { d.id = name; d.itemName = name; d.sprite = BlankSprite(name); d.isTrash = trash; });

        /// <summary>Anchors the object at that point of its parent's rect.</summary>
        static RectTransform At(Component c, float ax, float ay)
        {
            var rt = (RectTransform)c.transform;
            // Equal anchors make a point anchor; the anchored position is then an offset from that
            // point, e.g. (1, 0) is the bottom-right corner.
            rt.anchorMin = rt.anchorMax = new Vector2(ax, ay);
            return rt;
        }

        /// <summary>show: a falling item's name; the screen height where the water's last mesh has its surface.</summary>
        static string DescribeFlood(GameObject go)
        {
            var item = go.GetComponent<FallingItem>();
            // A falling item's name comes before any water reading.
            if (item != null && item.Data != null) return "item=\"" + item.Data.itemName + "\"";
            var water = go.GetComponent<UIWaterSurface>();
            if (water == null || water.mesh == null) return null;
            // The odd vertex of each pair is read as the surface; their screen heights are
            // averaged and rounded.
            var tops = water.mesh.vertices.Where((v, i) => i % 2 == 1).Select(v => water.rectTransform.TransformPoint(v.position).y);
            return "surface=" + Mathf.RoundToInt(tops.Average());
        }
    }
}
