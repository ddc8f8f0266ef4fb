/*
 * Classifies each sign type as animated or not, throwing for any value outside the six listed.
 */
using System;
using Enums;

namespace SceneMain.Helpers
{
    public static class SignHelper
    {
        public static bool IsAnimatedSign(SignType signType)
        {
            switch (signType)
            {
                case SignType.Resurrection:
                case SignType.Reveal:
                case SignType.InstantKill:
                case SignType.Heal:
                case SignType.LevelUp:
                    return true;

                case SignType.Soul:
                    return false;

                // New SignType values must be added here, or callers will get this exception.
                default:
                    throw new ArgumentOutOfRangeException(nameof(signType), signType, "Undefined sign type");
            }
        }
    }
}
