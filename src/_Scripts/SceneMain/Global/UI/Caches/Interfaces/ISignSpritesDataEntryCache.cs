using System;
using Bravator.Core.Caches.Interfaces;
using SceneMain.Enums;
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
