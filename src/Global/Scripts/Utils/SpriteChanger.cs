/*
 * Sets the SpriteRenderer's sprite to match the current mission's sub-biome or, failing that, its
 * biome, and does nothing outside an active mission. The sub-biome table is filled once, on the
 * first UpdateView, from the serialized _subBiomeData list.
 */
using System.Collections.Generic;
using Core;
using Bravator.Core.Domain;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteChanger : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _spriteRenderer;

    public Sprite SummerImage;
    public Sprite WinterImage;
    public Sprite DesertImage;
    public Sprite MagicImage;
    
    [SerializeField] private List<SubBiomeData> _subBiomeData;

    public void UpdateView()
    {
        if (!MissionEnvironment.IsActive)
        {
            return;
        }
        
        PrepareData();

        var subBiome = MissionEnvironment.MissionDataManager.Mission.SubBiome;
        // A sub-biome sprite wins over the biome sprite; an unlisted biome yields null, which
        // leaves the current sprite in place.
        var newSprite = _subBiomeSprites.Count > 0 && _subBiomeSprites.TryGetValue(subBiome.SubBiomeCode, out var sprite)
            ? sprite
            : subBiome.Biome switch
            {
                Bravator.Core.GameData.Enums.BiomeCode.Summer => SummerImage,
                Bravator.Core.GameData.Enums.BiomeCode.Winter => WinterImage,
                Bravator.Core.GameData.Enums.BiomeCode.Desert => DesertImage,
                Bravator.Core.GameData.Enums.BiomeCode.Magic => MagicImage,
                _ => null
            };

        if (newSprite != null)
        {
            _spriteRenderer.sprite = newSprite;
        }
    }

    private void PrepareData()
    {
        if (_spriteRenderer == null)
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
        }
        
        // The table is built only while it is empty, so later edits to _subBiomeData are not
        // picked up, and a duplicate SubBiomeCode makes Dictionary.Add throw.
        if(_subBiomeData != null && _subBiomeData.Count > 0 && _subBiomeSprites.Count == 0)
        {
            foreach (var data in _subBiomeData)
            {
                _subBiomeSprites.Add(data.SubBiomeCode, data.Sprite);
            }
        }
    }

    private readonly Dictionary<string, Sprite> _subBiomeSprites = new();
}
