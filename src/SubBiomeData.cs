/*
 * Serializable pair of a sub-biome code and its sprite, so Unity can store it inside other
 * serialized objects.
 */
using System;
using UnityEngine;
[Serializable]
public struct SubBiomeData {
    public string SubBiomeCode;
    public Sprite Sprite;
}
