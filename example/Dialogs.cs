// Scene support shared by the scenes that talk: speakers, dialog content and a dialog panel wired to a
// DialogManager as the Inspector would wire it.
using System.Linq;
using Telrotor.Dialog;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        public static DialogCharacter Character(string name, Color nameColor) =>
            Asset<DialogCharacter>(name, c => { c.characterName = name; c.nameColor = nameColor; c.portrait = BlankSprite(name); });

        public static DialogCharacter Bima => Character("Bima", new Color(0.2f, 0.4f, 1f));
        public static DialogCharacter Tara => Character("Tara", new Color(1f, 0.4f, 0.6f));

        /// <summary>A dialog of (speaker, text) lines.</summary>
        public static DialogData Dialog(string id, params (DialogCharacter who, string text)[] lines) =>
            Asset<DialogData>(id, d =>
            {
                d.dialogId = id;
                d.lines = lines.Select(l => new DialogLine { character = l.who, text = l.text }).ToArray();
            });

        /// <summary>
        /// A DialogManager on its own object with the panel (name, text, portrait, continue indicator) at the
        /// bottom of the canvas and an AudioSource; it does not play on start.
        /// </summary>
        public static DialogManager DialogPanel(Transform canvas, string name = "DialogManager")
        {
            var manager = Ui(name, canvas, 0, 0, 0, 0).AddComponent<DialogManager>();
            var panel = Image("DialogPanel", manager.transform, 0, -400, 1600, 240, new Color(0, 0, 0, 0.8f));
            manager.dialogPanel = panel.gameObject;
            manager.portraitImage = Image("Portrait", panel.transform, -700, 0, 160, 160);
            manager.nameText = Tmp("NameText", panel.transform, -450, 80, "", 300, 50);
            manager.dialogText = Tmp("DialogText", panel.transform, 50, -10, "", 1200, 150);
            manager.continueIndicator = Image("ContinueIndicator", panel.transform, 740, -90, 40, 40).gameObject;
            manager.audioSource = manager.gameObject.AddComponent<AudioSource>();
            manager.playOnStart = false;
            panel.gameObject.SetActive(false);
            return manager;
        }
    }
}
