/*
 * Village building whose side depends on its quest line. It counts as captured and on the player
 * side once all quests are done, and as neutral before that. Completing the quest line also asks
 * the mediator to convert the village, but only if the mediator is a village events mediator. The
 * element defaults to Neutral and can be replaced through SetElement, which raises
 * OnElementChanged.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Interfaces.Mediators;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.LocalizationData;

namespace Bravator.Core.Domain
{
    public class Village : BaseBuilding, IEntityWithQuests, IEntityWithElement
    {
        public Village(IBuildingModel buildingModel, Point location, Element element, int[] questSteps) : base(buildingModel, location, null)
        {
            // A null element becomes Element.Neutral, so Element starts non-null.
            Element = element ?? Element.Neutral;
            QuestLine = new QuestLine(this, buildingModel.TitleTranslation, buildingModel.DescriptionTranslation, buildingModel.DescriptionTranslation, null, questSteps, null, null);
            QuestLine.OnAllQuestsCompleted += () => (Mediator as IVillageEventsMediator)?.OnConvertToPlayerVillage();
        }

        public event System.Action OnElementChanged;

        public QuestLine QuestLine { get; }
        IQuestLine IEntityWithQuests.QuestLine => QuestLine;
        public Element Element { get; private set; }
        public string Title => LocalizationDataManager.Translate(BuildingModel.TitleTranslation);
        public string DescriptionTranslation => BuildingModel.DescriptionTranslation;
        /// <summary>
        /// Icon is the model's code when the model is a string-keyed building model, and null
        /// otherwise.
        /// </summary>
        public string Icon => (BuildingModel as IBuildingModel<string>)?.Code;
        public bool IsCaptured => QuestLine.AllQuestsCompleted;
        public bool IsNeutral => !IsCaptured;
        public override bool IsOnPlayerSide => IsCaptured;

        public void SetElement(Element element)
        {
            Element = element;
            OnElementChanged?.Invoke();
        }
    }
}
