/*
 * Bundles the damage, path and fog services into one object; each is set once in the constructor
 * and exposed read-only.
 */
using Bravator.Core.Domain.Services;

namespace Bravator.Core.Domain.Units
{
    public class UnitWorld
    {
        public UnitWorld(DamageService damageService, PathService pathService, FogService fogService)
        {
            DamageService = damageService;
            PathService = pathService;
            FogService = fogService;
        }

        public DamageService DamageService { get; }

        public PathService PathService { get; }

        public FogService FogService { get; }
    }
}
