/*
 * Maps a status code to its image name.
 */
namespace Bravator.Core.GameData.Models
{
    public class StatusModel
    {
        public string Code { get; set; }
        public string Image { get; set; }
    }
}
