namespace Bravator.Core.Domain.Services
{
    public class VillageService
    {
    }
}
