/*
 * Enumerates cursor states; Default is the first member and so the zero value.
 */
using UnityEngine;
public enum CursorState {
    Default,
    Gold,
    Hammer,
    Magic,
    Curse,
    Magnifier,
    Camp,
    Blood,
}
