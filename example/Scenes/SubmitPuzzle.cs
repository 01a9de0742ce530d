// Scene "submitpuzzle": place both pieces in the slots, then Submit checks them all.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("submitpuzzle")]
        static void SubmitPuzzle()
        {
            var canvas = Canvas();
            var manager = new GameObject("SubmitPuzzleManager").AddComponent<SubmitPuzzleManager>();
            var audio = manager.gameObject.AddComponent<AudioSource>();
            var correct = Tmp("Correct", canvas, 0, 420, "Benar!");
            var incorrect = Tmp("Incorrect", canvas, 0, 420, "Coba lagi!");
            correct.gameObject.SetActive(false);
            incorrect.gameObject.SetActive(false);
            manager.OnAllCorrectEvent.AddListener(() => { incorrect.gameObject.SetActive(false); correct.gameObject.SetActive(true); });
            manager.OnIncorrectEvent.AddListener(() => incorrect.gameObject.SetActive(true));
            manager.targetSlots = new SubmitPuzzleSlot[2];
            for (int id = 1; id <= 2; id++)
            {
                var slot = Image("Slot" + id, canvas, id == 1 ? -200 : 200, 150, 180, 180, new Color(0.8f, 0.8f, 0.8f)).gameObject.AddComponent<SubmitPuzzleSlot>();
                slot.expectedPieceID = id;
                manager.targetSlots[id - 1] = slot;
            }
            var drop = Clip("taruh");
            for (int id = 1; id <= 2; id++)
            {
                var piece = Image("Piece" + id, canvas, id == 1 ? 200 : -200, -250, 120, 120).gameObject.AddComponent<SubmitPuzzlePiece>();
                piece.pieceID = id;
                piece.audioSource = audio;
                piece.dropSound = drop;
            }
            Button("Submit", canvas, 0, -430, manager.CheckAnswers, "Kirim");
        }
    }
}
