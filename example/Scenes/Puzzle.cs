// Scene "puzzle": drag each piece onto the slot of the same id until the puzzle is complete.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("puzzle")]
        static void Puzzle()
        {
            var canvas = Canvas();
            var manager = new GameObject("PuzzleManager").AddComponent<PuzzleManager>();
            var audio = manager.gameObject.AddComponent<AudioSource>();
            var done = Tmp("Complete", canvas, 0, 420, "Hebat! Puzzle selesai!", 600);
            done.gameObject.SetActive(false);
            manager.OnPuzzleCompleteEvent.AddListener(() => done.gameObject.SetActive(true));
            for (int id = 1; id <= 3; id++)
                Image("Slot" + id, canvas, -600 + 300 * id, 150, 160, 160, new Color(0.8f, 0.8f, 0.8f)).gameObject.AddComponent<PuzzleSlot>().slotID = id;
            var success = Clip("pas");
            int x = -300;
            foreach (int id in new[] { 3, 1, 2 })
            {
                var piece = Image("Piece" + id, canvas, x, -250, 120, 120).gameObject.AddComponent<PuzzlePiece>();
                x += 300;
                piece.pieceID = id;
                piece.audioSource = audio;
                piece.successSound = success;
            }
        }
    }
}
