/*
 * Tower data that extends BuildingModel with images, animations, a Guid for the shot sound event
 * and a bullet code.
 */
namespace Bravator.Core.GameData.Models
{
    public class TowerModel : BuildingModel
    {
        public string TowerImageName { get; set; }
        public string TowerElementalImageName { get; set; }
        public string NeutralAnimation { get; set; }
        public string ElementalAnimation { get; set; }
        public System.Guid ShotSoundEventId { get; set; }
        public string BulletCode { get; set; }
    }
}
