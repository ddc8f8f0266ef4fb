/*
 * Serves UI sprites for boreal intentions and sign types from dictionaries built out of inspector
 * lists. PrepareCache must run before any getter, because the dictionaries are null until then.
 */
using System.Collections.Generic;
using System.Linq;
using Enums;
using UnityEngine;
using Utils;

namespace SceneMain.Caches
{
    public class UiSpriteCache : MonoBehaviour
    {
        [SerializeField] private List<IntentionSpritesDataEntry> _intentionSpritesDataEntries;
        [SerializeField] private List<SignSpritesDataEntry> _signSpritesDataEntries;
        private Dictionary<BorealIntention, Sprite[]> _borealIntentionSpriteCache;
        private Dictionary<SignType, Sprite[]> _signSpriteCache;
        private Dictionary<SignType, Sprite> _signSingleSpriteCache;
        
        public void PrepareCache()
        {
            // ToDictionary throws if two entries share the same intention or sign type, so each
            // key must appear once in the inspector lists.
            _borealIntentionSpriteCache = _intentionSpritesDataEntries.ToDictionary(x => x.BorealIntention, x => x.Sprites);
            _signSpriteCache = _signSpritesDataEntries.ToDictionary(x => x.Type, x => x.Sprites);
            // The single-sprite cache holds only SignType.Soul; GetSpriteForSign with any other
            // type throws KeyNotFoundException.
            _signSingleSpriteCache = new Dictionary<SignType, Sprite>
            {
                {SignType.Soul, AssetBundleLoader.GetSprite("SoulSign", false)}
            };
        }

        public Sprite[] GetSpritesForBorealIntention(BorealIntention borealIntention)
        {
            // Throws KeyNotFoundException for an intention that has no inspector entry.
            return _borealIntentionSpriteCache[borealIntention];
        }

        public Sprite[] GetSpritesForSign(SignType signType)
        {
            return _signSpriteCache[signType];
        }

        public Sprite GetSpriteForSign(SignType signType)
        {
            return _signSingleSpriteCache[signType];
        }
    }
}
