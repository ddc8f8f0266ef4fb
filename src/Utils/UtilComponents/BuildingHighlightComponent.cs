/*
 * Rebuilds a polygon collider from the first physics shape of the highlight image's sprite, so hit
 * detection follows the sprite outline. Image and Collider2D come from the inherited base
 * highlight component.
 */
using System.Collections.Generic;
using Bravator.Core.Common;
using SceneMain;
using SceneMain.Messengers;
using UnityEngine;

namespace Utils.UtilComponents
{
    public class BuildingHighlightComponent : BaseHighlightComponent<PolygonCollider2D>
    {
        public void UpdateCollider2D(Point location)
        {
            if (Image == null || Image.sprite == null)
            {
                return;
            }

            // A sprite without a physics shape gives no path; the error names the object, its
            // parent and the location passed in.
            if (Image.sprite.GetPhysicsShapeCount() == 0)
            {
                Debug.LogError($"Strange image shape! {gameObject.name} parent {transform.parent.name} location {location} / sprite name {Image.sprite.name}");
                return;
            }

            // Added lazily to the image's GameObject the first time a usable shape exists.
            if (Collider2D == null)
            {
                var coll = Image.gameObject.AddComponent<PolygonCollider2D>();
                Collider2D = coll;
            }

            var hull = new List<Vector2>();
            Image.sprite.GetPhysicsShape(0, hull);

            Collider2D.SetPath(0, hull);

            Collider2D.enabled = true;
        }
    }
}
