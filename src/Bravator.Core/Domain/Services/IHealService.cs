/*
 * Contract for healing targets around a map position using heal info.
 */
using Bravator.Core.Domain.Interfaces;
using UnityEngine;

namespace Bravator.Core.Domain.Services
{
    public interface IHealService
    {
        void HealAtPosition(Vector2 mapPosition, IHealInfo healInfo);
    }
}
