/*
 * Base mini-map view that stores its square and places itself at the helper-computed mini-map
 * position, with a square image of the requested size. The base Init ignores mapObject, and
 * UpdateView ignores the map radius and show radius.
 */
using Bravator.Core.Common;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace SceneMain.Prefabs.Ui.MiniMap
{
    public class MiniMapEntity : MonoBehaviour, IMiniMapEntity
    {
        [SerializeField] protected Image Image;

        public Point Location { get; private set; }

        public virtual void Init<T>(Point location, T mapObject, float objectSize, float tileSize, float mapRadius, int showRadius) where T : class
        {
            Location = location;
            UpdateView(objectSize,tileSize, mapRadius, showRadius);
        }

        public virtual void UpdateView(float objectSize, float tileSize, float mapRadius, int showRadius)
        {
            transform.localPosition = MiniMapHelper.ConvertPointToCircleMiniMapTileView(Location, tileSize);
            Image.rectTransform.sizeDelta = Vector2.one * objectSize;
        }
    }
}
