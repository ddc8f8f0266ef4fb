/*
 * Building model with vault extras: a window title, a header image, an open-view code and a color
 * given as raw RGBA bytes.
 */
using Bravator.Core.GameData.Interfaces;

namespace Bravator.Core.GameData.Models
{
    public interface IVaultModel : IBuildingModel
    {
        string WindowTitleTranslation { get; }
        string HeaderImage { get; }
        string VaultOpenViewCode { get; }
        byte[] ColorRgba32 { get; }
    }
}
