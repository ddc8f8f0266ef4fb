/*
 * Serializable pair of an intention value and its sprites, so entries can be set up in the Unity
 * inspector.
 */
using System;
using Bravator.Core.Caches.Interfaces;
using Enums;
using UnityEngine;

namespace SceneMain.Caches
{
    [Serializable]
    public struct IntentionSpritesDataEntry
    {
        public BorealIntention BorealIntention;
        public Sprite[] Sprites;
    }
}
