/*
 * Shows one upgrade preview card beside a target card. ShowUpgradePreviewCard stores the target
 * CardPrefab, initialises the preview with an UpgradeCard built from the given card, shows its
 * tooltips and positions it. Update then repositions the preview every frame while a target is
 * set, and HideUpgradePreviewCard clears the target and hides the preview.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Interfaces;
using static Bravator.Core.Domain.SelectableCard;
using Bravator.Core.GameData;
using SceneMain.Prefabs;
using SceneMain.Windows.Enchant;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class UpgradeCardPreviewPrefab: MonoBehaviour
{
    public static UpgradeCardPreviewPrefab Instance { get; private set; }

    [SerializeField] private CardPrefab _previewPrefab;
    
    private CardPrefab _currentTargetCardPrefab;

    private void Awake()
    {
        // Instance is set unconditionally, so the last instance to wake wins.
        Instance = this;
        gameObject.SetActive(false);
    }

    private void Update()
    {
        UpdateView();
    }

    public void ShowUpgradePreviewCard(CardPrefab cardPrefab, string nextCardCode, ICard card)
    {
        _currentTargetCardPrefab = cardPrefab;

        _previewPrefab.Init(new UpgradeCard(card, card.Id, GlobalScope.GameDataManager),
            null, RecommendationState.Regular, false);

        _previewPrefab.ShowTooltips(_currentTargetCardPrefab.BackGround.transform.position);
        
        UpdateView();
    }

    public void HideUpgradePreviewCard()
    {
        // Returns early when the preview is already hidden, so repeated hide calls do nothing.
        if (!_previewPrefab.gameObject.activeSelf)
        {
            return;
        }
        
        _currentTargetCardPrefab = null;
        _previewPrefab.HideToolTips();
        _previewPrefab.gameObject.SetActive(false);
    }

    private void UpdateView()
    {
        if (_currentTargetCardPrefab == null)
        {
            return;
        }

        // Copies the target's scale so the preview appears at the same size.
        transform.localScale = _currentTargetCardPrefab.transform.localScale;

        var leftPosition = Screen.width / 2f;
        // isTargetCardLeft is true when the target lies right of the screen's middle, and in that
        // case the preview goes to the left.
        var isTargetCardLeft = _currentTargetCardPrefab.BackGround.transform.position.x > leftPosition;

        var targetCardWidth = _currentTargetCardPrefab.BackGround.rectTransform.sizeDelta.x / 2
                              * _currentTargetCardPrefab.transform.localScale.x;

        // The offset is half the preview width plus half the target width, times the resolution
        // factor. For example, widths of 200 at scale 1 with a factor of 1.5 give (100+100)·1.5 =
        // 300, so a target at x 1500 on a 1920-wide screen puts the preview at x 1200.
        var previewCardWidth = (_previewPrefab.BackGround.rectTransform.sizeDelta.x / 2
                               * _previewPrefab.transform.localScale.x + targetCardWidth)
                               * PlayerOptionsManager.Instance.ResolutionScaleFactor;

        var xRight = previewCardWidth;
        var xLeft = -previewCardWidth;

        _previewPrefab.transform.position = _currentTargetCardPrefab.transform.position
                                            + new Vector3(isTargetCardLeft ? xLeft : xRight, 0);
        // The preview is activated on each update.
        _previewPrefab.gameObject.SetActive(true);
    }
}
