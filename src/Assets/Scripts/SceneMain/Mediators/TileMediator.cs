/*
 * Passes a tile's neutrality change to its TilePrefab; this is the only event the mediator
 * carries.
 */
using Bravator.Core.Domain;
using SceneMain.Prefabs;

namespace SceneMain.Mediators
{
    public class TileMediator : ITileMediator
    {
        private readonly TilePrefab _tilePrefab;

        public TileMediator(TilePrefab tilePrefab)
        {
            _tilePrefab = tilePrefab;
        }

        public void IsNeutralChanged(bool isNeutral)
        {
            _tilePrefab.IsNeutralChanged(isNeutral);
        }
    }
}
