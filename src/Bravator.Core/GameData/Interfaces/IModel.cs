/*
 * Required of types loaded by IDataLoader.LoadFromDirectory; exposes a settable string Code.
 */
namespace Bravator.Core.GameData.Interfaces
{
    public interface IModel
    {
        string Code { get; set; }
    }
}
