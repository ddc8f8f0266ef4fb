/*
 * Vault building that starts fogged and inactive. Its quest line is built from the vault model's
 * translations, its icon and the given quest steps, and it sets IsActive once all quests complete.
 * Unfog clears the fog only once and raises both fog events.
 */
using System;
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;

namespace Bravator.Core.Domain
{
    public class Vault : BaseBuilding, IEntityWithQuests, IFoggedEntity
    {
        private bool _isFogged = true;

        public Vault(VaultModel vaultModel, Point location, int[] questSteps) : base(vaultModel, location, null)
        {
            QuestLine = new QuestLine(this, vaultModel.TitleTranslation, vaultModel.QuestDescriptionTranslation, vaultModel.UnlockDescriptionTranslation,
                vaultModel.IndicatorIconName, questSteps, null, null);
            // IsActive has a private setter, so completing the quest line is the only path to
            // activation shown here.
            QuestLine.OnAllQuestsCompleted += () => IsActive = true;
        }

        public event EventHandler OnUnfogged;
        public event Action<bool> OnIsFoggedChanged;

        public new VaultModel BuildingModel => (VaultModel)base.BuildingModel;
        public QuestLine QuestLine { get; }
        IQuestLine IEntityWithQuests.QuestLine => QuestLine;
        public string Title => LocalizationDataManager.Translate(BuildingModel.TitleTranslation);
        public string DescriptionTranslation => BuildingModel.DescriptionTranslation;
        public string Icon => BuildingModel.IndicatorIconName;
        public bool IsActive { get; private set; }
        public bool IsFogged => _isFogged;

        public void Unfog()
        {
            if (!_isFogged)
            {
                return;
            }
            // The flag is cleared before the events fire, so a handler that calls Unfog again
            // returns early. OnIsFoggedChanged is raised before OnUnfogged.
            _isFogged = false;
            OnIsFoggedChanged?.Invoke(false);
            OnUnfogged?.Invoke(this, EventArgs.Empty);
        }
    }
}
