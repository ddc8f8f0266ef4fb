/*
 * A mini-map marker at a map Location, redrawn from the object size, tile size, map radius and
 * shown radius.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;

namespace SceneMain.Prefabs.Ui.MiniMap
{
    public interface IMiniMapEntity
    {
        Point Location { get; }

        void UpdateView(float objectSize, float tileSize, float mapRadius, int showRadius);
    }
}
