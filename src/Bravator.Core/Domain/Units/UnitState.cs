/*
 * Holds a state code of any type as an IState; the code is set once and ToString prints it.
 */
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Units
{
    public class UnitState<TCode> : IState<TCode>
    {
        public UnitState(TCode code)
        {
            Code = code;
        }

        public TCode Code { get; }

        public override string ToString() => Code.ToString();
    }
}
