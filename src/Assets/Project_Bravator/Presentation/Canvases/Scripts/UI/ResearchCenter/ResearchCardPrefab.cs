/*
 * Sets up a wrapped card view from a card model with fixed flags, shrinks it to 0.75 scale and
 * shows it.
 */
using Bravator.Core.GameData.Models;
using UnityEngine;
using SceneMain.Prefabs;

public class ResearchCardPrefab: MonoBehaviour
{
    [SerializeField]
    private CardPrefab _card;

    internal void Init(CardModel model)
    {
        _card.Init(model, null, default(Bravator.Core.Domain.SelectableCard.RecommendationState), false, true, false, true);
        _card.SetCustomScaleData(.75f, .75f);
        gameObject.SetActive(true);
    }
}
