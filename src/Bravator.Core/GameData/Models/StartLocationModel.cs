/*
 * Pairs a start location code with the type of its starting castle.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class StartLocationModel
    {
        public string Code { get; set; }
        public StartCastleType CastleType { get; set; }
    }
}
