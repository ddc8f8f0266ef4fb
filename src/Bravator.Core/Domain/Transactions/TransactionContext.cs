/*
 * Holds the outcome of one card's transaction. It stays unprocessed until Complete or Fail is
 * called, then records success with no message or failure with the given message.
 */
namespace Bravator.Core.Domain.Transactions
{
    public class TransactionContext
    {
        public TransactionContext(MissionCard missionCard)
        {
            MissionCard = missionCard;
        }

        public MissionCard MissionCard { get; }
        public bool IsProcessed { get; private set; }
        public bool IsSucceeded { get; private set; }
        public string ErrorMessage { get; private set; }

        public void Complete()
        {
            IsProcessed = true;
            IsSucceeded = true;
            ErrorMessage = null;
        }

        public void Fail(string errorMessage)
        {
            IsProcessed = true;
            IsSucceeded = false;
            ErrorMessage = errorMessage;
        }
    }
}
