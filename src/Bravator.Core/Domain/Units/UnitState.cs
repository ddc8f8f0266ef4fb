using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Units
{
    public class UnitState<TCode> : IState<TCode>
    {
        public UnitState(TCode code, bool isFrozen = false)
        {
            Code = code;
            IsFrozen = isFrozen;
        }

        public TCode Code { get; }

        public bool IsFrozen { get; }

        public override string ToString() => Code.ToString();
    }
}
