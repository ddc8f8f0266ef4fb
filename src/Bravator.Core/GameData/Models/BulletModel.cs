/*
 * Data record for a bullet kind, holding its code and a storage count.
 */
namespace Bravator.Core.GameData.Models
{
    public class BulletModel
    {
        public string Code { get; set; }
        public int StorageCount { get; set; }
    }
}
