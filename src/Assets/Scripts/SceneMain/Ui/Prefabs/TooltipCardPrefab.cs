/*
 * Holds a singleton that shows a preview card beside a target card. ShowTooltipPreviewCard sets
 * the target and loads the card model by code; UpdateView then places the preview and activates
 * it. Update repeats that placement while this object is active. Once the target leaves the active
 * hierarchy, the preview hides and the target is cleared. Awake records the instance and disables
 * this object.
 */
using Bravator.Core.Domain.Cards;
using Bravator.Core.GameData;
using SceneMain.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class TooltipCardPrefab : MonoBehaviour
{
    private global::SceneMain.Prefabs.CardPrefab _currentTargetCardPrefab;

    public static TooltipCardPrefab Instance { get; private set; }

    [SerializeField]
    private global::SceneMain.Prefabs.CardPrefab _previewPrefab;

    private void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    private void Update() => UpdateView();

    public void ShowTooltipPreviewCard(global::SceneMain.Prefabs.CardPrefab cardPrefab, string curseCode)
    {
        _currentTargetCardPrefab = cardPrefab;
        var model = GameDataManager.Instance.Cards.GetItem(curseCode);
        _previewPrefab.Init(model, null, Bravator.Core.Domain.SelectableCard.RecommendationState.None, false, false, false, true);
        UpdateView();
    }

    public void HideTooltipPreviewCard()
    {
        if (_previewPrefab.gameObject.activeSelf)
        {
            _currentTargetCardPrefab = null;
            _previewPrefab.gameObject.SetActive(false);
        }
    }

    private void UpdateView()
    {
        // With no target, nothing is laid out, which keeps per-frame updates cheap after hiding.
        if (_currentTargetCardPrefab == null)
        {
            return;
        }

        if (_currentTargetCardPrefab.gameObject.activeInHierarchy == false)
        {
            HideTooltipPreviewCard();
            return;
        }

        transform.localScale = _currentTargetCardPrefab.transform.localScale;

        // Screen side is judged by the target background's x against half the screen width. A card
        // on the right gets its preview on the left.
        var isCardFromRightSide = _currentTargetCardPrefab.BackGround.rectTransform.position.x > Screen.width / 2F;
        var cardOffsetX = _currentTargetCardPrefab.BackGround.rectTransform.sizeDelta.x / 2 * _currentTargetCardPrefab.transform.localScale.x;
        // The offset is half the preview width plus half the target width, each scaled by its
        // local scale, then by the resolution factor. For example, widths 200 and 200 at scale 1
        // and factor 1 give 200.
        var previewCardOffset = (_previewPrefab.BackGround.rectTransform.sizeDelta.x / 2 * _previewPrefab.transform.localScale.x + cardOffsetX)
            * PlayerOptionsManager.Instance.ResolutionScaleFactor;
        // Extra room for the tooltip window is added only when the target card has tooltips.
        var tooltipsOffset = _currentTargetCardPrefab.Tooltips == null || _currentTargetCardPrefab.Tooltips.Length == 0
            ? 0 : TooltipsWindowController.Instance.TooltipSizeX;
        var totalOffset = previewCardOffset + SceneMain.UiConstants.TooltipCardPrefabGapOffsetX + tooltipsOffset;
        var offsetSignAndValue = isCardFromRightSide ? -totalOffset : totalOffset;

        _previewPrefab.transform.position = _currentTargetCardPrefab.GetPosition() + new Vector3(offsetSignAndValue, 0, 0);

        _previewPrefab.gameObject.SetActive(true);
    }
}
