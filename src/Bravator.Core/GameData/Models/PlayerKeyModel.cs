/*
 * Binds a code to a set of Unity KeyCodes, each key appearing at most once and carrying a press
 * type.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;
using UnityEngine;

namespace Bravator.Core.GameData.Models
{
    public class PlayerKeyModel
    {
        public string Code { get; set; }
        public Dictionary<KeyCode, PlayerKeyPressType> Keys { get; set; }
    }
}
