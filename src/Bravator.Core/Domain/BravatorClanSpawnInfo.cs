/*
 * Immutable holder of the clan code used when spawning at a point.
 */
namespace Bravator.Core.Domain
{
    public class BravatorClanSpawnInfo
    {
        public BravatorClanSpawnInfo(string bravatorClanCode)
        {
            BravatorClanCode = bravatorClanCode;
        }

        public string BravatorClanCode { get; }
    }
}
