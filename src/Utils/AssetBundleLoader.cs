/*
 * Loads sprites and video clips by name from Unity's Resources folders through one generic helper.
 * The helper logs a missing asset. If loading throws, it returns null for optional assets;
 * otherwise it logs an error and rethrows.
 */
using System;
using UnityEngine;
using UnityEngine.Video;

namespace Utils
{
    public class AssetBundleLoader
    {
        public static Sprite GetSprite(string assetName, bool optional = false)
            => GetAsset<Sprite>(assetName, optional);

        public static VideoClip GetVideo(string assetName, bool optional = false)
            => GetAsset<VideoClip>(assetName, optional);

        private static T GetAsset<T>(string assetName, bool optional = false) where T : UnityEngine.Object
        {
            try
            {
                T asset = Resources.Load<T>(assetName);
                if (asset == null)
                {
                    if (!optional)
                        Debug.Log($"{typeof(T)} {assetName} missing");
                    else
                        Debug.Log($"{typeof(T)} {assetName} missing");
                }
                // A missing asset comes back as null whether or not it is optional, so callers
                // must handle null either way.
                return asset;
            }
            catch (Exception)
            {
                if (optional)
                    return default;

                Debug.LogError($"{typeof(T)} {assetName} missing");
                // A bare throw keeps the original exception and its stack trace for the caller.
                throw;
            }
        }
    }
}
