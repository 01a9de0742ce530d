/*
 * Asset describing one food card: grading compares correctCategory with the zone's zoneCategory,
 * and educationalNote ends the mistake feedback text.
 */
using UnityEngine;

namespace Telrotor.MiniGames.GIClassification
{
    [CreateAssetMenu(fileName = "NewGIItem", menuName = "Telrotor/MiniGames/GI Item Data")]
    public class GIMiniGameItemData : ScriptableObject
    {
        public string id;
        public string itemName;
        public Sprite itemImage;
        public GICategory correctCategory;
        [TextArea(2, 4)] public string educationalNote;
    }
}
