// Scene "gi": sort foods into the low and high glycaemic index zones, Submit, then feedback per mistake.
using System.Collections.Generic;
using Telrotor.MiniGames.GIClassification;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// One id names the asset and its sprite.
        /// </summary>
        static GIMiniGameItemData GIFood(string id, string name, GICategory category, string note) =>
            Asset<GIMiniGameItemData>(id, d =>
            {
                d.id = id; d.itemName = name; d.itemImage = BlankSprite(id); d.correctCategory = category; d.educationalNote = note;
            });

        [Scene("gi")]
        static void GI()
        {
            var canvas = Canvas();
            var game = new GameObject("GIMiniGame").AddComponent<GIMiniGameController>();
            // Two low-GI and two high-GI foods.
            game.allGameItems = new List<GIMiniGameItemData>
            {
                GIFood("apel", "Apel", GICategory.LowGI, "Apel berserat, gula darah naik pelan."),
                GIFood("kacang", "Kacang", GICategory.LowGI, "Kacang kaya protein dan serat."),
                GIFood("nasi", "Nasi Putih", GICategory.HighGI, "Nasi putih cepat menaikkan gula darah."),
                GIFood("roti", "Roti Putih", GICategory.HighGI, "Roti putih dibuat dari tepung halus."),
            };
            // The prefab has no parent; the controller makes the copies.
            var prefab = Prefab(Image("FoodItem", null, 0, 0, 220, 90).gameObject);
            var food = prefab.AddComponent<DraggableFoodItem>();
            // The icon is the prefab's own Image.
            food.iconImage = prefab.GetComponent<UnityEngine.UI.Image>();
            food.nameText = Tmp("Name", prefab.transform, 0, 0, "", 220, 90);
            game.draggableItemPrefab = prefab;
            var items = Ui("Items", canvas, 0, 380, 1400, 120);
            items.AddComponent<Row>();
            game.draggableItemContainer = items.transform;
            // Two zones, left and right, each named after its category; each lays out its items in
            // a Row and carries a UIDropZone with that category.
            foreach (var (zone, x, category) in new[] { ("LowGI", -450, GICategory.LowGI), ("HighGI", 450, GICategory.HighGI) })
            {
                var img = Image(zone, canvas, x, 0, 700, 300, new Color(0.8f, 0.8f, 0.8f));
                img.gameObject.AddComponent<Row>();
                img.gameObject.AddComponent<UIDropZone>().zoneCategory = category;
            }
            // No handler is attached here; the button is handed to the controller.
            game.submitButton = Button("Submit", canvas, 0, -400, null, "Kirim");
            var popup = Image("FeedbackPopup", canvas, 0, 0, 1000, 600);
            game.feedbackPopup = popup.gameObject;
            game.feedbackItemNameText = Tmp("ItemName", popup.transform, 0, 220, "", 600);
            game.feedbackItemImage = Image("ItemImage", popup.transform, 0, 100, 120, 120);
            game.feedbackNoteText = Tmp("Note", popup.transform, 0, -60, "", 900, 200);
            game.feedbackNextButton = Button("NextButton", popup.transform, 0, -230, null, "Lanjut");
            // The popup is hidden only after its children are built, so show lists none of them
            // until it opens.
            popup.gameObject.SetActive(false);
        }
    }
}
