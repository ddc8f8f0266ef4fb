/*
 * Tells an ordinary campaign apart from a festive one.
 */
namespace Bravator.Core.Domain.Enums
{
    public enum CampaignMode
    {
        Normal,
        Festive
    }
}
