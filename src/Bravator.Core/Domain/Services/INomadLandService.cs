namespace Bravator.Core.Domain.Services
{
    public interface INomadLandService
    {
    }
}
