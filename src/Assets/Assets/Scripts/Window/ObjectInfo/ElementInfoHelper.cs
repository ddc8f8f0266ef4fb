/*
 * Builds display strings and ElementInfo objects for elements. Each method looks up the element
 * model through GameDataManager.Instance.Elements.GetItem and translates its title with
 * LocalizationDataManager. Colors are applied as rich-text `<color=#hex>` tags built from the
 * model's FontColor. ObjectInfoHelper uses GetFormattedElementCode to list a contract's adaptation
 * elements.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Common.Helpers;
using Bravator.Core.Domain;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;

namespace SceneMain.Windows.ObjectInfo
{
    public static class ElementInfoHelper
    {
        public static string GetFormattedElementCode(ElementCode elementCode)
        {
            // ElementCode.None is never looked up and yields null. string.Join in ObjectInfoHelper
            // renders that null as an empty entry.
            if (elementCode != ElementCode.None)
            {
                var element = GameDataManager.Instance.Elements.GetItem(elementCode);
                var elementTitle = LocalizationDataManager.Translate(element.TitleTranslation);
                return $"<color=#{element.FontColor.ToHex()}>{elementTitle}</color>";
            }

            return null;
        }

        /// <summary>
        /// Returns false only for a null or empty dictionary. A dictionary whose keys are all None
        /// still returns true, with an empty string. Lines follow the dictionary's enumeration
        /// order.
        /// </summary>
        public static bool TryGetFormattedElementsToEmpower(Dictionary<ElementCode, int> elementsToEmpower,
            out string result)
        {
            if (elementsToEmpower.IsNullOrEmpty())
            {
                result = null;
                return false;
            }

            var stringBuilder = new StringBuilder();
            foreach (var pair in elementsToEmpower)
            {
                if (pair.Key != ElementCode.None)
                {
                    stringBuilder.AppendLine(GetFormattedElementCodeToEmpower(pair.Key, pair.Value));
                }
            }

            // TrimEnd drops the newline left by the last AppendLine, so the result has no trailing
            // line break.
            result = stringBuilder.ToString().TrimEnd();
            return true;
        }

        private static string GetFormattedElementCodeToEmpower(ElementCode elementCode, int level)
        {
            var element = GameDataManager.Instance.Elements.GetItem(elementCode);
            var elementTitle = LocalizationDataManager.Translate(element.TitleTranslation);
            // The translated "EmpowerElementDescription" template receives the level as {0}, the
            // hex color as {1} and the element title as {2}.
            return string.Format(LocalizationDataManager.Translate("EmpowerElementDescription"), level,
                element.FontColor.ToHex(), elementTitle);
        }

        /// <summary>
        /// Uses only the first upgrade whose AttributeCode is Element, and parses its ReplaceEnum
        /// string as an ElementCode. A null array, no matching upgrade, a null ReplaceEnum or an
        /// unparseable string all give None.
        /// </summary>
        public static ElementCode GetElementCodeFromUpgrades(AttributeUpgradeModel[] upgrades)
        {
            var elementAttributeUpgrade =
                upgrades?.FirstOrDefault(x => x.AttributeCode == AttributeEnum.Element);
            var replaceEnum = elementAttributeUpgrade?.ReplaceEnum;
            if (replaceEnum != null &&
                System.Enum.TryParse(replaceEnum, out ElementCode elementCode))
            {
                return elementCode;
            }

            return ElementCode.None;
        }

        /// <summary>
        /// Resolves the model from the element's code and keeps the element's own level.
        /// </summary>
        public static ElementInfo GetElementInfo(Element element)
        {
            return GetElementInfo(GameDataManager.Instance.Elements.GetItem(element.Code), element.Level);
        }

        public static ElementInfo GetElementInfo(ElementModel elementModel, int elementLevel)
        {
            return new ElementInfo(elementModel, elementLevel);
        }

        public static ElementInfo GetElementInfo(IEntityWithAttributesModel model, int elementLevel)
        {
            // The element code comes from the model's attributes through ElementHelper. The code
            // is then resolved like the other overloads.
            var elementCode = ElementHelper.GetElementCodeFromAttributes(model.Attributes);
            return GetElementInfo(GameDataManager.Instance.Elements.GetItem(elementCode), elementLevel);
        }

        /// <summary>
        /// Wraps arbitrary text in the element's color. Unlike GetFormattedElementCode, there is no
        /// None check before the lookup.
        /// </summary>
        public static string GetColoredStringByElement(string text, ElementCode elementCode)
        {
            var elementModel = GameDataManager.Instance.Elements.GetItem(elementCode);
            return $"<color=#{elementModel.FontColor.ToHex()}>{text}</color>";
        }
    }
}
