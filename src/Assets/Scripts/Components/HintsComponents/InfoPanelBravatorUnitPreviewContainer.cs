/*
 * Shows previews of units given by code, split into a small-unit row and a big-unit row by each
 * preview's IsSmallBravator flag. Previews are created on first request and cached by code, so
 * later calls reuse the same instances. ShowPreview activates and places the requested previews
 * but hides nothing, so previews from an earlier call stay visible until HidePreview deactivates
 * every cached instance. Each row is laid out left to right and centred by resizing its container,
 * and the row transforms move vertically depending on which rows have content.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class InfoPanelBravatorUnitPreviewContainer : MonoBehaviour
{
    [SerializeField] private BravatorUnitPreviewPrefab _previewBravatorPrefab;
    [SerializeField] private RectTransform _smallBravatorPreviewTransform;
    [SerializeField] private RectTransform _smallBravatorPreviewContainer;
    [SerializeField] private RectTransform _bigBravatorPreviewTransform;
    [SerializeField] private RectTransform _bigBravatorPreviewContainer;

    /// <summary>
    /// Holds every created preview, keyed by code; it is the cache GetPreviewBravatorPrefab checks
    /// and the set HidePreview walks.
    /// </summary>
    private Dictionary<string, BravatorUnitPreviewPrefab> _allBravatorPrefabs = new();
    private Dictionary<string, BravatorUnitPreviewPrefab> _smallBravatorPrefabs = new();
    private Dictionary<string, BravatorUnitPreviewPrefab> _bigBravatorPrefabs = new();

    private const float WidthSpacingRatio = -0.2f;
    /// <summary>
    /// Row heights: a row shown alone goes to y 100; when both rows have items, the small row goes
    /// to 50 and the big row to 130.
    /// </summary>
    private const int AloneContainerYPosition = 100;
    private const int SmallTransformYPosition = 50;
    private const int BigTransformYPosition = 130;

    public void ShowPreview(IEnumerable<string> bravatorCodes)
    {
        var prefabs = bravatorCodes.Select(GetPreviewBravatorPrefab).ToList();
        
        var smallBravatorPrefabs = prefabs.Where(x => x.IsSmallBravator).ToArray();
        
        ShowPrefabs(_smallBravatorPreviewContainer, smallBravatorPrefabs);

        // Except compares instances and yields each big preview once even if its code was passed
        // twice, while the small array keeps such repeats.
        var bigBravatorPrefabs = prefabs.Except(smallBravatorPrefabs).ToArray();
        
        ShowPrefabs(_bigBravatorPreviewContainer, bigBravatorPrefabs);

        // When both rows have items each gets its own height; otherwise the non-empty row moves to
        // the alone height, and an empty input falls into the small-row branch.
        if (bigBravatorPrefabs.Length != 0 && smallBravatorPrefabs.Length != 0)
        {
            _smallBravatorPreviewTransform.localPosition = new Vector3(_smallBravatorPreviewTransform.localPosition.x, SmallTransformYPosition);
            _bigBravatorPreviewTransform.localPosition = new Vector3(_bigBravatorPreviewTransform.localPosition.x, BigTransformYPosition);
        }
        else if (bigBravatorPrefabs.Length == 0)
        {
            _smallBravatorPreviewTransform.localPosition = new Vector3(_smallBravatorPreviewTransform.localPosition.x, AloneContainerYPosition);
        }
        else
        {
            _bigBravatorPreviewTransform.localPosition = new Vector3(_bigBravatorPreviewTransform.localPosition.x, AloneContainerYPosition);
        }
    }

    public void HidePreview()
    {
        foreach (var prefab in _allBravatorPrefabs.Values)
        {
            prefab.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Places each preview by its centre and advances by 80% of its width except after the last, so
    /// neighbours overlap by a fifth; e.g. three widths of 100 go to x 50, 130 and 210, the row is
    /// 260 wide and the container moves to x -130 (y 0) to centre it.
    /// </summary>
    private void ShowPrefabs(RectTransform container, BravatorUnitPreviewPrefab[] orxes)
    {
        var startX = 0f;
        
        for (var i = 0; i < orxes.Length; i++)
        {
            var change = orxes[i].ImageWidth;
            
            orxes[i].transform.localPosition = new Vector3(startX + orxes[i].ImageWidth / 2, 0, 0);
            orxes[i].gameObject.SetActive(true);

            startX += i < orxes.Length - 1 ? change * 0.8f : change;
        }
        
        container.sizeDelta = new Vector2(startX, container.sizeDelta.y);
        container.transform.localPosition = new Vector3(-startX / 2, 0, 0);
    }

    private BravatorUnitPreviewPrefab GetPreviewBravatorPrefab(string bravatorCode)
    {
        if (_allBravatorPrefabs.ContainsKey(bravatorCode))
        {
            return _allBravatorPrefabs[bravatorCode];
        }

        var bravatorModel = GameDataManager.Instance.Orxes.GetItem(bravatorCode);
        
        // Init runs before IsSmallBravator is read, and the new instance is then moved from this
        // object to the row container matching its size.
        var prefab = Instantiate(_previewBravatorPrefab, transform);
        prefab.Init(bravatorModel);
        prefab.name = bravatorCode;

        var container = prefab.IsSmallBravator ? _smallBravatorPrefabs : _bigBravatorPrefabs;
        
        prefab.transform.SetParent(prefab.IsSmallBravator ? _smallBravatorPreviewContainer.transform : _bigBravatorPreviewContainer.transform);
        
        container.Add(bravatorCode, prefab);
        _allBravatorPrefabs.Add(bravatorCode, prefab);
        
        return prefab;
    }
}
