/*
 * Draws a row of cell sprites that shows an ICounting target's current and maximum value, arranged
 * with a card-formation layout. Init subscribes to counter, destroy and restore events. A counter
 * change recolours the cells, destroy hides the row and restore shows it again. Draft mode tints
 * the cell at the current value until the next counter update.
 */
using Bravator.Core.Domain.Interfaces;
using SceneMain;
using SceneMain.Helpers;
using System;
using System.Collections.Generic;
using Bravator.Core.Domain.EventArguments;
using UnityEngine;

public class CounterPrefab : MonoBehaviour
{
    public ICounting Target;

    /// <summary>
    /// Holds the index of the first unfilled cell, which equals the last current value; the draft
    /// tint goes here.
    /// </summary>
    private int _currentActiveCell;
    private List<SpriteRenderer> _countItems = new List<SpriteRenderer>();
    private bool _inDraftMode;

    public void Init(ICounting building)
    {
        Target = building;
        Target.OnCounterChanged += this.UpdateCounter;
        Target.OnDestroyed += this.Destroy;
        Target.OnRestored += this.Restore;

        // Draws an empty counter sized to the target's maximum before any change event arrives.
        UpdateCounter(0, Target.CounterMaxValue);
    }

    public void ShowDraft()
    {
        if (!_inDraftMode)
        {
            _inDraftMode = true;
            _countItems[_currentActiveCell].color = UiConstants.Colours.DraftCounterCellColor;
        }
    }

    public void HideDraft()
    {
        if (_inDraftMode)
        {
            _inDraftMode = false;
            _countItems[_currentActiveCell].color = UiConstants.Colours.DisableCounterCellColor;
        }
    }

    private void UpdateCounter(object sender, CounterArgs e)
    {
        // Clears the draft flag first, so a later ShowDraft tints again after the recolouring
        // below.
        HideDraft();
        UpdateCounter(e.CurrentValue, e.MaxValue);
    }

    public void UpdateCounter(int currentValue, int maxValue)
    {
        // Cells are only ever added in this class, never removed, so a lower maximum leaves the
        // extra cells in the row.
        UpdateCell(maxValue);

        foreach (var cell in _countItems)
        {
            // A cell is active when its index is below currentValue; a value of 3 out of 5 lights
            // cells 0 to 2.
            cell.color = _countItems.IndexOf(cell) < currentValue ? UiConstants.Colours.ActiveCounterCellColor : UiConstants.Colours.DisableCounterCellColor;
        }

        UpdateView();

        _currentActiveCell = currentValue;
    }

    private void CreateNewCell(int count)
    {
        for (var index = 0; index < count; index++)
        {
            var newCell = Instantiate(MainController.Instance.CounterContainer.CounterCellPrefab, transform);
            _countItems.Add(newCell);
        }

        UpdateView();
    }

    private void UpdateCell(int allCellCount)
    {
        if (_countItems.Count < allCellCount)
        {
            CreateNewCell(allCellCount - _countItems.Count);
        }
    }

    private void UpdateView()
    {
        foreach (var item in _countItems)
        {
            // Each cell's position and z rotation come from the formation helper, using the cell's
            // index, the cell count and the prefab width.
            var point = MathUtils.GetCardFormationPosition(
                _countItems.IndexOf(item),
                _countItems.Count,
                MainController.Instance.CounterContainer.CounterCellPrefab.size.x,
                0.05f,
                15,
                1);

            item.transform.localPosition = new Vector3(point.x, point.y, 0f);
            item.transform.eulerAngles = new Vector3(0, 0, point.z);
        }
    }

    /// <summary>
    /// Destroy only deactivates the object, so Restore can show it again.
    /// </summary>
    public void Destroy(object sender, EventArgs e)
    {
        gameObject.SetActive(false);
    }

    public void Restore(object sender, EventArgs e)
    {
        gameObject.SetActive(true);
    }
}
