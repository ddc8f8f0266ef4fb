/*
 * Name and value pair for an FMOD event parameter, which FmodHelper.PlayOneShot applies to a new
 * instance.
 */
namespace FmodIntegration.FmodParameters {
    public interface IFmodParameter {
        string Name { get; }
        float Value { get; }
    }
}
