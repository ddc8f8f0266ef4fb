/*
 * Collects the tooltips shown for a card's data. It first adds one entry per explicit tooltip the
 * card lists, then one fixed dynamic tooltip for each matching property. Every entry comes from
 * TooltipInfoFactory. They are gathered in a pooled list and copied to an array once, at
 * construction.
 */
using Bravator.Core.Domain.Cards;
using Bravator.Core.GameData.Enums;
using UnityEngine.Pool;

namespace SceneMain.TooltipInfos
{
    public class CardDataObjectTooltip : IObjectTooltip
    {
        public TooltipInfo[] Tooltips { get; }
        
        public CardDataObjectTooltip(ICardData cardData)
        {
            Tooltips = GetTooltips(cardData);
        }

        private static TooltipInfo[] GetTooltips(ICardData cardData)
        {
            // The pooled list goes back to the pool when the using block ends, so the result is
            // copied into a new array before leaving it.
            using (ListPool<TooltipInfo>.Get(out var result))
            {
                // Explicit tooltips come first, in their listed order. A null list adds nothing.
                if (cardData.Tooltips != null)
                {
                    foreach (var tooltip in cardData.Tooltips)
                    {
                        var tooltipInfo = TooltipInfoFactory.GetTooltipInfo(tooltip);
                        result.Add(tooltipInfo);
                    }
                }

                // Each check below is independent, so one card can collect several dynamic
                // tooltips, appended in this fixed order.
                if (cardData.IsBravatorCard)
                {
                    var tooltipInfo = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_orxcard");
                    result.Add(tooltipInfo);
                }

                // Adaptation is keyed on the codes being non-null, not on how many there are, so
                // an empty collection still adds this tooltip.
                if (cardData.AdaptationElementCodes != null)
                {
                    var tooltipInfo = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_adaptation");
                    result.Add(tooltipInfo);
                }

                if (cardData.IsHoliday)
                {
                    var tooltipInfo = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_holiday");
                    result.Add(tooltipInfo);
                }

                if (cardData.HasNomadLand)
                {
                    var tooltipInfo = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_nomadland");
                    result.Add(tooltipInfo);
                }

                // The circle tooltip needs all three conditions: a spell card, a non-null target
                // list, and Circle among the targets.
                if (cardData.CardType == CardType.Spell && cardData.CardSpawnTargets != null && cardData.CardSpawnTargets.Contains(EntityType.Circle))
                {
                    var tooltipInfo = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_circle");
                    result.Add(tooltipInfo);
                }

                if (cardData.IsContract)
                {
                    var tooltipInfo = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_contract");
                    result.Add(tooltipInfo);
                }

                // Any boreal unit code that is neither null nor empty adds the boreal house
                // tooltip.
                if (!string.IsNullOrEmpty(cardData.BorealUnitCode))
                {
                    var tooltipInfo = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_boreal_house");
                    result.Add(tooltipInfo);
                }

                if (cardData.IsBorealShop)
                {
                    var tooltipInfo = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_boreal_shop");
                    result.Add(tooltipInfo);
                }

                if (cardData.HasHolidayPower)
                {
                    var tooltipInfo = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_holiday_power");
                    result.Add(tooltipInfo);
                }

                return result.ToArray();
            }
        }
    }
}
