using Bravator.Core.Common;
using UnityEngine;
using Utils;

public partial class UnitHighlightComponent : BaseHighlightComponent<BoxCollider2D>
{
    private const float WidthColliderRatio = 0.175f;

    public void Init(Bravator.Core.Domain.Interfaces.IUnit unit)
    {
        Init();
        DisableCollider2D();
    }

    public void UpdateCollider2D(Point location)
    {
        if (Image == null)
        {
            return;
        }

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
