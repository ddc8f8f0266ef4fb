/*
 * Pairs a perk with a buff code; both are fixed at construction.
 */
namespace Bravator.Core.Domain
{
    public class AreaEffect
    {
        public AreaEffect(Perk perk, string buffCode)
        {
            Perk = perk;
            BuffCode = buffCode;
        }

        public Perk Perk { get; }
        public string BuffCode { get; }
    }
}
