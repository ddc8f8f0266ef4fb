/*
 * Manages the aggro, contract and reusable signs shown above map objects, keeping at most one sign
 * of each kind per object id in three containers keyed by Guid. Awake registers for instant-kill
 * mission events so an InstantKill sign appears at the victim's position, and OnDestroy
 * unregisters only while the mission environment is still active. RemoveAllSignsFromObject clears
 * all three kinds for one id.
 */
using System;
using Global;
using SceneMain.Containers;
using SceneMain.Prefabs.Ui;
using Bravator.Core.Domain.Contracts;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;
using Bravator.Core.Utils;
using UnityEngine;
using Utils;
using Guid = System.Guid;

namespace SceneMain
{
    public class SignController : EntityPrefab, IConsumer<EntityInstantlyKilledEventArgs, MissionEvent>
    {
        [SerializeField] private GameObject _aggroSignPrefab;
        [SerializeField] private ContractSignPrefab _contractSignPrefab;
        [SerializeField] private SignPrefab _reusableSignPrefab;

        private GameObjectContainerWithId<Guid> _aggroSignsContainer;
        private EntityPrefabContainerWithId<ContractSignPrefab, Guid> _contractSignsContainer;
        private ReusableEntityPrefabContainerWithId<SignPrefab, Guid> _reusableSignsContainer;

        /// <summary>
        /// Raises a contract sign placed at a plain position; signs anchored to a transform are not
        /// offset.
        /// </summary>
        private const float ContractSignOffsetY = 0.2f;

        private void Awake()
        {
            var parentTransform = transform;
            _aggroSignsContainer = new GameObjectContainerWithId<Guid>(parentTransform);
            _contractSignsContainer = new EntityPrefabContainerWithId<ContractSignPrefab, Guid>(
                () => Instantiate(_contractSignPrefab), parentTransform);
            _reusableSignsContainer = new ReusableEntityPrefabContainerWithId<SignPrefab, Guid>(() => Instantiate(_reusableSignPrefab));
            // Requires the mission environment to be running when Awake runs, since it registers
            // with the mission messenger straight away.
            Core.MissionEnvironment.MissionMessenger.Register(MissionEvent.EntityInstantlyKilled, this);
        }

        public void AddReusableSignToObject(Guid id, Transform spawnAnchor, Enums.SignType signType, int count)
        {
            // TryActivateItem fails when the id already has a sign, and then the existing sign is
            // left unchanged.
            if (_reusableSignsContainer.TryActivateItem(id, out var reusableSignPrefab))
            {
                reusableSignPrefab.Init(id, spawnAnchor, signType, count);
            }
        }

        public void AddAggroSignToObject(Guid id, Transform spawnAnchor)
        {
            // The aggro prefab is only instantiated when the container needs a new object for this
            // id.
            _aggroSignsContainer.TryActivateItem(id, () => Instantiate(_aggroSignPrefab), out _, spawnAnchor);
        }

        public void RemoveAggroSignFromObject(Guid id)
        {
            _aggroSignsContainer.TryDeactivateItem(id);
        }

        public void AddContractSignToObject(Guid id, Transform spawnAnchor, IContract contract)
        {
            if (_contractSignsContainer.TryActivateItem(id, out var contractSignPrefab))
            {
                contractSignPrefab.Init(contract, spawnAnchor);
            }
            else
            {
                // The transform overload logs an error when the id already has a contract sign,
                // whereas the position overload below ignores that case silently.
                UnityConsole.LogError($"{typeof(SignController)} - {nameof(AddContractSignToObject)}: Object Id={id} already has the ContractSign!");
            }
        }
        public void AddContractSignToObject(Guid id, Vector3 position, IContract contract)
        {
            var offsetPosition = new Vector3(position.x, position.y + ContractSignOffsetY, position.z);

            if (_contractSignsContainer.TryActivateItem(id, out var contractSignPrefab))
            {
                contractSignPrefab.Init(contract, offsetPosition);
            }
        }

        public void RemoveContractSignFromObject(Guid id)
        {
            if (_contractSignsContainer.TryDeactivateItem(id, out var contractSignPrefab))
            {
                contractSignPrefab.Deactivate();
            }
        }

        public void RemoveAllSignsFromObject(Guid id)
        {
            RemoveAggroSignFromObject(id);
            RemoveContractSignFromObject(id);
            RemoveReusableSignFromObject(id);
        }

        public void Consume(EntityInstantlyKilledEventArgs eventArgs)
        {
            var attackTarget = eventArgs.AttackTarget;
            // The attack target's position is converted to a map point, and the sign is keyed by
            // the target's id so RemoveAllSignsFromObject can remove it later.
            SpawnReusableSignAtPosition(attackTarget.Id, Map2DHelper.ConvertToMapPoint(attackTarget.Position));
        }

        private void RemoveReusableSignFromObject(Guid id)
        {
            _reusableSignsContainer.TryDeactivateItem(id, out _);
        }

        private void SpawnReusableSignAtPosition(Guid id, Vector2 position)
        {
            if (_reusableSignsContainer.TryActivateItem(id, out var reusableSignPrefab))
            {
                reusableSignPrefab.Init(id, position, Enums.SignType.InstantKill);
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // The messenger is only reached while the mission environment is active; if it has
            // already ended, there is nothing left to unregister from.
            if (Core.MissionEnvironment.IsActive)
            {
                Core.MissionEnvironment.MissionMessenger.Remove(MissionEvent.EntityInstantlyKilled, this);
            }
        }
    }
}
