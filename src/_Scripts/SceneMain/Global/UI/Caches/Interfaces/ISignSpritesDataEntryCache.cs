/*
 * Serializable pair of a sign type and its sprites, so entries can be set up in the Unity
 * inspector.
 */
using System;
using Bravator.Core.Caches.Interfaces;
using Enums;
using UnityEngine;

namespace SceneMain.Caches
{
    [Serializable]
    public struct SignSpritesDataEntry
    {
        public SignType Type;
        public Sprite[] Sprites;
    }
}
