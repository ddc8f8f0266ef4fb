/*
 * Converts a rotation into a turn of 90 degrees per step about the Y axis.
 */
using Bravator.Core.GameData.Enums;
using UnityEngine;

namespace Bravator.Core.Extensions
{
    public static class RotationQuaternionExtensions
    {
        public static Quaternion GetQuaternion(this Rotation rotation)
        {
            return Quaternion.Euler(0, 90f * (int)rotation, 0);
        }
    }
}
