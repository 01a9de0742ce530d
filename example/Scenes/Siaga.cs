// Scene "siaga": tap the important items into the emergency bag; the others only bounce.
using System.Collections.Generic;
using Telrotor.MiniGames.SiagaBag;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("siaga")]
        static void Siaga()
        {
            Runner.AddDescriber(go => go.GetComponent<SiagaBagItem>()?.Data is SiagaItemData d ? "item=\"" + d.itemName + "\"" : null);
            var canvas = Canvas();
            var game = new GameObject("SiagaBag").AddComponent<SiagaBagController>();
            game.itemPool = new List<SiagaItemData>
            {
                SiagaData("Senter", true, Bima, "Senter untuk gelap."),
                SiagaData("Obat", true, Tara, "Obat itu penting."),
                SiagaData("Air Minum", true, Bima, "Kita perlu minum."),
                SiagaData("Dokumen", true, Tara, "Dokumen harus aman."),
                SiagaData("Boneka", false, Tara, "Boneka tidak perlu."),
                SiagaData("Gitar", false, Bima, "Gitar terlalu besar."),
            };
            var prefab = Image("SiagaBagItem", null, 0, 0, 150, 150);
            game.itemPrefab = prefab.gameObject.AddComponent<SiagaBagItem>();
            Prefab(prefab.gameObject);
            game.playField = (RectTransform)Ui("PlayField", canvas, -200, 60, 1200, 700).transform;
            game.bag = (RectTransform)Image("Bag", canvas, 700, -100, 250, 300).transform;

            var bubble = Image("ReactionBubble", canvas, -500, 440, 600, 140);
            bubble.raycastTarget = false;
            game.reactionBubble = bubble.gameObject;
            game.reactionImage = Image("ReactionPortrait", bubble.transform, -230, 0, 100, 100);
            game.reactionNameText = Tmp("ReactionName", bubble.transform, 60, 40, "", 400, 40);
            game.reactionText = Tmp("ReactionText", bubble.transform, 60, -20, "", 400, 80);
            game.reactionCharacters = new[] { Bima, Tara };
            game.progressText = Tmp("Progress", canvas, 700, 440, "", 200);

            game.dialogManager = DialogPanel(canvas);
            game.winDialog = Dialog("SiagaMenang", (Bima, "Tas siaga sudah siap!"), (Tara, "Kita siap bila ada bencana."));
            game.onComplete.AddListener(() => Debug.Log("onComplete"));
        }

        static SiagaItemData SiagaData(string name, bool important, Telrotor.Dialog.DialogCharacter who, string line) =>
            Asset<SiagaItemData>(name, d =>
            {
                d.id = d.itemName = name;
                d.sprite = BlankSprite(name);
                d.isImportant = important;
                d.reaction = new[] { new SiagaSpeech(who.characterName, line) };
            });
    }
}
