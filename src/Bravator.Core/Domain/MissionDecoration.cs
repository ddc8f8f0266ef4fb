/*
 * Holds a set of image names, an appear percentage and a biome decoration flag, all fixed at
 * construction.
 */
namespace Bravator.Core.Domain
{
    public class MissionDecoration
    {
        public MissionDecoration(string[] images, int appearPercent, bool isBiomeDecoration)
        {
            Images = images;
            AppearPercent = appearPercent;
            IsBiomeDecoration = isBiomeDecoration;
        }

        public string[] Images { get; }
        public int AppearPercent { get; }
        public bool IsBiomeDecoration { get; }
    }
}
