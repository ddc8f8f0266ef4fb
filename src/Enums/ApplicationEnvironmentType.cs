/*
 * Lists six environments the application can run in, and Debug is the default value.
 */
namespace Enums
{
    public enum ApplicationEnvironmentType
    {
        Debug,
        Development,
        Preview,
        Beta,
        Production,
        SinglePlayerDebug
    }
}
