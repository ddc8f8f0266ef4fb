/*
 * Minimal camp contract: an entity with a map location and title key.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Camps
{
    public interface ICamp : IEntity
    {
        Point Location { get; }
        string TitleTranslation { get; }
    }
}
