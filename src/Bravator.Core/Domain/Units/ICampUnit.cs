/*
 * Empty marker contract over IUnit; Warrior implements it.
 */
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Units
{
    public interface ICampUnit : IUnit
    {
    }
}
