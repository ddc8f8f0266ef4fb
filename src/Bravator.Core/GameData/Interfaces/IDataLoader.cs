/*
 * LoadAll reads a whole data directory into one T, and LoadFromDirectory reads a single IModel
 * entity by its code.
 */
namespace Bravator.Core.GameData.Interfaces
{
    public interface IDataLoader
    {
        T LoadAll<T>(string dataDirectoryName) where T : class, new();

        T LoadFromDirectory<T>(string entityCode, string directoryName) where T : class, IModel, new();
    }
}
