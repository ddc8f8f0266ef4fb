namespace Bravator.Core.Domain.Services
{
    public interface IVillageService
    {
    }
}
