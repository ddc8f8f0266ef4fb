/*
 * Vault configuration; quest steps default to a single step of 3.
 */
namespace Bravator.Core.Domain
{
    public class VaultSettings
    {
        public bool IsHidden { get; set; }
        public int[] QuestSteps { get; set; } = { 3 };
        public string[] RewardCodes { get; set; }
    }
}
