/*
 * Builds a redraw tooltip whose text fills live mission values into a translated template. Each
 * read of Tooltips builds a new single-entry array, so the numbers are current at display time.
 */
using System.Collections.Generic;
using System.Linq;
using Core;
using Bravator.Core.Common;
using Bravator.Core.Domain.RedrawModule;
using Bravator.Core.LocalizationData;
using SceneMain.Components;
using UnityEngine;
using Utils;

public class RedrawTooltipVictimComponent : TooltipVictimComponent
{
    public override TooltipInfo[] Tooltips => new[] { new TooltipInfo(null, GetDescription(), _useLarge) };

    private string GetDescription()
    {
        // Returns null when there is no translation key or no active mission.
        if (string.IsNullOrEmpty(_descriptionTranslation) ||  
            !MissionEnvironment.IsActive)
        {
            return null;
        }
        
        var textFromLoc = LocalizationDataManager.Translate(_descriptionTranslation);
        var parameters = new Dictionary<string, object>()
        {
            {"#number#", MissionEnvironment.PlayerDeckService.CurrentHandCardCount},
            {"#seconds#", MissionEnvironment.RedrawService.NextRedrawWaveSpawnPenalty}
        };

        // Replaces each token in turn. For example, a template with #number# and a hand of 5 cards
        // shows 5 in that place.
        textFromLoc = parameters.Aggregate(textFromLoc, 
                                           (current, parameter) => current
                                               .Replace(parameter.Key, parameter.Value.ToString()));

        return textFromLoc;
    }
}
