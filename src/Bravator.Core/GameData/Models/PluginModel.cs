/*
 * Plugin entry holding a code, a plugin type and free-form string settings.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class PluginModel
    {
        public string Code { get; set; }
        public PluginType Type { get; set; }
        public Dictionary<string, string> Settings { get; set; }
    }
}
