/*
 * One soil piece at a map point, with its drawing layer and order and an optional obstacle; each
 * instance gets a new Guid.
 */
using System;
using Bravator.Core.Common;
using Bravator.Core.Domain.Obstacles;

namespace Bravator.Core.Domain
{
    public class TileSoil
    {
        public TileSoil(string soilCode, string soilFillType, Point location, string sortingLayerName, int sortingOrder, IObstacle obstacle = null)
        {
            SoilCode = soilCode;
            SoilFillType = soilFillType;
            Location = location;
            SortingLayerName = sortingLayerName;
            SortingOrder = sortingOrder;
            Obstacle = obstacle;
        }

        public Guid Id { get; } = Guid.NewGuid();
        public string SoilCode { get; }
        public string SoilFillType { get; }
        public Point Location { get; }
        public string SortingLayerName { get; }
        public int SortingOrder { get; }
        public IObstacle Obstacle { get; }
        public bool AvoidPlayerTile { get; set; }
        /// <summary>
        /// Image and translation keys are built from the codes: soil code "grass" with fill type
        /// "full" gives "grass_full_dark", "grass_full_light", "grass_title" and
        /// "grass_description".
        /// </summary>
        public string ImageDark => $"{SoilCode}_{SoilFillType}_dark";
        public string ImageLight => $"{SoilCode}_{SoilFillType}_light";
        public string TitleTranslation => SoilCode + "_title";
        public string DescriptionTranslation => SoilCode + "_description";
    }
}
