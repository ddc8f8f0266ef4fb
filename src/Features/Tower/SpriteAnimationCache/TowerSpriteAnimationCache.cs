/*
 * Builds a cache of tower sprite animations keyed by animation code. The constructor walks every
 * campaign card of the melee or ranged tower type and resolves each card's spawn code to a tower
 * model. It gathers that model's non-empty neutral and elemental animation codes and loads each
 * distinct code once through the prefab bundle loader. GetAnimation serves later lookups from the
 * dictionary, and a code that was not preloaded is loaded on first request and kept.
 */
using System.Collections.Generic;
using System.Linq;
using Core;
using Bravator.Core.Domain;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using UnityEngine;
using Utils;

public class TowerSpriteAnimationCache
{
    private readonly Dictionary<string, SpriteCollection> _towerAnimations;

    public TowerSpriteAnimationCache()
    {
        _towerAnimations = new Dictionary<string, SpriteCollection>();

        var towerCards = CampaignEnvironment.CampaignService.Campaign.Cards.Values
            .Where(x => x.CardData.CardType is CardType.TowerCardMelee or CardType.TowerCardRanged);

        // A set, so a code shared by several towers is loaded once and the later Dictionary.Add
        // never meets a duplicate key, which would throw.
        var animationCodes = new HashSet<string>();
        foreach (CampaignCard cardModel in towerCards)
        {
            // Cards with no spawn code, or with a code that matches no tower, add nothing.
            if (!string.IsNullOrEmpty(cardModel.CardData.SpawnObjectCode)
                && GameDataManager.Instance.Towers.TryGetItem(cardModel.CardData.SpawnObjectCode, out var towerModel))
            {
                if (!string.IsNullOrEmpty(towerModel.NeutralAnimation))
                {
                    animationCodes.Add(towerModel.NeutralAnimation);
                }

                if (!string.IsNullOrEmpty(towerModel.ElementalAnimation))
                {
                    animationCodes.Add(towerModel.ElementalAnimation);
                }
            }
        }

        foreach (string animationCode in animationCodes)
        {
            SpriteCollection anim = PrefabBundleLoader.GetPrefab<SpriteCollection>(animationCode);
            _towerAnimations.Add(animationCode, anim);
        }
    }

    /// <summary>
    /// Cache-first lookup: on a miss, whatever the loader returns is stored, so the same name is
    /// not loaded twice. A null name makes the dictionary lookup throw ArgumentNullException.
    /// </summary>
    public SpriteCollection GetAnimation(string animationName)
    {
        if (_towerAnimations.TryGetValue(animationName, out var value))
        {
            return value;
        }

        var animation = PrefabBundleLoader.GetPrefab<SpriteCollection>(animationName);
        _towerAnimations.Add(animationName, animation);
        return animation;
    }
}
