/*
 * Placement entry for a vault; settings start as a fresh default VaultSettings instance.
 */
using Bravator.Core.Common;

namespace Bravator.Core.Domain
{
    public class VaultSpawnPoint
    {
        public string BuildingCode { get; set; }
        public Point Location { get; set; }
        public VaultSettings VaultSettings { get; set; } = new VaultSettings();
    }
}
