/*
 * Extends BaseUnitModel with a clan code, a cast card code and a cast time in seconds.
 */
using YamlDotNet.Serialization;

namespace Bravator.Core.GameData.Models
{
    public class BravatorModel : BaseUnitModel
    {
        public string BravatorClanCode { get; set; }
        public string CastCardCode { get; set; }
        public float CastTimeSec { get; set; }

        /// <summary>
        /// YamlIgnore keeps this out of loaded data; GameDataManager sets it from BravatorClanCode.
        /// </summary>
        [YamlIgnore]
        public BravatorClanModel BravatorClan { get; set; }
    }
}
