/*
 * Links an ascension code to an artifact through the artifact's code.
 */
namespace Bravator.Core.GameData.Models
{
    public class AscensionModel
    {
        public string Code { get; set; }
        public string ArtifactCode { get; set; }
    }
}
