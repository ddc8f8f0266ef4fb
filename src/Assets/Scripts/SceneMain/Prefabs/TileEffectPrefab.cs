/*
 * Shows one randomly chosen decoration sprite on a tile, with an optional random rotation.
 */
using System.Collections.Generic;
using Bravator.Core.Helpers;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SceneMain.Prefabs
{
    public class TileEffectPrefab : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer _effectImage;

        [SerializeField] private List<Sprite> _tileEffectSprites;

        public void Init(int rotateMinAngle, int rotateMaxAngle)
        {
            // The sprite list must not be empty: Next(0) returns 0, and indexing an empty list
            // then fails.
            var sprite = _tileEffectSprites[RandomHelper.TrueRnd.Next(_tileEffectSprites.Count)];

            _effectImage.sprite = sprite;

            // With both bounds at zero there is no rotation; otherwise integer Random.Range
            // excludes the maximum, so -30 and 30 give -30 to 29 degrees.
            if (rotateMinAngle != 0 || rotateMaxAngle != 0)
            {
                _effectImage.transform.eulerAngles = new Vector3(0, 0,
                    Random.Range(rotateMinAngle, rotateMaxAngle));
            }
        }
    }
}
