/*
 * Draws one weather ray sprite at its domain location, scaled by the ray's scale. Each frame it
 * copies the ray's alpha onto the sprite, and it subtracts more from that alpha the lower the
 * camera controller's vertical ratio for the sprite's position is.
 */
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using Global;
using Bravator.Core.Common;
using UnityEngine;
using Utils;

namespace SceneMain.Prefabs {
    public class RayEffectPrefab : EntityPrefab {
        private const float StartFadeScreenPositionRatio = 0.8f;

        [SerializeField]
        private SpriteRenderer _effectImage;

        private WeatherRayEffect _rayEffect;

        public void Init(WeatherRayEffect rayEffect) {
            _rayEffect = rayEffect;
            
            transform.position = ((Point)rayEffect.Location).ConvertToMapPoint();
            _effectImage.transform.localScale = new Vector3(rayEffect.Scale, rayEffect.Scale, 1.0f);
            
            SetTransparency(rayEffect.ImageAlpha);
        }

        private void Update() {
            SetTransparency(_rayEffect.ImageAlpha);
        }

        private void SetTransparency(float rayAlpha) {
            Color color = _effectImage.color;

            float transparency;
            float verticalPositionRatio = MainController.Instance.Camera2DController.GetVerticalPositionRatio(transform.position);
            // Below ratio 0.8 the alpha drops by 1 - ratio/0.8: at ratio 0.4, a ray alpha of 0.6
            // becomes 0.6 - 0.5 = 0.1. At 0.8 and above the alpha is used unchanged.
            if (verticalPositionRatio < StartFadeScreenPositionRatio) {
                float transparencyRatio = Mathf.Lerp(1, 0, verticalPositionRatio / StartFadeScreenPositionRatio);
                transparency = rayAlpha - transparencyRatio;
            } else {
                transparency = rayAlpha;
            }
            
            color.a = transparency;
            _effectImage.color = color;
        }

    } // RayEffectPrefab
}
