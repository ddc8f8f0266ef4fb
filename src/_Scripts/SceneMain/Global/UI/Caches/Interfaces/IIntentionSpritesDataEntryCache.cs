using System;
using Bravator.Core.Caches.Interfaces;
using SceneMain.Enums;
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
