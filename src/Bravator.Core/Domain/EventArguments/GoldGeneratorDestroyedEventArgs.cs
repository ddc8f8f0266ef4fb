/*
 * Identifies the destroyed gold generator only by its Guid; handlers receive no generator object.
 */
using System;

namespace Bravator.Core.Domain.EventArguments
{
    public class GoldGeneratorDestroyedEventArgs : EventArgs
    {
        public Guid GeneratorId { get; }

        public GoldGeneratorDestroyedEventArgs(Guid generatorId)
        {
            GeneratorId = generatorId;
        }
    }
}
