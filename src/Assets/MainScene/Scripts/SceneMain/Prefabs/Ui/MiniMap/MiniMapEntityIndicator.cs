/*
 * Mini-map marker that keeps itself on the map. A position farther from the centre than half of
 * mapRadius is pulled onto that circle at the same angle. It is then shown with an outline and
 * drawn unmasked so the mask does not clip it.
 */
using System;
using Global;
using Bravator.Core.Common;
using Bravator.Core.GameData;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace SceneMain.Prefabs.Ui.MiniMap
{
    public class MiniMapEntityIndicator : EntityPrefab, IMiniMapEntity
    {
        [SerializeField] protected Image Image;
        [SerializeField] protected Image OutlineImage;
        public Point Location { get; private set; }

        public virtual void Init<T>(Point location, T mapObject, float objectSize, float tileSize, float mapRadius, int showRadius) where T : class
        {
            Location = location;
            UpdateView(objectSize, tileSize, mapRadius, showRadius);
        }

        /// <summary>
        /// Stores the new square only; the marker moves on the next UpdateView.
        /// </summary>
        public void UpdateLocation(Point location)
        {
            Location = location;
        }

        public void UpdateView(float objectSize, float tileSize, float mapRadius, int showRadius)
        {
            Vector3 convertPointToCircleMiniMapTileView = MiniMapHelper.ConvertPointToCircleMiniMapTileView(Location, tileSize);
            // True when the point lies outside the circle. With mapRadius 300 the limit is 150; a
            // point at (120, 120) is about 169.7 away, so it is moved to about (106.1, 106.1).
            bool isCentralMapCircle = Math.Sqrt(Math.Pow(convertPointToCircleMiniMapTileView.x, 2) + Math.Pow(convertPointToCircleMiniMapTileView.y, 2)) > mapRadius/2;
            OutlineImage.enabled = isCentralMapCircle;
            Image.maskable = !isCentralMapCircle;
            if (isCentralMapCircle)
            {
                Vector3 zPoint = convertPointToCircleMiniMapTileView.normalized;
                float angle = Mathf.Atan2(zPoint.y, zPoint.x);
                float x = Mathf.Cos(angle) * mapRadius/2;
                float y = Mathf.Sin(angle) * mapRadius/2;
                transform.localPosition = new Vector2(x,y);
            }
            else
                transform.localPosition = convertPointToCircleMiniMapTileView;
            Image.rectTransform.sizeDelta = Vector2.one * objectSize;
            // The outline is one eighth larger than the image, so an object size of 16 gives an
            // outline of 18.
            OutlineImage.rectTransform.sizeDelta = Vector2.one * (objectSize + objectSize/8f) ;
        }
    }
}
