/*
 * Keeps a row of status icons for the campaign's ascensions and artifacts in step with campaign
 * state. OnEnable rebuilds the row from the campaign. Artifact-added messages append one icon, the
 * artifact-removed event takes one away, and a finished campaign empties the row. Icons are pooled
 * in an object container and indexed by code in a dictionary. The wooden-toys methods use that
 * dictionary to attach or detach a cooldown provider on that single icon.
 */
using System.Collections.Generic;
using Core.ObjectsPrefabs;
using Bravator.Core;
using static Bravator.Core.Domain.Environments.CampaignScope;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers.CampaignConsumers;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using SceneMain.Containers;
using SceneMain.Helpers;
using SceneMain.Prefabs.Ui;
using UnityEngine;
using GlobalScope = Bravator.Core.Domain.Environments.GlobalScope;

namespace SelectMenu
{
    public class ArtifactsController : CampaignMonoBehaviour, IOnCampaignFinishedConsumer, IOnCampaignArtifactAddedConsumer
    {
        [SerializeField] 
        private StatusPrefab _artifactStatusPrefab;
        
        [SerializeField]
        private Transform _artifactsContainerTransform;
        
        /// <summary>
        /// Created on the first OnEnable. Clear, CreateStatus and OnArtifactRemoved use it without
        /// a null check.
        /// </summary>
        private ObjectContainer<StatusPrefab> _artifactStatusContainer;

        /// <summary>
        /// Maps each artifact code, plus the fixed key "AscensionStatus" for the ascension icon, to
        /// its active icon; initial capacity is 20. Codes must be unique, because Dictionary.Add in
        /// CreateStatus throws on a repeated key.
        /// </summary>
        private readonly Dictionary<string, StatusPrefab> _artifactPrefabs = new(20);
        
        public bool HasActiveArtifacts => _artifactPrefabs.Count > 0;

        public override void Awake()
        {
            base.Awake();
            
            // Unlike the added and finished notifications, removal arrives as a C# event. It is
            // subscribed here and unsubscribed in OnDestroy.
            Core.CampaignEnvironment.CampaignMessenger.OnArtifactRemoved += OnArtifactRemoved;
        }

        private void OnEnable()
        {
            if (_artifactStatusContainer == null)
            {
                _artifactStatusContainer = new ObjectContainer<StatusPrefab>(_artifactsContainerTransform);
            }
            
            // Clearing first makes every enable a full rebuild. This keeps icons from an earlier
            // enable from being duplicated and stops CreateStatus from adding an existing key.
            Clear();

            // All ascensions share one icon, created before the artifact icons, and only when at
            // least one ascension exists.
            if (CampaignService.Campaign.Ascensions.Length > 0)
            {
                CreateAscensionStatus(CampaignService.Campaign.Ascensions);                
            }

            foreach (var artifactCode in Core.CampaignEnvironment.CampaignService.Campaign.Artifacts)
            {
                CreateArtifactStatus(artifactCode);
            }
        }

        public void OnCampaignFinished()
        {
            Clear();
        }

        public void OnArtifactAdded(string artifactCode)
        {
            CreateArtifactStatus(artifactCode);
        }

        private void CreateAscensionStatus(string[] ascensionCodes)
        {
            var statusTitle = LocalizationDataManager.Translate("AscensionStatusTitle");
            var statusDescription = AscensionViewHelper.GetOverallAscensionsDescription(ascensionCodes);
            CreateStatus("AscensionStatus", "ascension_icon", statusTitle, statusDescription);
        }

        private void CreateArtifactStatus(string artifactCode)
        {
            var artifactModel = GlobalScope.GameDataManager.Artifacts.GetItem(artifactCode);
            var title = LocalizationDataManager.Translate(artifactModel.TitleTranslation);
            var description = ArtifactViewHelper.GetArtifactDescription(artifactModel);
            CreateStatus(artifactCode, artifactModel.Image, title, description);
        }

        private void CreateStatus(string code, string image, string title, string description)
        {
            var statusPrefab = _artifactStatusContainer.ActivateItem(
                () => Instantiate(_artifactStatusPrefab)
            );
            statusPrefab.Init(image, title, description, 1);
            
            _artifactPrefabs.Add(code, statusPrefab);
        }

        private void OnArtifactRemoved(object sender, ArtifactRemovedEventArgs eventArgs)
        {
            // The indexer throws KeyNotFoundException when no icon is registered for the code. The
            // icon goes back to the container before its dictionary entry is dropped.
            var artifactStatusPrefab = _artifactPrefabs[eventArgs.ArtifactCode];
            _artifactStatusContainer.DeactivateItem(artifactStatusPrefab);
            _artifactPrefabs.Remove(eventArgs.ArtifactCode);
        }

        private void Clear()
        {
            // The dictionary and the container are cleared together, so no dictionary entry is
            // left pointing at an icon the container has taken back.
            _artifactPrefabs.Clear();
            
            _artifactStatusContainer.Clear();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // The messenger may already be gone during teardown, so the handler is unsubscribed
            // only when it still exists.
            if (Core.CampaignEnvironment.CampaignMessenger != null)
            {
                Core.CampaignEnvironment.CampaignMessenger.OnArtifactRemoved -= OnArtifactRemoved;
            }
        }
        
        public void ActivateWoodenToysCooldownProvider(ICooldownProvider woodenToysCooldownProvider)
        {
            // Does nothing when the provider is null or when no wooden toys artifact icon is
            // currently shown.
            if (woodenToysCooldownProvider != null && _artifactPrefabs.TryGetValue("artifact_wooden_toys", out StatusPrefab statusPrefab))
            {
                statusPrefab.ActivateCooldownProvider(woodenToysCooldownProvider);
            }
        }

        public void DeactivateWoodenToysCooldownProvider()
        {
            // Safe to call whether or not the icon exists; a missing key is simply skipped.
            if (_artifactPrefabs.TryGetValue("artifact_wooden_toys", out StatusPrefab statusPrefab))
            {
                statusPrefab.DeactivateCooldownProvider();
            }
        }
    }
}
