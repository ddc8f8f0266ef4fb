/*
 * Wonder that also gives a title translation and one collectable target.
 */
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Wonders
{
    public interface ICollectableWonder : IWonder
    {
        string TitleTranslation { get; }
        ICollectableWonderTarget Target { get; }
    }
}
