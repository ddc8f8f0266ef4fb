/*
 * Builds the rich-text value strings shown in attribute info rows. It picks a display format from
 * the attribute model and colors the value red or green when the entity's effective value is below
 * or above its basic value. The public entry points resolve the model, then produce either a
 * current/max pair, a damage range for Attack, or a single formatted value. GetStringValue turns
 * raw numbers into display forms such as grids, percentages or per-minute rates.
 */
using System;
using System.Globalization;
using Bravator.Core.Common.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;

namespace SceneMain.Windows.ObjectInfo
{
    public static class AttributeInfoHelper
    {
        /// <summary>
        /// Unity rich-text wrappers: the red one marks values below the basic value, the green one
        /// values above it.
        /// </summary>
        private const string RedColorTextFormat = "<color=#FF0000>{0}</color>";
        public const string GreenColorTextFormat = "<color=#00FF00>{0}</color>";
    
        public static string GetInfoAttributeFormattedText<T>(IEntityWithAttributes entity, AttributeEnum attributeCode)
		{
            var attributeModel = GameDataManager.Instance.Attributes.GetItem(attributeCode);
	        return GetInfoAttributeFormattedText<T>(entity, attributeModel);
        }
    
        /// <summary>
        /// An attribute with a current value becomes "current/max", e.g. current 5, value 10 and
        /// basic 12 give "5/&lt;red&gt;10&lt;/red&gt;"; only the max part is colored. Attack
        /// becomes a damage range instead. If that range is null (no basic damage), or the
        /// attribute has no current value, the plain formatted value is returned.
        /// </summary>
        public static string GetInfoAttributeFormattedText<T>(IEntityWithAttributes entity, AttributeModel attributeModel)
        {
	        string result = null;
			if (attributeModel.HasCurrentValue)
			{
				if (attributeModel.Code == AttributeEnum.Attack)
				{
					result = GetDamageFormattedText(entity);
				}
				else
				{
					var curValue = entity.GetAttributeCurrentValue<T>(attributeModel.Code);
					var maxValue = GetValueFormattedText<T>(entity, attributeModel);

					result = $"{curValue}/{maxValue}";
				}
			}

			return result ?? GetValueFormattedText<T>(entity, attributeModel);
		}

		/// <summary>
		/// A T that is not IComparable&lt;T&gt; falls back to ToString, with no coloring and no
		/// format from GetStringValue.
		/// </summary>
		private static string GetValueFormattedText<T>(IEntityWithAttributes entity, AttributeModel attributeModel)
		{
			string result;
			var attributeValue = entity.GetAttributeValue<T>(attributeModel.Code);

			if (attributeValue is IComparable<T> comparableValue)
			{
	            var basicValue = entity.GetAttributeBasicValue<T>(attributeModel.Code);
				string attributeValueStr = GetStringValue(attributeModel, attributeValue);
				result = comparableValue.CompareTo(basicValue) < 0
							  ? string.Format(RedColorTextFormat, attributeValueStr)
							  : comparableValue.CompareTo(basicValue) > 0
								  ? string.Format(GreenColorTextFormat, attributeValueStr)
								  : attributeValueStr;
			}
			else
			{
				result = attributeValue.ToString();
			}

			return result;
		}

		/// <summary>
		/// T must match the unboxing cast of the chosen format: float for TimeInterval, int for
		/// Distance and Percentage. Any other T makes the cast throw InvalidCastException.
		/// </summary>
		public static string GetStringValue<T>(AttributeModel attributeModel, T value)
		{
			switch (attributeModel.AttributeFormat)
			{
				case AttributeFormat.TimeInterval:
				{
					float floatValue = (float) (object) value;

					if (floatValue == 0f)
					{
						return "-";
					}

					// Shown as 60 divided by the value, rounded to two decimals in invariant
					// culture: 0.5 gives "120" and 40 gives "1.5". A zero value shows "-" instead
					// of dividing.
					var time = 60f / floatValue;
					return Math.Round(time, 2)
							   .ToString(CultureInfo.InvariantCulture);
				}
				case AttributeFormat.Distance:
				{
					int distanceValue = (int) (object) value;

					if (distanceValue < 0)
					{
						return "-";
					}

					// A radius becomes the side of a square grid centered on the object: 2 gives
					// "5x5" and 0 gives "1x1". Negative values show "-".
					int distanceGrid = distanceValue * 2 + 1;
					return $"{distanceGrid}x{distanceGrid}";
				}
				case AttributeFormat.Percentage:
				{
					int intValue = (int) (object) value;

					// Zero shows as "-"; otherwise 25, for example, becomes "25 %".
					if (intValue == 0)
					{
						return "-";
					}
						
					return $"{intValue} %";
				}
				default:
					return value.ToString();
			}
		}
		
		/// <summary>
		/// Returns null when basic damage is not positive, which makes the caller fall back to the
		/// plain value. Otherwise it shows "min - max", where max is attack plus basic damage
		/// summed via MathHelper.SumIntWithoutOverflow. For example, attack 10 and basic damage 5
		/// give "10 - 15", colored by comparing attack with its basic value.
		/// </summary>
		private static string GetDamageFormattedText(IEntityWithAttributes entity)
		{
			string resultAttackText = null;
			int basicDamage = entity.GetAttributeValue<int>(AttributeEnum.BasicDamage);
			if (basicDamage > 0)
			{
				int attack = entity.GetAttributeValue<int>(AttributeEnum.Attack);
				var maxDamage = MathHelper.SumIntWithoutOverflow(attack, basicDamage);
				var damageText = $"{attack} - {maxDamage}";

				var basicAttack = entity.GetAttributeBasicValue<int>(AttributeEnum.Attack);
				if (attack < basicAttack)
				{
					resultAttackText = string.Format(RedColorTextFormat, damageText);
				}
				else if (attack > basicAttack)
				{
					resultAttackText = string.Format(GreenColorTextFormat, damageText);
				}
				else
				{
					resultAttackText = damageText;
				}
			}
			return resultAttackText;
		}
    }
}
