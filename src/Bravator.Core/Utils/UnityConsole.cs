/*
 * Forwards warning and error messages from core code to Unity's Debug.LogWarning and
 * Debug.LogError.
 */
using UnityEngine;

namespace Bravator.Core.Utils
{
    public static class UnityConsole
    {
        public static void LogWarning(string message)
        {
            Debug.LogWarning(message);
        }

        public static void LogError(string message)
        {
            Debug.LogError(message);
        }
    }
}
