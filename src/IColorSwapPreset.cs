/*
 * Contract for a color swap preset that raises OnChanged when it changes.
 */
using System;
using UnityEngine;
public interface IColorSwapPreset {
    event Action OnChanged;
}
