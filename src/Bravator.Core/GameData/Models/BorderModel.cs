/*
 * Data record with a code, one line image name per direction and one dot image name per rotation.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class BorderModel
    {
        public string Code { get; set; }
        public Dictionary<Direction, string> LineImages { get; set; }
        public Dictionary<Rotation, string> DotImages { get; set; }
    }
}
