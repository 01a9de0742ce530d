/*
 * One term and definition pair stored as an asset; the matching game compares only the id to
 * decide whether a dragged connection is correct.
 */
using UnityEngine;

namespace Telrotor.MiniGames.DefinitionMatching
{
    [CreateAssetMenu(fileName = "NewMatchItem", menuName = "Telrotor/MiniGames/Match Item Data")]
    public class MatchItemData : ScriptableObject
    {
        public string id;
        public string term;
        [TextArea(2, 4)]
        public string definition;
    }
}
