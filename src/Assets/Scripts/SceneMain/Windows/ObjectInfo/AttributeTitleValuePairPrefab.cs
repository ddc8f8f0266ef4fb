/*
 * Fills a title/value UI row, either from a ready pair of strings or from an entity attribute. For
 * an attribute, the title is the translated model title (empty if the translation is null). The
 * value is formatted through AttributeInfoHelper with a type argument chosen from the attribute
 * type. Bool attributes show a translated key for the boolean value, and any other unlisted type
 * throws NotSupportedException.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;

namespace SceneMain.Windows.ObjectInfo
{
	public class AttributeTitleValuePairPrefab : BaseTitleValuePairPrefab
	{
		public void Init(Tuple<string, string> statInfo)
		{
			UpdateText(statInfo.Item1, statInfo.Item2);
		}

		public void Init(IEntityWithAttributes entity, AttributeModel attributeModel)
		{
			string title = LocalizationDataManager.Translate(attributeModel.TitleTranslation) ?? "";
			// Int and List attributes are read as int; Flags and Float attributes are read as
			// float.
			var value = attributeModel.Type switch
			{
				AttributeType.Int => AttributeInfoHelper.GetInfoAttributeFormattedText<int>(entity, attributeModel),
				AttributeType.List => AttributeInfoHelper.GetInfoAttributeFormattedText<int>(entity, attributeModel),
				AttributeType.Flags => AttributeInfoHelper.GetInfoAttributeFormattedText<float>(entity, attributeModel),
				AttributeType.Float => AttributeInfoHelper.GetInfoAttributeFormattedText<float>(entity, attributeModel),
				AttributeType.Bool => LocalizationDataManager.Translate(UiConstants.GetBoolTranslationKey(entity.GetAttributeValue<bool>(attributeModel.Code))),
				_ => throw new NotSupportedException($"AttributeInfoPrefab: AttributeType {attributeModel.Type} is not supported!")
			};
			UpdateText(title, value);
		}
	}
}
