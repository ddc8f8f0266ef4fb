using Bravator.Core.Common;
using UnityEngine;
using Utils;

public partial class UnitHighlightComponent : BaseHighlightComponent<BoxCollider2D>
{
    private const float WidthColliderRatio = 0.175f;

    public void Init(Bravator.Core.Domain.Interfaces.IUnit unit)
    {
        Init();
        if (Collider2D != null)
        {
            // The box keeps the prefab's height and is as wide as the unit's body: a share of a tile, grown by the unit's scale.
            var scale = unit.GetAttributeValue<float>(Bravator.Core.GameData.Enums.AttributeEnum.Scale);
            Collider2D.size = new Vector2(WidthColliderRatio * scale, Collider2D.size.y);
        }

        // The collider starts off. UpdateCollider2D turns it on only where the unit may be
        // clicked.
        DisableCollider2D();
    }

    public void UpdateCollider2D(Point location)
    {
        if (Image == null)
        {
            return;
        }

        // Enabled only in an active mission, inside the input controller's active zone, and where
        // the point is not fully fogged.
        if (Core.MissionEnvironment.IsActive && InputController.Instance.LocationInActiveCollider2DZone(location) &&
            !Core.MissionEnvironment.FogService.PointIsFullFog(location))
        {
            EnableCollider2D();
        }
        else
        {
            DisableCollider2D();
        }
    }
}
