/*
 * FMOD parameter for an amount of gold added, capped at 30.
 */
namespace FmodIntegration.FmodParameters {
    public class GoldAddedAmountFmodParameter : IFmodParameter {
        private const int MaxValue = 30;
        public string Name => "GoldAddedAmount";
        public float Value { get; }

        public GoldAddedAmountFmodParameter(int amount) {
            // Only the upper bound is applied: 45 becomes 30, while 12 stays 12.
            Value = amount > MaxValue ? MaxValue : amount;
        }
    }
}
