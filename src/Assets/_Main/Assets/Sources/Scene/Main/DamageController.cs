/*
 * Shows pooled floating damage numbers for damage dealt to entities that are not on the player
 * side. Start builds the pool under _container and subscribes to the mission messenger. Each
 * damage event is filtered by camera zoom and by map position against the screen. Only then is a
 * text taken from the pool and initialised with the element, the amount and the position.
 */
using Core;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.GameData;
using SceneMain;
using SceneMain.Containers;
using UnityEngine;
using Utils;

public class DamageController : MonoBehaviour
{
    [SerializeField] private DamageText _prefab;
    [SerializeField] private Transform _container;
    private ReusableEntityPrefabContainer<DamageText> _items;

    private void Start()
    {
        _items = new ReusableEntityPrefabContainer<DamageText>(() => Instantiate(_prefab), _container);
        MissionEnvironment.MissionMessenger.OnEntityDamaged += EntityDamaged;
    }

    private void EntityDamaged(object sender, EntityDamagedEventArgs eventArgs)
    {
        if (eventArgs.AttackTarget.IsOnPlayerSide)
            return;

        var cameraSize = MainController.Instance.Camera2DController.Camera.orthographicSize;
        // The zoom cut-off sits between the minimum and maximum orthographic sizes, at the
        // player's chosen fraction. For example, min 5, max 15 and option 0.5 give 10, so a camera
        // size of 12 shows no numbers. Mathf.Lerp clamps the fraction to 0..1.
        var maxSize = Mathf.Lerp( GameDataManager.Instance.Settings.MinOrthographicSize,
                                  GameDataManager.Instance.Settings.MaxOrthographicSize, 
                                  PlayerOptionsManager.Instance.CurrentZoomForShowDamageText);
        if (cameraSize > maxSize)
            return;

        var screenPosition = Map2DHelper.ConvertToMap(eventArgs.AttackTarget.AimPosition.ToVector3());
        if (MainController.Instance.Camera2DController.IsPositionOutOfScreen(screenPosition))
            return;

        _items
            .ActivateItem()
            .Init(eventArgs.Element, eventArgs.Damage, screenPosition);
    }
}
