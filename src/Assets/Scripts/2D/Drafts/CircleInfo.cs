/*
 * Captures a circle platform's relic slots at construction and exposes them through a getter-only
 * property.
 */
#region

using Bravator.Core.Domain;
using Bravator.Core.Domain.Relics;

#endregion

namespace SceneMain
{
    public class CircleInfo
    {
        public RelicSlot[] RelicSlots { get; }

        public CircleInfo(CirclePlatform circlePlatform)
        {
            this.RelicSlots = circlePlatform.RelicSlots;
        }
    }
}
