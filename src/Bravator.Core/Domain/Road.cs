/*
 * A road made of parts. Adding a part links the part to this road and records its location.
 * UpdateCompleted reports the moment the road becomes complete, and attribute values are summed
 * over all parts as floats, then converted to the requested type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain
{
    public class Road : BaseEntity, IEntityWithAttributes, IEntityWithPerks
    {
        public List<RoadPart> RoadParts { get; } = new List<RoadPart>();
        public HashSet<Point> Locations { get; } = new HashSet<Point>();
        public List<Perk> Perks { get; } = new List<Perk>();
        public bool IsCompleted { get; private set; }
        /// <summary>
        /// The first added part's location stands for the road; an empty road gives the default
        /// point.
        /// </summary>
        public override Point Location => RoadParts.Count > 0 ? RoadParts[0].Location : default;

        public void AddPart(RoadPart part)
        {
            part.Structure = this;
            RoadParts.Add(part);
            Locations.Add(part.Location);
        }

        public bool UpdateCompleted()
        {
            var wasCompleted = IsCompleted;
            // Complete means at least two parts, with every side of every part facing a location
            // that some part occupies. For example, two adjacent parts whose only sides face each
            // other complete the road, while a single part never does.
            IsCompleted = RoadParts.Count > 1 && RoadParts.All(part => part.RoadSides.All(side =>
                RoadParts.Any(other => other.Location == part.Location.GetNeighbour(side))));
            // True only on the call where the road turns complete. Adding a part with an unmatched
            // side can make the road incomplete again.
            return IsCompleted && !wasCompleted;
        }

        public T GetAttributeValue<T>(AttributeEnum code)
        {
            // Convert.ChangeType rounds to even for integer types, so a float sum of 2.5 requested
            // as int gives 2.
            return (T)Convert.ChangeType(RoadParts.Sum(x => x.GetAttributeValue<float>(code)), typeof(T));
        }

        public T GetAttributeBasicValue<T>(AttributeEnum code)
        {
            return (T)Convert.ChangeType(RoadParts.Sum(x => x.GetAttributeBasicValue<float>(code)), typeof(T));
        }

        public T GetAttributeCurrentValue<T>(AttributeEnum code)
        {
            return (T)Convert.ChangeType(RoadParts.Sum(x => x.GetAttributeCurrentValue<float>(code)), typeof(T));
        }

        public bool IsValueDefault(AttributeEnum code)
        {
            // An empty road counts as default for every attribute.
            return RoadParts.All(x => x.IsValueDefault(code));
        }
    }
}
