/*
 * Builds a log line for a buff event: an icon name, a localized message and the event's
 * importance, all fixed at construction. No card is offered on hover.
 */
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.InGameEventParameters;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using SceneMain.Helpers;

namespace SceneMain.InGameLogEntries
{
    public class BuffLogEntry : ILogEntry
    {
        public BuffLogEntry(InGameEventModel inGameEventModel, BuffInGameEventParameters parameters)
        {
            // The icon comes from the buff's status item when it has one, else from its perk, else
            // it stays null; a buff with both codes uses the status item.
            IconName = GetBuffIconName(parameters.BuffModel);
            Message = GetFormattedMessage(inGameEventModel, parameters.BuffModel);
            Importance = inGameEventModel.LogMessageImportance;
        }

        public string IconName { get; }
        public string Message { get; }
        public LogMessageImportance Importance { get; }
        public Bravator.Core.Domain.Cards.ICardData HoverCardData => null;

        private string GetBuffIconName(BuffModel buffModel)
        {
            string spriteName = null;

            if (!string.IsNullOrEmpty(buffModel.StatusItemCode))
            {
                // The result of GetItem is used without a null check, so the code must exist in
                // the game data.
                spriteName = GlobalScope.GameDataManager.Items.GetItem(buffModel.StatusItemCode).Image;
            }
            else if (!string.IsNullOrEmpty(buffModel.PerkCode))
            {
                spriteName = GlobalScope.GameDataManager.Perks.GetItem(buffModel.PerkCode).Image;
            }

            return spriteName;
        }

        private string GetFormattedMessage(InGameEventModel inGameEventModel, BuffModel buffModel)
        {
            var message = LocalizationDataManager.Translate(inGameEventModel.LogMessageCode);
            
            // If the buff resolves to a perk, the perk's title and formatted description are used;
            // otherwise the buff's own title and description translations are used.
            var perkModel = PerkViewHelper.GetPerkModelFromBuff(buffModel);
            string titleTranslationCode;
            string description;
            if (perkModel != null)
            {
                titleTranslationCode = perkModel.TitleTranslation;
                description = PerkViewHelper.GetPerkFormattedDescription(perkModel);
            }
            else
            {
                titleTranslationCode = buffModel.TitleTranslation;
                description = LocalizationDataManager.Translate(buffModel.DescriptionTranslation);
            }
            
            var title = LocalizationDataManager.Translate(titleTranslationCode);
            // The translated template takes the title as {0} and the description as {1}.
            return string.Format(message, title, description);
        }
    }
}
