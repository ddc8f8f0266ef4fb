using Bravator.Core.Domain.Services;

namespace Bravator.Core.Domain.Units
{
    public class UnitWorld
    {
        public UnitWorld(DamageService damageService, PathService pathService)
        {
            DamageService = damageService;
            PathService = pathService;
        }

        public DamageService DamageService { get; }

        public PathService PathService { get; }
    }
}
