/*
 * Runs only when no content version is stored. It saves a low-graphics flag under
 * "EnableLowGraphics", set from the device.
 */
using UnityEngine;

namespace Utils.Migrations
{
    public static class NewPlayerAutoSettingsActivator
    {
        private const string _enableLowGraphics = "EnableLowGraphics";
        public static void Migrate(LocalStorage localStorage)
        {
            // Pass for Migration new players only
            var contentVersion = localStorage.GetContentVersion();
            if (contentVersion != null)
            {
                Debug.Log($"{nameof(NewPlayerAutoSettingsActivator)} - {nameof(Migrate)}: SKIPPED!");
                return;
            }

            // systemMemorySize is in megabytes. The flag is true only when the vendor string
            // matches and memory is below 16000; otherwise it is false.
            var isInGameLowQualityGraphics = SystemInfo.graphicsDeviceVendor == "Intel" && SystemInfo.systemMemorySize < 16000;
            localStorage.SaveByKeyBool(_enableLowGraphics, isInGameLowQualityGraphics);
        }
    }
}
