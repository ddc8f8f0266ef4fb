/*
 * An immutable pairing of an element model's code, icon, tooltip image and font color with a level
 * given by the caller. Color holds the model's FontColor.
 */
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace SceneMain
{
    public class ElementInfo
    {
        public ElementCode Code { get; }
        public Color Color { get; }
        public int Level { get; }
        public string Icon { get; }
        public string TooltipImage { get; }

        public ElementInfo(ElementModel elementModel, int level)
        {
            Code = elementModel.Code;
            Level = level;
            Icon = elementModel.Icon;
            TooltipImage = elementModel.TooltipImage;
            Color = elementModel.FontColor;
        }
    }
}
