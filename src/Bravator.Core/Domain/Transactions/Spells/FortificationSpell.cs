namespace Bravator.Core.Domain.Transactions.Spells
{
    public static class FortificationSpell
    {
    }
}
